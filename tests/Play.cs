// Plays the example's own scenes with its own commands, as a player at the keyboard would, and keeps
// what the game prints. The stand-in's world is static, so the tests run one at a time.
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static StringWriter printed = new();

    static Play() => Scenes.Register();

    /// <summary>Loads a scene afresh, time running and no axis held; what it prints is kept from here.</summary>
    public static void Start(string scene = "mainscene")
    {
        printed = new StringWriter();
        Console.SetOut(printed);
        Time.timeScale = 1;
        Do("axis Vertical 0", "axis Horizontal 0", "axis mX 0", "axis mY 0");
        Host.Boot(scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Execute(command);
    }

    /// <summary>Walks along an axis for some seconds and stops.</summary>
    public static void Walk(string axis, float value, float seconds) => Do($"axis {axis} {value}", $"wait {seconds}", $"axis {axis} 0");

    /// <summary>Turns right by the given degrees (a multiple of 2) in one frame.</summary>
    public static void Turn(float degrees) => Do($"axis mX {degrees / 2}", "wait", "axis mX 0");

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 50 && !condition(); frame++) Do("wait");
        Xunit.Assert.True(condition());
    }

    /// <summary>Presses take while looking nearly straight up, where the ray hits nothing; no script may throw.</summary>
    public static void TakeLookingAtNothing()
    {
        Do("axis mY 40", "wait", "axis mY 0", "take", "axis mY -40", "wait", "axis mY 0");
        Xunit.Assert.DoesNotContain("Exception", Printed);
    }

    public static string Printed => printed.ToString();
    public static int Count(string line) => Printed.Split('\n').Count(l => l.TrimEnd().EndsWith(" " + line));
    public static GameObject Get(string name) => Scenes.Objects[name];
    public static T Script<T>(string name) => Get(name).GetComponent<T>();
    public static Vector3 Position(string name) => Get(name).transform.position;

    public static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
}
