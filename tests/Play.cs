using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the README's start does, on a data folder of its own.</summary>
static class Play
{
    public static void Fresh()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
        Application.version = "1.0";
        Host.Boot();
    }

    /// <summary>Past the guide, in the fight of level, after the countdown.</summary>
    public static void Fight(int level)
    {
        Fresh();
        Data.setUserGuideFinish();
        OneLevelMode.saveLevelCurrent(level);
        Do("open OneLevel_gaint", "wait 4.2");
    }

    /// <summary>The first level's fight with the AI standing still; its parts keep their owner.</summary>
    public static (ManPlayer, ManAI) StillFight()
    {
        Fight(0);
        ManAI ai = AI;
        ai.enabled = false;
        return (Player, ai);
    }

    public static string Do(params string[] commands)
    {
        foreach (string c in commands) Assert.Null(Host.Execute(c));
        return Host.Screen();
    }

    /// <summary>Each one, active and enabled, oldest first.</summary>
    public static T[] All<T>() where T : Component
        => Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c && c.isActiveAndEnabled()).ToArray();

    /// <summary>The newest one, active and enabled.</summary>
    public static T Find<T>() where T : Component => All<T>().LastOrDefault();

    static bool isActiveAndEnabled(this Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

    public static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);

    public static ManPlayer Player => Find<ManPlayer>();
    public static ManAI AI => Find<ManAI>();

    public static FightCollider Part(Man man, string tag)
        => man.GetComponentsInChildren<FightCollider>().First(p => p.CompareTag(tag));

    /// <summary>What the physics does when two parts start to touch: both sides hear of it.</summary>
    public static void Touch(FightCollider a, FightCollider b)
    {
        MethodInfo enter = typeof(FightCollider).GetMethod("OnCollisionEnter2D", BindingFlags.Instance | BindingFlags.NonPublic);
        Vector2 point = (a.transform.position + b.transform.position) / 2f;
        foreach (var (own, other) in new[] { (a, b), (b, a) })
            enter.Invoke(own, new object[] { new Collision2D { collider = other.GetComponent<Collider2D>(), otherCollider = own.GetComponent<Collider2D>(), contacts = new[] { new ContactPoint2D { point = point } } } });
    }
}
