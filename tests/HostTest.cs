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

    protected static GameManager Level(int n)
    {
        PlayerPrefs.SetInt("CurrentLevel", n);
        Host.Load(1);
        Host.Frame();
        return Get<GameManager>("GameManager");
    }

    /// <summary>The level once its intro has handed over to the player.</summary>
    protected static GameManager Play(int n)
    {
        var gm = Level(n);
        Do("wait 5.6");
        return gm;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " expected, was " + actual);
    }

    protected static void Menu(bool returning = false)
    {
        if (returning) PlayerPrefs.SetInt("isFirstTime", 1);
        Host.Load(0);
        Host.Frame();
    }
}
