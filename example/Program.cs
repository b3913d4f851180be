// The start: it does the host's part of the Unity player. It registers the two scenes (built in
// code in Scenes.cs, standing in for the scene files), loads scene 0 and reads commands:
//   click NAME                  press the shown, interactable button NAME
//   send NAME MESSAGE [ARG]     the host sends MESSAGE to the object NAME (ARG: a number, true/false
//                               or an object's name)
//   wait SECONDS                let time pass
// After each command it prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load(0);
        Host.Frame();
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Exec(line);
            Console.WriteLine(Show());
        }
    }

    public static void Exec(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (w[0] == "click" && w.Length == 2) Click(w[1]);
        else if (w[0] == "send" && w.Length >= 3) Send(w[1], w[2], w.Length > 3 ? w[3] : null);
        else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Run(seconds);
        else Console.WriteLine("commands: click NAME | send NAME MESSAGE [ARG] | wait SECONDS");
    }

    public static void Click(string name)
    {
        var button = Host.Roots().SelectMany(r => r.GetComponentsInChildren<Button>())
            .FirstOrDefault(b => b.name == name && b.interactable && Shown(b.gameObject));
        if (button) button.onClick.Invoke();
        else Console.WriteLine("no button " + name + " to press");
    }

    public static void Send(string name, string message, string arg)
    {
        var target = Host.Named(name);
        float number;
        bool flag;
        object value = arg == null ? null
            : float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number
            : bool.TryParse(arg, out flag) ? flag : (object)Host.Named(arg);
        if (target == null || (arg != null && value == null)) Console.WriteLine("no object " + (target == null ? name : arg));
        else target.SendMessage(message, value);
    }

    /// <summary>Active, and under no tween that is hidden.</summary>
    public static bool Shown(GameObject o)
    {
        for (var t = o.transform; t != null; t = t.parent)
            if (!t.gameObject.activeSelf || (t.GetComponent<EasyTween>() && !t.GetComponent<EasyTween>().shown)) return false;
        return true;
    }

    /// <summary>The shown UI objects: texts, buttons (locked ones in brackets), fills and tweened panels.</summary>
    public static string Show()
    {
        var s = string.Format(CultureInfo.InvariantCulture, "-- scene {0}, {1:F2} s{2}", Host.loadedLevel, Time.unscaledTime, Time.timeScale == 0f ? ", paused" : "");
        foreach (var r in Host.Roots()) s += Show(r.transform);
        return s;
    }

    static string Show(Transform t)
    {
        var o = t.gameObject;
        if (!o.activeSelf || !(t is RectTransform)) return "";
        var tween = o.GetComponent<EasyTween>();
        string s = "";
        if (tween) s += "\n  " + o.name + (tween.shown ? ": shown" : ": hidden");
        if (tween && !tween.shown) return s;
        if (o.GetComponent<Text>() && o.GetComponent<Text>().text != "") s += "\n  " + o.name + ": \"" + o.GetComponent<Text>().text + "\"";
        if (o.GetComponent<Button>()) s += "\n  " + (o.GetComponent<Button>().interactable ? "[" + o.name + "]" : "(" + o.name + " locked)");
        var image = o.GetComponent<Image>();
        if (image) s += string.Format(CultureInfo.InvariantCulture, "\n  {0}: {1}{2:F0}%", o.name, image.sprite ? image.sprite.name + " " : "", image.fillAmount * 100);
        for (int i = 0; i < t.childCount; i++) s += Show(t.GetChild(i));
        return s;
    }
}
