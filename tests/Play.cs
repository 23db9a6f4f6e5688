using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and PublicValue keep one scene and one set of values at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a scene through the example, as its start command does, with the saved values in a new
/// file of their own, and reads what the scene printed and what the script holds.
/// </summary>
static class Play
{
    static StringWriter output = new StringWriter();

    public static void Start(string script)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "PlayerPrefs-" + Guid.NewGuid() + ".txt");
        Restart(script);
    }

    /// <summary>
    /// A later run: the values start anew and the saved ones are kept.
    /// </summary>
    public static void Restart(string script)
    {
        PublicValue.score = new int[PublicValue.MaxLevel];
        PublicValue.star = new int[PublicValue.MaxLevel];
        PublicValue.score_tmp = 0;
        PublicValue.star_tmp = 0;
        PublicValue.practiceMode = false;
        PublicValue.soundEnable = true;
        output = new StringWriter();
        Console.SetOut(output);
        Program.Start(script);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// What was printed since the last call.
    /// </summary>
    public static string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    public static int Count(string printed, string line)
    {
        return printed.Split('\n').Count(l => l.TrimEnd('\r') == line);
    }

    public static T Field<T>(string name)
    {
        object script = Program.scene.script;
        return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
    }

    /// <summary>
    /// The puzzle as `show` prints it, without the clock, stars and title.
    /// </summary>
    public static string Puzzle()
    {
        Printed();
        Do("show");
        string[] hud = { "clock", "show2sec", "showStarLevel", "titleImg" };
        return string.Join("\n", Printed().Split('\n').Where(l => !hud.Any(l.StartsWith)));
    }

    /// <summary>
    /// The command that answers right. level2's word is right only when its text and colour
    /// agree; else the right move is to wait out its second.
    /// </summary>
    public static string RightTap()
    {
        string level = Program.scene.script.GetType().Name;
        if (level == "level13" || level == "level15")
        {
            return "tap " + Choice(true);
        }
        int answer = Field<int>("answer_index");
        switch (level)
        {
            case "level2":
                return answer == 1 ? "tap" : "wait 1";
            case "level3":
            case "level16":
                return "tap " + Field<List<int>>("randomList").IndexOf(answer);
            case "level11":
                // Green asks for the gesture shown, white for the one before it, red for the one
                // after it; left button i holds gesture i + 1.
                int colour = Field<int>("colorType");
                int gesture = colour == 0 ? answer : colour == 1 ? (answer + 1) % 3 + 1 : answer % 3 + 1;
                return "tap " + (gesture - 1);
            case "level14":
                Button[] choices = Field<Button[]>("SelectResult");
                return "tap " + Array.FindIndex(choices, b => b.transform.Find("Text").GetComponent<Text>().text == answer.ToString());
            default:
                return "tap " + answer;
        }
    }

    /// <summary>
    /// A tap that answers wrong.
    /// </summary>
    public static string WrongTap()
    {
        switch (Program.scene.script.GetType().Name)
        {
            case "level2":
                while (Field<int>("answer_index") == 1)
                {
                    Do("wait 1");
                }
                return "tap";
            case "level4":
                return "tap " + (1 - Field<int>("answer_index"));
            case "level10":
                // The picture dealt first, on a card that can be clicked.
                return "tap " + Field<List<int>>("randomShowList")[0];
            case "level13":
            case "level15":
                return "tap " + Choice(false);
            default:
                int right = int.Parse(RightTap().Substring(4));
                return "tap " + (right + 1) % (Program.scene.script is level11 ? 3 : 4);
        }
    }

    /// <summary>
    /// level13's and level15's shown answer button that holds the next answer, or one that
    /// doesn't.
    /// </summary>
    static int Choice(bool right)
    {
        string answer = Field<string[]>("answerOfWord")[Field<int>("completeIndex")];
        Text[] texts = Field<Text[]>("answerText");
        GameObject[] buttons = Field<GameObject[]>("answerButton");
        return Enumerable.Range(0, 5).First(i => buttons[i].activeSelf && (texts[i].text == answer) == right);
    }

    /// <summary>
    /// Answers right until the score reaches that much.
    /// </summary>
    public static void ScoreTo(int score)
    {
        while (Field<int>("scoreCount") < score)
        {
            Do(RightTap());
        }
    }
}
