// The two scenes, built in code as their scene files would hold them (the host's part): objects,
// components, Inspector values and the wiring of buttons. Art is left blank.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps build index 0 to MainMenu and index 1 to Game; Host.Load runs the builder for the index
    /// it is given.
    /// </summary>
    public static void Register()
    {
        Host.Register(0, MainMenu);
        Host.Register(1, Game);
    }

    static GameObject New(string name, GameObject parent, params Type[] types)
    {
        var o = new GameObject(name, types);
        // Uses Unity's bool conversion, so a null parent leaves the object as a root.
        if (parent) o.transform.SetParent(parent.transform);
        return o;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // The RectTransform marks the object as UI; Example.Show prints only objects that have
        // one, so objects from New alone never print.
        var o = New(name, parent, typeof(RectTransform));
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, UnityAction click, bool interactable = true)
    {
        // The button itself is always created active; a caller that wants it hidden has to switch
        // it off afterwards.
        var b = Ui(name, parent).AddComponent<Button>();
        b.interactable = interactable;
        // A null click leaves the button with no listener, as with the inventory buttons.
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// shown defaults to false, so a tweened object counts as hidden even while it is active.
    /// </summary>
    static EasyTween Tween(GameObject o, bool shown = false)
    {
        var t = o.AddComponent<EasyTween>();
        t.shown = shown;
        return t;
    }

    static GameObject At(GameObject o, float x, float y, float z)
    {
        // Sets the world position and returns the same object, so calls can be chained inside
        // New(...).
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    // ---------------------------------------------------------------- scene 0
    static void MainMenu()
    {
        var canvas = Ui("Canvas", null);
        var click = New("ButtonClick", null, typeof(AudioSource)).GetComponent<AudioSource>();
        var mm = New("MainMenuController", null, typeof(AudioSource)).AddComponent<MainMenuController>();
        mm.button_click = click;

        mm.Intro_Graphics_panel = GraphicsPanel("IntroGraphicsPanel", canvas, click);
        Btn("Continue", mm.Intro_Graphics_panel, mm.PlayOpeningTransition_GraphicsPanel);
        mm.disclaimer_text = Label("Disclaimer", canvas, "This game is fiction; any likeness to real people is chance.", false).gameObject;
        mm.account_Logo_panel = Ui("StudioLogo", canvas, false);
        Label("Logo", mm.account_Logo_panel, "A studio presents");

        mm.MainMenu_panel = Ui("MainMenu", canvas, false);
        UnityAction[] calls = { mm.Play_Button, () => mm.Settings(true), mm.MoreButton, mm.RateButton, mm.PrivacyPolicy };
        string[] names = { "Play", "Settings", "More", "Rate", "Privacy" };
        mm.MainMenu_Items = names.Select((n, i) =>
        {
            var item = Btn(n, mm.MainMenu_panel, calls[i]).gameObject;
            Tween(item);
            // The delays step by 0.15 s: Play 0.15, Settings 0.3, More 0.45, Rate 0.6, Privacy
            // 0.75.
            item.AddComponent<PlayUIAnim>().delay = 0.15f * (i + 1);
            return item;
        }).ToArray();
        mm.MM_Graphics_panel = GraphicsPanel("GraphicsPanel", canvas, click);
        Btn("Back", mm.MM_Graphics_panel, () => mm.Settings(false));

        mm.loading_panel = Ui("Loading", canvas, false);
        var hint = Label("Hint", mm.loading_panel, "").gameObject.AddComponent<hintLoading>();
        hint.hints = new[] { "Crouch to pass a guard from behind.", "Water keeps your stamina up.", "Buy armour at the shop." };

        mm.LevelSelection_panel = Ui("LevelSelection", canvas, false);
        mm.chapterBG = Enumerable.Range(1, 8).Select(n => new Sprite("Chapter" + n + "BG")).ToArray();
        var bg = Ui("ChapterBG", mm.LevelSelection_panel).AddComponent<Image>();
        bg.sprite = mm.chapterBG[0];
        // Item [0] is the background and item [1] the overlay; only the overlay is tweened.
        mm.LevelSelection_Items = new[] { bg.gameObject, Ui("ChapterOverlay", mm.LevelSelection_panel) };
        Tween(mm.LevelSelection_Items[1]);
        mm.chapterNo = Enumerable.Range(1, 8).Select(n => "Chapter " + n).ToArray();
        mm.chapterTitle = new[] { "The Outpost", "The Long Ride", "Stripped", "The Caravan", "The Well", "The Pass", "The Fort", "The Last Stand" };
        mm.chapterDescription = Enumerable.Range(1, 8).Select(n => "Objective of chapter " + n + ".").ToArray();
        mm.chapterNo_UI = Label("ChapterNo", mm.LevelSelection_panel, mm.chapterNo[0]);
        mm.chapterTitle_UI = Label("ChapterTitle", mm.LevelSelection_panel, mm.chapterTitle[0]);
        mm.chapterDescription_UI = Label("ChapterDescription", mm.LevelSelection_panel, mm.chapterDescription[0]);
        // The selected level counts from 1, while the labels above start at array index 0, which
        // is chapter 1.
        mm.currentSelectedLevel = 1;
        // Every level button starts locked. Each lambda captures its own n, so Level3 calls
        // SelectChapter(3).
        mm.Levels_Button = Enumerable.Range(1, 8).Select(n => Btn("Level" + n, mm.LevelSelection_panel, () => mm.SelectChapter(n), false).gameObject).ToArray();
        Btn("Start", mm.LevelSelection_panel, mm.LoadLevel);
        Btn("Back", mm.LevelSelection_panel, mm.BackToMM);

        mm.fade_panel = Ui("Fade", canvas);
        // The fade panel starts marked shown.
        Tween(mm.fade_panel, true);
    }

    static GameObject GraphicsPanel(string name, GameObject canvas, AudioSource click)
    {
        var panel = Ui(name, canvas, false);
        var gs = panel.AddComponent<GraphicsSetting>();
        // The GraphicsSetting is disabled, though its buttons still call its methods.
        gs.enabled = false;
        gs.button_click = click;
        gs.Low_Button = Btn("Low", panel, gs.LowGraphics);
        gs.Medium_Button = Btn("Medium", panel, gs.MediumGraphics);
        gs.High_Button = Btn("High", panel, gs.HighGraphics);
        // The selector label starts hidden.
        gs.selector = Label("Selector", panel, "(selected)", false).gameObject;
        return panel;
    }
}
