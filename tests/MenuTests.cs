/*
 * Drives the main menu scene through the shared fixture, issuing clicks, waits and sent messages
 * as script commands and checking the resulting objects, saved preferences, quality level,
 * requested ad placements and console output. Most tests call Menu(returning: true) so the
 * first-launch graphics panel is skipped and the opening starts at once. Waits add up: the opening
 * timed in M2 takes about 10.8 seconds until the last menu item shows, so tests that click menu
 * items wait 11 seconds first.
 */
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void M1_GraphicsChoiceSetsQualityLocksTheButtonAndIsSaved()
    {
        // The saved setting is read when the scene loads, so quality starts at 2 and the selector
        // sits under the High button before any click.
        PlayerPrefs.SetInt("GraphicsSetting", 2);
        Menu();
        var gs = Get<GraphicsSetting>("IntroGraphicsPanel");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Same(gs.High_Button.transform, gs.selector.transform.parent);

        Do("click Low");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("GraphicsSetting", 9));
        Assert.Same(gs.Low_Button.transform, gs.selector.transform.parent);
        // After the click the selector is reparented under Low and placed at y = -20 within it.
        Assert.Equal(-20f, gs.selector.GetComponent<RectTransform>().anchoredPosition3D.y);
        Assert.False(gs.Low_Button.interactable);
        Assert.True(gs.Medium_Button.interactable && gs.High_Button.interactable);
        Assert.True(gs.button_click.isPlaying);
    }

    [Fact]
    public void M2_FirstLaunchShowsGraphicsThenTheOpeningAndMenuItemsOneByOne()
    {
        Menu();
        Assert.True(Obj("IntroGraphicsPanel").activeSelf);
        Do("click Continue", "wait 1.1");
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstTime"));
        Assert.False(Obj("IntroGraphicsPanel").activeSelf);
        Assert.True(Obj("Disclaimer").activeSelf);
        Do("wait 5");
        Assert.False(Obj("Disclaimer").activeSelf);
        Assert.True(Obj("StudioLogo").activeSelf);
        Do("wait 3");
        // Ad placement 0 is requested 9.1 seconds after Continue, before the main menu appears a
        // second later.
        Assert.Equal(new[] { 0 }, ConsoliAds.Instance.askedPlaces);
        Do("wait 1");
        Assert.True(Obj("MainMenu").activeSelf);
        // Menu items tween in one by one: Play only after a further 0.1 s, then Privacy 0.6 s
        // later, while Settings is still hidden in between.
        Assert.False(Shown("Play"));
        Do("wait 0.1");
        Assert.True(Shown("Play"));
        Assert.False(Shown("Settings"));
        Do("wait 0.6");
        Assert.True(Shown("Privacy"));
    }

    [Fact]
    public void M2_LaterLaunchPlaysTheOpeningAtOnce()
    {
        Menu(returning: true);
        Do("wait 0.1");
        Assert.False(Obj("IntroGraphicsPanel").activeSelf);
        Assert.True(Obj("Disclaimer").activeSelf);
    }

    [Fact]
    public void M3_SettingsSwapsMenuItemsForTheGraphicsPanelAndBack()
    {
        Menu(returning: true);
        // Settings hides the menu items and shows the enabled graphics panel; Back reverses both.
        Do("wait 11", "click Settings");
        Assert.False(Obj("Play").activeSelf);
        Assert.True(Obj("GraphicsPanel").activeSelf);
        Assert.True(Get<GraphicsSetting>("GraphicsPanel").enabled);
        Do("click Back");
        Assert.True(Obj("Play").activeSelf);
        Assert.False(Obj("GraphicsPanel").activeSelf);
    }

    [Fact]
    public void M4_PlayShowsLoadingHintsThenLevelSelectionAndBackReturns()
    {
        Menu(returning: true);
        var hint = Get<hintLoading>("Hint");
        Do("wait 11", "click Play", "wait 1.1");
        Assert.True(Obj("Loading").activeSelf);
        // The first hint shows once loading appears and the next one 3 s later; loading closes
        // within 7 s, and level selection requests ad placement 1.
        Assert.Equal(hint.hints[0], Get<Text>("Hint").text);
        Do("wait 3");
        Assert.Equal(hint.hints[1], Get<Text>("Hint").text);
        Do("wait 4");
        Assert.False(Obj("Loading").activeSelf);
        Assert.True(Obj("LevelSelection").activeSelf);
        Assert.Equal(1, ConsoliAds.Instance.askedPlaces[^1]);
        Do("click Back", "wait 2.2");
        Assert.False(Obj("LevelSelection").activeSelf);
        Assert.True(Shown("Play") && Shown("Privacy"));
    }

    [Fact]
    public void M5_UnlockedLevelsAndChapterSelection()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        Menu(returning: true);
        Assert.True(Get<Button>("Level3").interactable);
        Assert.False(Get<Button>("Level4").interactable);
        // Only levels up to the saved LevelsUnlocked count are interactable; choosing chapter 2
        // fills its texts and shows the overlay at once.
        Do("send MainMenuController SelectChapter 2");
        Assert.Equal("Chapter 2", Get<Text>("ChapterNo").text);
        Assert.Equal("The Long Ride", Get<Text>("ChapterTitle").text);
        Assert.Equal("Objective of chapter 2.", Get<Text>("ChapterDescription").text);
        Assert.True(Shown("ChapterOverlay"));
        // The background sprite changes only after the overlay's half-second tween, when it is
        // hidden again.
        Do("wait 0.5");
        Assert.Equal("Chapter2BG", Get<Image>("ChapterBG").sprite.name);
        Assert.False(Shown("ChapterOverlay"));
    }

    [Fact]
    public void M6_LoadLevelSavesTheChapterAndLoadsTheGame()
    {
        Menu(returning: true);
        // Loading chapter 3 requests ad placement 2; the scene switches to index 1 between 10.6
        // and 12.1 s later, by which time CurrentLevel is saved as 3.
        Do("send MainMenuController SelectChapter 3", "send MainMenuController LoadLevel", "wait 1.1");
        Assert.Equal(2, ConsoliAds.Instance.askedPlaces[^1]);
        Assert.True(Obj("Loading").activeSelf);
        Do("wait 9.5");
        Assert.Equal(0, Host.loadedLevel);
        Do("wait 1.5");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(1, Host.loadedLevel);

        Menu(returning: true);
        // With no chapter chosen in a fresh menu, CurrentLevel is saved as 1, and after 17 s the
        // game scene's player is active with no logged errors.
        Do("send MainMenuController LoadLevel", "wait 17");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.True(Obj("Player").activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M7_LinksOpenTheirUrls()
    {
        Menu(returning: true);
        var output = new StringWriter();
        var console = Console.Out;
        // Opened links appear as "[OpenURL]" lines on the console, so output is captured here and
        // the previous writer is put back before the asserts.
        Console.SetOut(output);
        Do("send MainMenuController MoreButton", "send MainMenuController RateButton", "send MainMenuController PrivacyPolicy");
        Console.SetOut(console);
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/dev?id=DEVELOPER_ID", output.ToString());
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=APP_PACKAGE_ID", output.ToString());
        Assert.Contains("[OpenURL] http://studio.example/privacy.html", output.ToString());
    }
}
