/*
 * These tests open the gun store, the skin panel and the character selector from the main menu and
 * check prices, stored preferences and what the UI shows. Purchases are checked by reading
 * `PlayerPrefs` keys built from item names, such as "<gun>_Time", "<gun>_Skin" and "<name>Status",
 * and the shared "total_cash" balance, which starts at 1000. Paid actions such as videos,
 * characters, ad removal and unlock-all depend on `AdsManager.AnswerPaid`; they store nothing
 * until it is set to true. Most steps go through `Game.Do` text commands that click a public
 * method on a component, and the tests then read that component's fields directly.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Opens the gun store from the menu through the button action and returns the store
    /// controller, with the first gun selected.
    /// </summary>
    static GunStoreUICnotroller Store()
    {
        Game.Menu();
        Game.Do("click ButtonClickActions.actionOfButton GunStore");
        return Game.Find<GunStoreUICnotroller>();
    }

    [Fact]
    public void GunStoreSellsPlayTimeAndGrenades()
    {
        GunStoreUICnotroller store = Store();
        Assert.Equal("PAY $ 200 FOR 10 MIN", store.priceText.text);
        Game.Do("click GunStoreUICnotroller.RightSelectionPressed");
        Assert.Equal("Rifle SVD", store.GunNameText.text);
        Assert.Equal("60%", store.FireRateText.text);
        Assert.Equal(0.7f, store.RangeFiller.fillAmount, 3);
        // Only the selected gun's model is present: SVD is active and the previous M20 object is
        // not found.
        Assert.True(Game.Object("Rifle SVD").activeSelf && Game.Object("Rifle M20") == null);

        // SVD play time costs 300, so the balance drops from 1000 to 700. It buys 600 seconds,
        // which shows as 10:00.
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        Assert.Equal(700, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(600f, PlayerPrefs.GetFloat("Rifle SVD_Time"));
        Assert.Equal("REMAINING 10:00", store.RemainingTimeText.text);
        Assert.Equal("WEAPON PLAY TIME ADDED ON Rifle SVD", store.ItemName.text);
        Assert.Equal("700", Game.Text("cashTxt"));

        for (int i = 0; i < 3; i++) Game.Do("click GunStoreUICnotroller.RightSelectionPressed");
        // Three more right presses reach Grenade, the last entry, where the right arrow is hidden.
        Assert.Equal("Grenade", store.CurrentGunName);
        Assert.False(store.rightArrow.activeSelf);
        Assert.Equal("PAY $ 150 FOR 2 Grenade", store.priceText.text);
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        // Each grenade purchase adds 2 for 150. Two purchases give 4 grenades and take the balance
        // from 700 to 400.
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        Assert.Equal(4, PlayerPrefs.GetInt("GrenadeCount"));
        Assert.Equal("Total 4", store.RemainingTimeText.text);
        Assert.Equal(400, PlayerPrefs.GetInt("total_cash"));
    }

    [Fact]
    public void ShortCashBuysNothing()
    {
        GunStoreUICnotroller store = Store();
        // 199 is one short of the 200 price, so the purchase shows NotEnoughMoney and changes
        // neither the cash nor the play time.
        PlayerPrefs.SetInt("total_cash", 199);
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        Assert.True(store.NotEnoughMoney.activeSelf);
        Assert.Equal(199, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Rifle M20_Time"));
        Game.Do("click GunStoreUICnotroller.DisableThis");
        Assert.False(store.NotEnoughMoney.activeSelf);
    }

    [Fact]
    public void RemainingTimeIsMinutesAndSeconds()
    {
        GunStoreUICnotroller store = Store();
        PlayerPrefs.SetFloat("Rifle AWM_Time", 125.4f);
        PlayerPrefs.SetFloat("Rifle AS50B_Time", 6000);
        Game.Do("click GunStoreUICnotroller.openGunName Rifle AWM");
        // 125.4 seconds shows as 02:05; the fraction is dropped.
        Assert.Equal("REMAINING 02:05", store.RemainingTimeText.text);
        Assert.True(store.leftArrow.activeSelf && store.rightArrow.activeSelf);
        Game.Do("click GunStoreUICnotroller.openGunName Rifle AS50B");
        // 6000 seconds shows as 100:00, so minutes are not limited to two digits.
        Assert.Equal("REMAINING 100:00", store.RemainingTimeText.text);
    }

    [Fact]
    public void UnlockAllMakesEverythingUnlimited()
    {
        Game.Menu();
        // The flag is set before the store opens. With it, every gun reads as purchased and
        // unlimited, and `AddGunTime` leaves the 1000 balance untouched.
        PlayerPrefs.SetString("UnlockAll", "Secessfull");
        Game.Do("click ButtonClickActions.actionOfButton GunStore");
        GunStoreUICnotroller store = Game.Find<GunStoreUICnotroller>();
        Game.Do("click GunStoreUICnotroller.openGunName Rifle SVD");
        Assert.Equal("Purchased", store.priceText.text);
        Assert.Equal("Unlimited", store.RemainingTimeText.text);
        Assert.False(store.HideBuyButton.activeSelf);
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
    }

    [Fact]
    public void PlayNeedsPlayTimeOnSomeGun()
    {
        GunStoreUICnotroller store = Store();
        // With no play time on any gun, Play shows a message and stays in the menu. After buying
        // time on the default gun, it loads Glasgow_Scene.
        Game.Do("click GunStoreUICnotroller.PlayButtonPressed");
        Assert.Equal("Inventory should not be Empty!", store.ItemName.text);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Game.Do("click GunStoreUICnotroller.AddGunTime");
        Game.Do("click GunStoreUICnotroller.PlayButtonPressed");
        Assert.Equal("Glasgow_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void VideoAndEarnedCashPay()
    {
        GunStoreUICnotroller store = Store();
        // `AnswerPaid` is not yet true, so the video adds nothing and VideoNotAvaible is shown.
        // The time step lets the reply arrive.
        Game.Do("click GunStoreUICnotroller.RewardVideoClicked");
        Host.Run(1.5f);
        Assert.Equal(1000, PlayerPrefs.GetInt("total_cash"));
        Assert.True(store.VideoNotAvaible.activeSelf);
        AdsManager.AnswerPaid = true;
        Game.Do("click GunStoreUICnotroller.RewardVideoClicked");
        Host.Run(1.5f);
        // A paid video adds 500 (1000 to 1500), and opening the earned-cash panel adds another
        // 500, reaching 2000.
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
        Game.Do("click GunStoreUICnotroller.OpenEarnedCash");
        Assert.Equal(2000, PlayerPrefs.GetInt("total_cash"));
        Assert.True(store.EarnedCash.activeSelf);

        // `EquipAction`, called on `UIManager`, moves the store selection to Rifle SVD.
        Game.Find<UIManager>().EquipAction();
        Assert.Equal("Rifle SVD", store.CurrentGunName);
        Game.Do("click GunStoreUICnotroller.OpenSkinPanel");
        Assert.False(store.gameObject.activeSelf);
        Assert.NotNull(Game.Find<GunSkinUI>());
    }

    [Fact]
    public void SkinsAreBoughtEquippedAndRestored()
    {
        Store();
        Game.Do("click GunStoreUICnotroller.OpenSkinPanel");
        GunSkinUI skins = Game.Find<GunSkinUI>();
        Assert.True(skins.BuyButton.activeSelf);
        Assert.Equal("Price300$", skins.Price.text);
        Assert.Equal("Rifle M20 default", skins.GunBg.sprite.name);

        // The M20 skin costs 300. Buying it stores "ApplySkin", swaps the sprite to the skin
        // version, and swaps Buy for Restore.
        Game.Do("click GunSkinUI.SkinBuy");
        Assert.Equal(700, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("ApplySkin", PlayerPrefs.GetString("Rifle M20_Skin"));
        Assert.Equal("Rifle M20 skin", skins.GunBg.sprite.name);
        Assert.True(skins.RestoreButton.activeSelf && !skins.BuyButton.activeSelf);
        Assert.Equal("SKIN Purchases on Rifle M20", skins.ref_GunStoreUIController.ItemName.text);

        // Restoring stores "SetDefault" and offers Equip. Equip reapplies the skin without showing
        // Buy again.
        Game.Do("click GunSkinUI.SetToDefault");
        Assert.Equal("SetDefault", PlayerPrefs.GetString("Rifle M20_Skin"));
        Assert.True(skins.EquipButton.activeSelf && !skins.RestoreButton.activeSelf);
        Assert.Equal("Rifle M20 SKIN", skins.GunNameText.text);
        Assert.Equal("PRICE: 300", skins.Price.text);
        Game.Do("click GunSkinUI.Equiped");
        Assert.Equal("ApplySkin", PlayerPrefs.GetString("Rifle M20_Skin"));
        Assert.Equal("Skin Applied on Rifle M20 Successful", skins.ref_GunStoreUIController.ItemName.text);

        Game.Do("click GunSkinUI.RightSelectionPressed");
        Game.Do("click GunSkinUI.RightSelectionPressed");
        Game.Do("click GunSkinUI.RightSelectionPressed");
        // Three right presses reach Rifle AS50B, whose skin costs 600.
        Assert.Equal("Rifle AS50B", skins.SelectedGunName);
        Assert.Equal("Price600$", skins.Price.text);
        PlayerPrefs.SetInt("total_cash", 599);
        Game.Do("click GunSkinUI.SkinBuy");
        // The shortfall message belongs to the store controller, and the skin key stays "NON".
        // After restoring, the skin is still unbought, so Buy is shown.
        Assert.True(skins.ref_GunStoreUIController.NotEnoughMoney.activeSelf);
        Assert.Equal("NON", PlayerPrefs.GetString("Rifle AS50B_Skin"));
        Game.Do("click GunSkinUI.SetToDefault");
        Assert.True(skins.BuyButton.activeSelf);

        // Closing the skin panel hides it and brings the store panel back.
        Game.Do("click GunSkinUI.DisableThis");
        Assert.False(skins.gameObject.activeSelf);
        Assert.True(skins.StorePanel.activeSelf);
    }

    [Fact]
    public void CharactersWrapAndEquipByStatus()
    {
        Game.Menu();
        ah_CharacterSelectionUI ui = Game.Find<ah_CharacterSelectionUI>();
        Assert.Equal("Dylan Stone", ui.PlayerNameText.text);
        Assert.False(ui.BuyBtn.activeSelf || ui.EquipBtn.activeSelf);
        // The order is Dylan Stone, Mark Steel, then John Tayler, with only the shown character
        // active. The first entry shows neither Buy nor Equip.
        Game.Do("click ah_CharacterSelectionUI.NextPlayer");
        Assert.Equal("Mark Steel", ui.PlayerNameText.text);
        Assert.True(ui.BuyBtn.activeSelf);
        Game.Do("click ah_CharacterSelectionUI.NextPlayer");
        Assert.Equal("John Tayler", ui.PlayerNameText.text);
        Assert.Single(ui.AllPlayers, p => p.activeSelf);
        Game.Do("click ah_CharacterSelectionUI.PrePlayer");
        Game.Do("click ah_CharacterSelectionUI.PrePlayer");
        Assert.Equal("Dylan Stone", ui.PlayerNameText.text);

        PlayerPrefs.SetString("JacobStatus", "Unlocked");
        // Going back from the first character wraps to Jacob. Because "JacobStatus" is "Unlocked",
        // Equip is shown instead of Buy.
        Game.Do("click ah_CharacterSelectionUI.PrePlayer");
        Assert.True(ui.EquipBtn.activeSelf && !ui.BuyBtn.activeSelf);
        Game.Do("click ah_CharacterSelectionUI.EquipBtnClicked");
        Assert.Equal("Jacob", ah_CharacterSelection.Instance.GetEquipedPlayer());
        // The equipped choice must survive a scene reload and be shown again on the selector.
        Host.LoadScene(1);
        Host.Step();
        Assert.Equal("Jacob", Game.Find<ah_CharacterSelectionUI>().PlayerNameText.text);
    }

    [Fact]
    public void CharacterPurchaseUnlocksOnlyWhenPaid()
    {
        Game.Menu();
        ah_CharacterSelectionUI ui = Game.Find<ah_CharacterSelectionUI>();
        // Selects John Tayler directly. The first purchase, made without a paid answer, writes no
        // status key.
        ui.UpdatePlayerStatus("John Tayler");
        Game.Do("click ah_CharacterSelectionUI.PurchaseBtnClicked");
        Assert.False(PlayerPrefs.HasKey("John TaylerStatus"));
        Assert.True(ui.BuyBtn.activeSelf);

        AdsManager.AnswerPaid = true;
        Game.Do("click ah_CharacterSelectionUI.PurchaseBtnClicked");
        Assert.Equal("Unlocked", PlayerPrefs.GetString("John TaylerStatus"));
        Assert.True(ui.EquipBtn.activeSelf && !ui.BuyBtn.activeSelf);
    }

    [Fact]
    public void RemoveAdsAndUnlockAllAreStoredOnlyWhenPaid()
    {
        Game.Menu();
        // Without a paid answer, neither key is written. Once paid, each action writes only its
        // own key.
        Game.Do("click UIManager.RemeveAds");
        Game.Do("click UIManager.UnlockAll");
        Assert.False(PlayerPrefs.HasKey("RemoveAds") || PlayerPrefs.HasKey("UnlockAll"));

        AdsManager.AnswerPaid = true;
        Game.Do("click UIManager.RemeveAds");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Assert.False(PlayerPrefs.HasKey("UnlockAll"));
        Game.Do("click UIManager.UnlockAll");
        Assert.Equal("Secessfull", PlayerPrefs.GetString("UnlockAll"));
    }
}
