using UnityEngine;

/// <summary>
/// The weapon store's stats and prices, and the saved play time and grenades. Stats are in percent;
/// TotalBuyTime is the play time in seconds that CashToBuyTime buys.
/// </summary>
public class GunStoreController : Singleton<GunStoreController> {

	[System.Serializable]
	public class GunStats {
		public string GunName;
		public float FireRate, Damage, Capacity, Range;
		public int CashToBuyTime;
		public float TotalBuyTime;
		public int GunSkinPrice;
	}

	public GunStats[] AllGunsStat = {
		new GunStats { GunName = "Rifle M20", FireRate = 80, Damage = 40, Capacity = 60, Range = 50, CashToBuyTime = 200, TotalBuyTime = 600, GunSkinPrice = 300 },
		new GunStats { GunName = "Rifle SVD", FireRate = 60, Damage = 60, Capacity = 40, Range = 70, CashToBuyTime = 300, TotalBuyTime = 600, GunSkinPrice = 400 },
		new GunStats { GunName = "Rifle AWM", FireRate = 40, Damage = 80, Capacity = 30, Range = 85, CashToBuyTime = 400, TotalBuyTime = 900, GunSkinPrice = 500 },
		new GunStats { GunName = "Rifle AS50B", FireRate = 30, Damage = 95, Capacity = 20, Range = 100, CashToBuyTime = 500, TotalBuyTime = 900, GunSkinPrice = 600 }
	};

	// Grenades added by one purchase, and its price.
	public int GrenadeCount = 2;
	public int CashToBuyGrenade = 150;

	/// <summary>
	/// Nothing else writes the unbought skin state "NON", so it is seeded here for each gun that has
	/// no state yet.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		foreach (GunStats stats in AllGunsStat) {
			if (!PlayerPrefs.HasKey(stats.GunName + "_Skin")) {
				PlayerPrefs.SetString(stats.GunName + "_Skin", "NON");
			}
		}
	}

	GunStats GetStats (string GunName) {
		foreach (GunStats stats in AllGunsStat) {
			if (stats.GunName.Equals(GunName)) {
				return stats;
			}
		}
		return new GunStats();
	}

	public float GetGunFireRate (string GunName) { return GetStats(GunName).FireRate; }
	public float GetGunDamage (string GunName) { return GetStats(GunName).Damage; }
	public float GetGunCapcity (string GunName) { return GetStats(GunName).Capacity; }
	public float GetGunRange (string GunName) { return GetStats(GunName).Range; }
	public float GetTotalTime (string GunName) { return GetStats(GunName).TotalBuyTime; }
	public int GetSkinPrice (string GunName) { return GetStats(GunName).GunSkinPrice; }

	public int GetTotalCashToBuy (string GunName) {
		if (GunName.Equals("Grenade")) {
			return CashToBuyGrenade;
		}
		return GetStats(GunName).CashToBuyTime;
	}

	public float GetGunTime (string GunName) {
		return PlayerPrefs.GetFloat(GunName + "_Time");
	}

	public int GetGrenadeCount () {
		return PlayerPrefs.GetInt("GrenadeCount");
	}
}
