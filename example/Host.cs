// The host's commands (README): each presses a button or key, holds an axis, runs frames, clicks a UI
// button or shows an object, as a player at the keyboard would.
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
    public const string Usage = "usage: take | throw | jump | key E|Space | axis Vertical|Horizontal|mX|mY VALUE | wait [SECONDS] | click METHOD | show NAME";
    static readonly string[] Axes = { "Vertical", "Horizontal", "mX", "mY" };

    /// <summary>Loads a scene and runs the frames that start it.</summary>
    public static void Boot(string scene = "menu")
    {
        Application.LoadLevel(scene);
        // LoadLevel only records the request. The scene is built at the end of the first frame,
        // and its scripts get Start in the second frame, so after three frames it is started and
        // Update has run twice.
        Frames(3);
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0 || words[0].StartsWith('#')) return;
        float value = 0;
        // Number writes the captured value, so in each arm it must run before the call that reads
        // value; the && chain keeps that order.
        bool Number(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // The verb and the word count pick the arm. A wrong count, an unknown verb or any step
        // that gives false prints the usage line. For wait SECONDS, 0.5 becomes 25 frames of 0.02
        // seconds, and a negative or unparsable time prints the usage line.
        bool done = (words[0], words.Length) switch
        {
            ("take" or "throw" or "jump", 1) => Press(words[0]),
            ("key", 2) => words[1] is "E" or "Space" && Press(words[1]),
            ("axis", 3) => Axes.Contains(words[1]) && Number(words[2]) && Hold(words[1], value),
            ("wait", 1) => Frames(1),
            ("wait", 2) => Number(words[1]) && value >= 0 && Frames((int)MathF.Round(value / 0.02f)),
            ("click", 2) => EventSystem.Click(words[1]) && Frames(1),
            ("show", 2) => Show(words[1]),
            _ => false,
        };
        if (!done) Console.WriteLine(Usage);
    }

    static bool Press(string buttonOrKey)
    {
        // The press lasts only for the frame that follows, since each frame clears the pressed set
        // at its end.
        Input.Press(buttonOrKey);
        return Frames(1);
    }

    static bool Hold(string axis, float value)
    {
        Input.SetAxis(axis, value);
        return true;
    }

    static bool Frames(int count)
    {
        for (int i = 0; i < count; i++) Application.RunFrame();
        return true;
    }

    static bool Show(string name)
    {
        var found = GameObject.Find(name);
        // Find sees only active objects, so a hidden one is taken from the names that the last
        // built scene registered.
        if (found == null && Scenes.Objects.TryGetValue(name, out var hidden) && !hidden.activeInHierarchy) found = hidden;
        Console.WriteLine(found == null ? $"{name}: not in the scene" : $"{name} at {found.transform.position}, {(found.activeInHierarchy ? "shown" : "hidden")}");
        return true;
    }
}
