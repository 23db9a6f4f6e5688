using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene of the script given by name (a level's after home's first frame),
/// runs its first frame, then takes one command a line from standard input (wait SECONDS, tap N,
/// tap right N, escape, show). A load of "home" goes on with StartGame's scene; any other scene
/// load, Application.Quit or the end of input ends the run.
/// </summary>
public static class Program
{
    public static Scene scene;

    /// <summary>
    /// Set once the run has ended.
    /// </summary>
    public static bool over;

    public static int Main(string[] args)
    {
        if (args.Length != 1 || Array.IndexOf(Scene.scripts, args[0]) < 0)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT, where SCRIPT is one of " + string.Join(", ", Scene.scripts));
            return 2;
        }
        Start(args[0]);
        string line;
        while (!over && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
        return 0;
    }

    public static void Start(string script)
    {
        if (script.StartsWith("level"))
        {
            // The game reaches a level from home, whose first frame loads the saved values, through
            // the SelectLevel scene, which is not part of the code; this start stands in for its choice.
            Start("StartGame");
        }
        Console.WriteLine("scene: " + script);
        over = false;
        scene = new Scene(script);
        Frame();
    }

    public static void Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                double end = Player.time + double.Parse(words[1], CultureInfo.InvariantCulture);
                while (!over && Player.time + Player.frameTime / 2 < end)
                {
                    Frame();
                }
                break;
            case "tap":
                bool right = words.Length > 1 && words[1] == "right";
                int at = right ? 2 : 1;
                Button button = scene.Tap(words.Length > at ? int.Parse(words[at]) : 0, right);
                if (button == null)
                {
                    Console.WriteLine("no such button: " + command);
                    return;
                }
                button.Press();
                Frame();
                break;
            case "escape":
                Input.held.Add(KeyCode.Escape);
                Frame();
                Input.held.Remove(KeyCode.Escape);
                break;
            case "show":
                Scene.Show();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    /// <summary>
    /// Runs one frame, then follows a scene load or a quit.
    /// </summary>
    static void Frame()
    {
        Player.Frame();
        if (Player.quit)
        {
            Console.WriteLine("quit");
            over = true;
        }
        else if (Player.loadedScene != null)
        {
            Console.WriteLine("load scene: " + Player.loadedScene);
            if (Player.loadedScene == "home")
            {
                Start("StartGame");
            }
            else
            {
                over = true;
            }
        }
    }
}
