using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game booted once for the whole test run, the way the start boots it: the main scene built,
/// one frame, OnApplicationFocus(true), then two seconds for the loading screen. Saved progress
/// goes to a fresh file.
/// </summary>
public static class Game
{
    static Commands commands;
    static GameObject scene;

    public static void Boot()
    {
        if (commands != null) return;
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "PlayerPrefs-" + Guid.NewGuid() + ".txt");
        scene = MainScene.Build();
        commands = new Commands(scene.transform.Find("UIRoot"));
        FrameLoop.Frame();
        FrameLoop.Broadcast("OnApplicationFocus", true);
        FrameLoop.Run(2);
    }

    /// <summary>Runs the start's commands, one a line, and gives what they print.</summary>
    public static string Run(params string[] lines)
    {
        Boot();
        return string.Concat(lines.Select(commands.Run));
    }

    /// <summary>The labels of the newest open screen of that name, from `show`.</summary>
    public static Dictionary<string, string> Labels(string screen)
    {
        var labels = new Dictionary<string, string>();
        bool inside = false;
        foreach (string line in Run("show").Split('\n'))
        {
            if (line.StartsWith("[")) inside = !labels.Any() && line.StartsWith("[" + screen);
            else if (inside && line.StartsWith("  ") && !line.StartsWith("  buttons: ")) labels.TryAdd(line.Trim().Split(": ")[0], line.Trim().Substring(line.Trim().IndexOf(": ") + 2));
        }
        return labels;
    }

    /// <summary>The first active component of the type in the scene.</summary>
    public static T Find<T>()
    {
        Boot();
        return scene.GetComponentInChildren<T>();
    }

    /// <summary>What the action prints.</summary>
    public static string Printed(Action action)
    {
        TextWriter was = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(was); }
        return output.ToString();
    }

    /// <summary>Starts the start program in the folder and types the input to it.</summary>
    public static string Start(string folder, string input)
    {
        var info = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location)
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(info);
        process.StandardInput.Write(input);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }
}

/// <summary>Runs the tests of a class in the order of their names.</summary>
public class ByName : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}

/// <summary>The job and rule tests: one booted game, run in the order of the test names; each test
/// sets what it needs and leaves the game at the menu.</summary>
[TestCaseOrderer("ByName", "Tests")]
public partial class GameTests
{
}
