// The main menu: the start, browsing, buying, tuning, painting and upgrading cars, the pages.
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : MenuTest
{
    [Fact]
    public void StartShowsThePlayerAndTheSelectedCarAndBackQuits()
    {
        // A fresh profile shows 5000 coins, §0 gold, level 1 and the tier 1 car; swiping the car
        // view left by 120 reaches the next car.
        StartGame();

        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal("PLAYER", Text(Header + "/PlayerNameBG/PlayerName"));
        Assert.Equal("5000", Text(Header + "/MoneyLabel"));
        Assert.Equal("§0", Text(Header + "/GoldLabel"));
        Assert.Equal("1", Text(Header + "/LevelProgressBar/LevelNumber"));
        Assert.Equal("TIER 1", Text(CarView + "/CarNameConatiner/CarTier"));
        // An untuned engine's sign row holds nine '>' characters; the tuning test counts bought
        // levels in the same text by its FFA100 markers instead.
        Assert.Equal(9, Text(Tuning + "/Engine/Signs").Count(c => c == '>'));
        Assert.Equal("$800", Text(Tuning + "/Engine/Price"));
        Assert.Equal("EQUIPPED", Text(Pages + "/CarPaintContainer/PaintButton1/BG/Price"));
        // The second paint job is priced 1.000, with a dot as thousands separator; the paint test
        // spends exactly this from 3000.
        Assert.Equal("$1.000", Text(Pages + "/CarPaintContainer/PaintButton2/BG/Price"));
        Assert.Equal("menu_colouring_button_selected", Host.Find(Pages + "/CarColorContainer/Color2/ColorForeGround").GetComponent<UISprite>().spriteName);

        Assert.True(Host.Swipe(CarView, -120));
        Host.Wait(1);
        Assert.Equal("TIER 2", Text(CarView + "/CarNameConatiner/CarTier"));

        // Escape on the main menu is answered within the next frame by a quit request.
        Host.Key(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void BrowsingShowsEachCarsPurchaseButtonOrLevelLock()
    {
        StartGame(p => { p.playerLevel = 2; p.total.coins = 10000; });

        // Previous from the first car wraps round to the last, tier 5, locked until level 5, so it
        // shows the lock and no purchase button, and even after two seconds no upgrade widget.
        Tap(CarView + "/Previous");
        Assert.Equal("TIER 5", Text(CarView + "/CarNameConatiner/CarTier"));
        Assert.Equal("5", Text(CarView + "/LevelLock/Level"));
        Assert.False(Shown(CarView + "/PurchaseCar"));
        Host.Wait(2);
        Assert.False(Shown(Plus + "/UpgradeWidget"));

        // Two Next taps from tier 5 pass tier 1 and land on tier 2, which level 2 has unlocked.
        Tap(CarView + "/Next");
        Tap(CarView + "/Next");
        Assert.Equal("TIER 2", Text(CarView + "/CarNameConatiner/CarTier"));
        Assert.False(Shown(CarView + "/LevelLock"));
        Assert.Equal("15.000", Text(CarView + "/PurchaseCar/Price"));
        UILabel price = Host.Find(CarView + "/PurchaseCar/Price").GetComponent<UILabel>();
        // 10000 coins are short of the 15.000 price, which the red bottom gradient shows.
        Assert.Equal(new Color(1f, 0f, 0f), price.gradientBottom);

        // The first dot jumps straight back to the owned tier 1 car: no purchase button, and the
        // upgrade widget appears after its delay.
        Tap(CarView + "/Dots/Dot1");
        Assert.Equal("TIER 1", Text(CarView + "/CarNameConatiner/CarTier"));
        Assert.False(Shown(CarView + "/PurchaseCar"));
        Host.Wait(2);
        Assert.True(Shown(Plus + "/UpgradeWidget"));
    }

    [Fact]
    public void BuyingACarTakesItsPriceAndSelectsIt()
    {
        StartGame(p => { p.playerLevel = 2; p.total.coins = 20000; });
        Tap(CarView + "/Next");

        // Cancelling the purchase popup charges nothing, so the 20000 coins stay.
        Tap(CarView + "/PurchaseCar");
        Assert.True(Shown(Popup));
        Assert.Equal("15.000", Text(Popup + "/Price"));
        Tap(Popup + "/Cancel");
        Assert.False(Shown(Popup));
        Assert.Equal(20000, Profile.Data.total.coins);

        Tap(CarView + "/PurchaseCar");
        Tap(Popup + "/Buy");
        // 20000 less the 15000 price leaves 5000, and the bought car, ID 21, becomes the selected
        // one.
        Assert.Equal("5000", Text(Header + "/MoneyLabel"));
        Assert.Equal(21, Profile.Data.playerCars.selectedCarID);

        // Rebooting the host reloads the profile from the data folder, so the purchase and the
        // selection survive the restart.
        Host.Reset();
        Host.Boot();
        Host.Wait(6);
        Assert.True(Profile.Data.playerCars.HasCar(21));
        Assert.Equal("TIER 2", Text(CarView + "/CarNameConatiner/CarTier"));
    }

    [Fact]
    public void BuyingACarIsRefusedWithoutCoins()
    {
        // The default 5000 coins are below the 15.000 price, so the tap opens no popup and buys
        // nothing.
        StartGame(p => { p.playerLevel = 2; });
        Tap(CarView + "/Next");
        Tap(CarView + "/PurchaseCar");
        Assert.False(Shown(Popup));
        Assert.False(Profile.Data.playerCars.HasCar(21));
    }

    [Fact]
    public void BuyingTuningLevelsRaisesTheBarUntilMaximized()
    {
        StartGame(p => p.total.coins = 100000);
        // A popup opened soon after a cancelled one keeps the upgrade widget hidden.
        Tap(Tuning + "/Engine");
        Tap(Popup + "/Cancel");
        Tap(Tuning + "/Engine", 1.75f);
        Assert.False(Shown(Plus + "/UpgradeWidget"));
        Tap(Popup + "/Cancel", 3);

        // Three engine levels cost 800, 900 and 1000 in turn; after the third the price reads
        // MAXIMIZED and a further tap opens no popup.
        for (int i = 0; i < 3; i++)
        {
            Tap(Tuning + "/Engine");
            Assert.True(Shown(Popup));
            Tap(Popup + "/Buy", 3);
        }
        Assert.Equal(100000 - 800 - 900 - 1000, Profile.Data.total.coins);
        // Each bought level adds one FFA100 marker to the signs text; Split returns one piece more
        // than there are markers, hence the minus one.
        Assert.Equal(3, Text(Tuning + "/Engine/Signs").Split("FFA100").Length - 1);
        Assert.Equal("MAXIMIZED", Text(Tuning + "/Engine/Price"));

        Tap(Tuning + "/Engine");
        Assert.False(Shown(Popup));
    }

    [Fact]
    public void PaintJobsAreBoughtOrEquippedAndColoursSaved()
    {
        StartGame(p => p.total.coins = 3000);
        string paint = Pages + "/CarPaintContainer/PaintButton";
        // Color7 is stored as index 6, zero-based, just as Color5 is stored as 4 below.
        Tap(Pages + "/CarColorContainer/Color7");

        // Tapping an unowned paint job previews it as shownPaintJob 1; cancelling reverts to the
        // equipped job 0 and keeps the chosen colour.
        Tap(paint + "2");
        Assert.Equal(1, CarSelection.Instance.shownPaintJob);
        Tap(Popup + "/Cancel");
        Assert.Equal(0, CarSelection.Instance.shownPaintJob);
        Assert.Equal(6, CarSelection.Instance.shownColor);

        Tap(paint + "2");
        Tap(Popup + "/Buy");
        // 3000 less the 1000 paint job leaves 2000.
        Assert.Equal(2000, Profile.Data.total.coins);
        Assert.Equal(1, OwnedCar(11).selected_paint_job);
        Assert.Equal("EQUIPPED", Text(paint + "2/BG/Price"));

        // Tapping an owned job equips it without a popup, and the other owned job then offers USE.
        Tap(paint + "1");
        Assert.Equal("EQUIPPED", Text(paint + "1/BG/Price"));
        Assert.Equal("USE", Text(paint + "2/BG/Price"));

        Tap(Pages + "/CarColorContainer/Color5");
        Assert.Equal(4, OwnedCar(11).selected_colors[0]);
        Assert.Equal("menu_colouring_button_selected", Host.Find(Pages + "/CarColorContainer/Color5/ColorForeGround").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void UpgradingTheCarTakesCoinsAndGoldAndRaisesItsTier()
    {
        StartGame(p => { p.total.coins = 25000; p.currentGold = 300; });
        Host.Wait(2);
        // The tier upgrade costs 20.700 coins and 200 gold, shown once the widget has appeared:
        // 25000 - 20700 leaves 4300 coins and 300 - 200 leaves 100 gold.
        Assert.Equal("20.700", Text(Plus + "/UpgradeWidget/UpgradeButton/Money"));
        Assert.Equal("200", Text(Plus + "/UpgradeWidget/UpgradeButton/Gold"));

        Tap(Plus + "/UpgradeWidget/UpgradeButton");
        Tap("/MainMenu/MenuGUI/Buy_Panel/BuyWidget/Buy");
        Assert.Equal(1, OwnedCar(11).tierIncrement);
        Assert.Equal(25000 - 20700, Profile.Data.total.coins);
        Assert.Equal(100, Profile.Data.currentGold);
        Assert.Equal("TIER 2", Text(CarView + "/CarNameConatiner/CarTier"));
    }

    [Fact]
    public void TheUpgradeButtonAnswersOnlyWhenBothAmountsSuffice()
    {
        // Enough coins but the default §0 gold, below the 200 needed, so the button does not
        // answer the tap.
        StartGame(p => p.total.coins = 25000);
        Host.Wait(2);
        Assert.False(Host.Tap(Plus + "/UpgradeWidget/UpgradeButton"));
    }

    [Fact]
    public void PageButtonsTurnTheScrollViewWhichStaysThreePagesWide()
    {
        StartGame();
        // The colour page is page 2 of the paginator.
        Tap(Menu + "/Main Widget/CarContainer/Pages/ColourPage");
        Assert.Equal(2, Paginator.GetActualPage());

        UIWidget container = Host.Find(Menu + "/Main Widget/CarContainer/ScrollViewContainer").GetComponent<UIWidget>();
        // Resizing the container to 800 wide makes the pages widget three times as wide, 2400,
        // within half a second.
        container.SetDimensions(800, 300);
        Host.Wait(0.5f);
        Assert.Equal(2400, Host.Find(Pages).GetComponent<UIWidget>().width);
    }
}
