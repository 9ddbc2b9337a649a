// Stand-in for the first-person shooter kit the scripts lean on: the player's hit points, the
// weapons with their ammo and damage, weapon selection, and arrows stuck in bodies.
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}

public class WeaponBehavior : MonoBehaviour
{
    /// <summary>The first weapon to wake.</summary>
    public static WeaponBehavior instance;
    public float damage = 50;
    public bool haveWeapon;
    public int bulletsLeft = 10, bulletsToReload = 30;

    void Awake()
    {
        if (!instance) instance = this;
    }
}

public class PlayerWeapons : MonoBehaviour
{
    public WeaponBehavior[] weaponOrder = new WeaponBehavior[0];
    public int currentWeapon;

    /// <summary>Selects the weapon in the 1-based slot weapon after a frame: it alone is shown.</summary>
    public IEnumerator SelectWeapon(int weapon, bool isNewWeapon, bool sendActive)
    {
        yield return null;
        currentWeapon = weapon;
        for (int i = 0; i < weaponOrder.Length; i++)
            weaponOrder[i].gameObject.SetActive(i == weapon - 1);
    }
}

public class ArrowObject : MonoBehaviour
{
    public Rigidbody myRigidbody;
    public BoxCollider myBoxCol;
    public bool falling;
}
