/*
 * Drives the loaded screens through Program: Load builds the canvas, Click presses a named button
 * and reports whether it could, and Frame runs one update. Tests reach controls by screen and
 * child names under the canvas. They then check World.Instance.Cicle, the object behind
 * Gui.CurrentManager, which main screen is active, control colours and texts, and lines in the
 * captured log. Saved prefs set before Load shape what the screens show.
 */
using System.Linq;
using System.Threading;
using Assets.Game;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Helpers.Contracts;
using Assets.Packs;
using Assets.UI;
using Assets.UI.Enums;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Highlight colour of a blinking label while it is on; White is its other phase.
    /// </summary>
    private static readonly Color Active = new Color(1f, 0.7647059f, 0f, 1f);
    private static readonly Color White = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Walks the canvas by screen name and child names. A missing name makes the next lookup throw.
    /// </summary>
    private static GameObject Find(string screen, params string[] path)
    {
        var transform = Program.Canvas.transform.FindChild(screen);
        foreach (var name in path)
            transform = transform.FindChild(name);
        return transform.gameObject;
    }

    /// <summary>
    /// A settings toggle shows its state through an "On" child that is active or not.
    /// </summary>
    private static bool IsOn(string control)
    {
        return Find("Settings", control, "On").activeSelf;
    }

    /// <summary>
    /// Clicks comma-separated buttons in order, failing with the button's name if a click is
    /// refused. One frame then runs so the last click takes effect.
    /// </summary>
    private static void ClickAll(string buttons)
    {
        foreach (var button in buttons.Split(','))
            Assert.True(Program.Click(button), button);
        Program.Frame();
    }

    [Fact]
    public void StartMenuBlinksStoreLabelAndGiftCounterOncePer500Ms()
    {
        Program.Load();
        var store = Find("Splash", "StoreButton", "Menu_Store").GetComponent<Text>();
        var gifts = Find("Splash", "GiftsButton", "Count").GetComponent<Text>();

        // The first frame shows both labels highlighted and three completed quests. A second frame
        // within 500 ms keeps the colour.
        Program.Frame();
        Assert.Equal(Active, store.color);
        Assert.Equal(Active, gifts.color);
        Assert.Equal("3", gifts.text);
        Program.Frame();
        Assert.Equal(Active, store.color);
        // After more than 500 ms the next frame switches both labels to white, and the counter
        // stays visible.
        Thread.Sleep(510);
        Program.Frame();
        Assert.Equal(White, store.color);
        Assert.Equal(White, gifts.color);
        Assert.True(gifts.enabled);
    }

    [Fact]
    public void GiftCounterHidesWhenNoQuestIsCompleted()
    {
        // Marking the video viewed, setting the install date and taking the day gift leaves no
        // completed quest, so the counter is disabled.
        VungleHelper.LastViewTime = System.DateTime.Now;
        QuestHelper.SetNextInstallDate();
        GameCenterHelper.SaveDayGift();
        Program.Load();
        Program.Frame();

        Assert.False(Find("Splash", "GiftsButton", "Count").GetComponent<Text>().enabled);
    }

    /// <summary>
    /// Each row gives the buttons to click, the expected state, the screen that should own the
    /// manager and be shown, and an optional log line. Gifts, Kittens and Levels change the state
    /// but leave the Splash screen in place.
    /// </summary>
    [Theory]
    [InlineData("SettingsButton", GameState.Settings, "Settings", null)]
    [InlineData("StoreButton", GameState.Store, "Store", null)]
    [InlineData("RealmsButton", GameState.SelectGame, "SelectGame", null)]
    [InlineData("GiftsButton", GameState.Gifts, "Splash", null)]
    [InlineData("KittensButton", GameState.Kittens, "Splash", null)]
    [InlineData("LevelsButton", GameState.HardMode, "Splash", null)]
    [InlineData("RateUsButton", GameState.Splash, "Splash", "Open URL: market://details?id=com.weltelin.springballs")]
    [InlineData("MoreButton", GameState.Splash, "Splash", "More apps shown")]
    [InlineData("StarsRaitingButton", GameState.Splash, "Splash", "Leaderboard shown: YOUR_STARS_NEW_LEADERBOARD_ID")]
    [InlineData("CoinsRatingButton", GameState.Splash, "Splash", "Leaderboard shown: YOUR_COINS_NEW_LEADERBOARD_ID")]
    [InlineData("PowerButton", GameState.Splash, "Splash", "Quit")]
    [InlineData("SettingsButton,LangButton", GameState.Language, "Settings", null)]
    [InlineData("SettingsButton,CloudButton", GameState.Cloud, "Settings", null)]
    [InlineData("SettingsButton,LeadersButton", GameState.Settings, "Settings", "Leaderboard shown: YOUR_POINTS_NEW_LEADERBOARD_ID")]
    [InlineData("SettingsButton,StarsRaitingButton", GameState.Settings, "Settings", "Leaderboard shown: YOUR_STARS_NEW_LEADERBOARD_ID")]
    [InlineData("SettingsButton,CoinsRatingButton", GameState.Settings, "Settings", "Leaderboard shown: YOUR_COINS_NEW_LEADERBOARD_ID")]
    [InlineData("SettingsButton,BackButton", GameState.Splash, "Splash", null)]
    [InlineData("StoreButton,BackButton", GameState.Splash, "Splash", null)]
    [InlineData("RealmsButton,BackButton", GameState.Splash, "Splash", null)]
    public void ButtonsChangeStateOrCallTheirService(string buttons, GameState state, string screen, string logged)
    {
        Program.Load();

        ClickAll(buttons);

        Assert.Equal(state, World.Instance.Cicle.State);
        Assert.Equal(screen, ((Component)Gui.CurrentManager).gameObject.name);
        // Exactly one of the four main screens may be active, and it must be the expected one.
        Assert.Equal(new[] { screen }, new[] { "Splash", "Settings", "Store", "SelectGame" }.Where(s => Find(s).activeSelf));
        if (logged != null)
            Assert.Contains(logged, Log.ToString());
    }

    [Fact]
    public void PlayStartsTheLastHardModeAtItsCurrentLevel()
    {
        // The last mode and its current level are saved for pack 1 before Load, so Play must start
        // Hard at level 12.
        PackManager.ChangePack(1);
        GameCenterHelper.SaveLastHardMode(HardMode.Hard);
        GameCenterHelper.SaveCurrentLevel(1, HardMode.Hard, 12);
        Program.Load();

        ClickAll("PlayButton");

        Assert.Equal(GameState.GameStarted, World.Instance.Cicle.State);
        Assert.Equal(HardMode.Hard, World.Instance.Cicle.Mode);
        Assert.Equal(12, World.Instance.Cicle.Level);
    }

    [Fact]
    public void StartMenuIsTranslatedToTheSavedLanguage()
    {
        GameCenterHelper.SaveLanguage("ru");
        Program.Load();
        // With Russian saved, the store label shows the Russian text once loaded.
        Assert.Equal("Магазин", Find("Splash", "StoreButton", "Menu_Store").GetComponent<Text>().text);
        GameCenterHelper.SaveLanguage("de");
        // Under "de" the key reads "Store", and a key with no entry returns null.
        Assert.Equal("Store", TranslateHelper.GetTextValue("Menu_Store"));
        Assert.Null(TranslateHelper.GetTextValue("Count"));
    }

    [Fact]
    public void SettingsFlipAndHoldWhenReopened()
    {
        Program.Load();

        // One pass flips three settings, leaves the screen and opens it again, so the images must
        // be rebuilt from the saved values. Each flip's side effect is logged once.
        ClickAll("SettingsButton,ColorBlindButton,SoundButton,MusicButton,BackButton,SettingsButton");

        Assert.True(GameCenterHelper.IsDigitsBalls());
        Assert.False(GameCenterHelper.IsSoundOn());
        Assert.False(GameCenterHelper.IsMusicOn());
        Assert.False(IsOn("ColorBlindImage"));
        Assert.False(IsOn("SoundStateImage"));
        Assert.False(IsOn("MusicStateImage"));
        Assert.True(Find("Settings", "MusicStateImage", "Off").activeSelf);
        Assert.Equal(1, Logged("Next balls hidden"));
        Assert.Equal(1, Logged("Ad sound off"));
        Assert.Equal(1, Logged("Music: splash intro stops"));

        // Flipping the three settings back turns every image on again and logs the matching on
        // lines.
        ClickAll("ColorBlindButton,SoundButton,MusicButton");

        Assert.True(IsOn("ColorBlindImage") && IsOn("SoundStateImage") && IsOn("MusicStateImage"));
        Assert.Equal(1, Logged("Ad sound on"));
        Assert.Equal(1, Logged("Music: splash intro plays"));
    }

    [Fact]
    public void StoreEnablesSellButtonsOnceConnectedAndUnpaidPurchasesFail()
    {
        Program.Load();
        // The store disables sell buttons until a frame has run, since billing connects during
        // that frame.
        Program.Click("StoreButton");
        Assert.False(Find("Store", "Buy1500Button").GetComponent<Button>().interactable);
        Program.Frame();

        // Buy1500 is not marked paid, so the purchase fails: no coins, no Sold marker, and the
        // game stays free.
        ClickAll("Buy1500Button");

        Assert.True(Find("Store", "DisableAdsButton").GetComponent<Button>().interactable);
        Assert.False(Find("Store", "Buy1500Button", "Sold").activeSelf);
        Assert.False(Find("Store", "ConnButton").activeSelf);
        Assert.Contains("Purchase of mbbuy1500 failed: not paid", Log.ToString());
        Assert.Equal(0, GameCenterHelper.GetCoins());
        Assert.True(GameCenterHelper.IsFreeGame);
    }

    [Fact]
    public void PaidPurchasesAddCoinsAndRemoveAds()
    {
        Program.Load();
        ClickAll("StoreButton");
        // Items are marked paid after the store has opened, so they sell when clicked.
        GoogleIAB.MarkPaidForTest("mbbuy5000");
        GoogleIAB.MarkPaidForTest("mbdisableads");

        // The paid 5000 pack credits its coins and shows its Sold marker.
        ClickAll("Buy5000Button");
        Assert.Equal(5000, GameCenterHelper.GetCoins());
        Assert.True(Find("Store", "Buy5000Button", "Sold").activeSelf);
        Assert.True(Find("Store", "DisableAdsButton").activeSelf);
        ClickAll("DisableAdsButton");

        // Disabling ads ends the free game and hides its own button, while Buy50000 stays shown.
        Assert.False(GameCenterHelper.IsFreeGame);
        Assert.False(Find("Store", "DisableAdsButton").activeSelf);
        Assert.True(Find("Store", "Buy50000Button").activeSelf);
    }

    [Fact]
    public void RefusedBillingShowsTheErrorAndKeepsButtonsDisabled()
    {
        // With billing refused, the connection button shows the error and sell buttons refuse
        // clicks. Back still works.
        GoogleIAB.RefuseBillingForTest(true);
        Program.Load();

        ClickAll("StoreButton");

        Assert.Equal("CONNECTION ERROR", Find("Store", "ConnButton", "Text").GetComponent<Text>().text);
        Assert.False(Program.Click("Buy1500Button"));
        Assert.True(Program.Click("BackButton"));
    }

    [Fact]
    public void RealmShowsCompletedLevelsAndLoadsThePacksHardestUnlockedMode()
    {
        GameCenterHelper.SaveStarsCount(2, HardMode.Easy, 0, 3);
        GameCenterHelper.SaveStarsCount(2, HardMode.Easy, 1, 2);
        GameCenterHelper.SaveStarsCount(2, HardMode.Medium, 5, 3);
        ObscuredPrefs.SetInt("Medium_2", 1);
        GameCenterHelper.SaveCurrentLevel(2, HardMode.Medium, 9);
        Program.Load();

        ClickAll("RealmsButton");
        // The count is three-star levels over 4 modes × 192 levels = 768. Pack 2 has two: Easy 0
        // and Medium 5.
        Assert.Equal("2/768", Find("SelectGame", "Realm_2", "Count").GetComponent<Text>().text);
        Assert.Equal("0/768", Find("SelectGame", "Realm_0", "Count").GetComponent<Text>().text);
        // Choosing realm 2 switches the pack and loads its hardest unlocked mode, Medium, at saved
        // level 9. It also saves Medium as the last mode and returns to Splash.
        ClickAll("Realm_2");

        Assert.Equal(2, PackManager.CurentPackId);
        Assert.Equal(HardMode.Medium, World.Instance.Cicle.Mode);
        Assert.Equal(9, World.Instance.Cicle.Level);
        Assert.Equal(HardMode.Medium, GameCenterHelper.GetLastHardMode());
        Assert.Equal(GameState.Splash, World.Instance.Cicle.State);
        ClickAll("RealmsButton");
        // On reopening, the realms title is drawn in a colour other than white.
        Assert.NotEqual(White, Find("SelectGame", "Menu_Realms").GetComponent<Text>().color);
    }

    [Fact]
    public void CanvasScaleFollowsTheScreenAndGuiScale()
    {
        Screen.SetResolution(1600, 900, false);
        Program.Load();
        var canvas = Program.Canvas.GetComponent<Canvas>();
        // The expected 1.5 equals 900 / 600 against the 800x600 set by GameTest, not the width
        // ratio 1600 / 800 = 2.
        Assert.Equal(1.5f, canvas.scaleFactor);

        // Setting GuiScale to 2 must double the factor to 1.5 × 2 = 3 without another Load.
        Program.Canvas.GetComponent<ScreenResolutionManager>().GuiScale = 2f;

        Assert.Equal(3f, canvas.scaleFactor);
    }
}
