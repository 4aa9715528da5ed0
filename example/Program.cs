// The host: opens scene 0 (or the build index given), then takes typed touches from standard
// input, one a line, until the input ends. Each command is followed by one frame.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("Commands: click PATH, swipe PATH, wait SECONDS, show PATH [DEPTH].");
        // A first argument is taken as the build index; Boot resets the engine, opens that scene
        // and runs its first frame.
        Scenes.Boot(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("Scene " + Engine.loadedLevel + " loaded.");
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Carries out one typed command, then runs one frame.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line gives no
        // words at all.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                // A blank line returns before the frame at the end, so it runs no frame.
                return;
            case "click":
                if (!Engine.Tap(target)) Console.WriteLine("Nothing to tap at " + words[1]);
                break;
            case "swipe":
                if (!Engine.Swipe(target)) Console.WriteLine("Nothing to swipe at " + words[1]);
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, and
                // the frame after the switch makes 31.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--) Frame();
                break;
            case "show":
                if (target) Show(target, words.Length > 2 ? int.Parse(words[2]) : 1, "");
                else Console.WriteLine("No active object at " + words[1]);
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
        // Every other command, unknown ones included, ends with exactly one frame.
        Frame();
    }

    static void Frame()
    {
        // The index is compared across the step, so a load that happens during it is reported.
        int level = Engine.loadedLevel;
        Engine.Step();
        if (Engine.loadedLevel != level) Console.WriteLine("Scene " + Engine.loadedLevel + " loaded.");
    }

    static void Show(GameObject go, int depth, string indent)
    {
        var text = go.GetComponent<UnityEngine.UI.Text>();
        Console.WriteLine(indent + go.name + (text ? ": " + text.text.Replace("\n", " ") : ""));
        // Children whose own active flag is off are skipped with all beneath them; depth 0 prints
        // the object alone.
        for (int i = 0; depth > 0 && i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf) Show(go.transform.GetChild(i).gameObject, depth - 1, indent + "  ");
    }
}
