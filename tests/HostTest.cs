using StandIn;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with no saved data, time running, and the example's scenes registered.</summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        ConsoliAds.Instance.askedPlaces.Clear();
        Host.errors.Clear();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Example.Exec(c);
    }

    protected static GameObject Obj(string name) { return Host.Named(name); }
    protected static T Get<T>(string name) { return Host.Named(name).GetComponent<T>(); }
    protected static bool Shown(string name) { return Get<EasyTween>(name).shown; }

    protected static void Menu(bool returning = false)
    {
        if (returning) PlayerPrefs.SetInt("isFirstTime", 1);
        Host.Load(0);
        Host.Frame();
    }
}
