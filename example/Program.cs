using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part. It builds the main scene, runs one frame, sends
/// OnApplicationFocus(true), then reads commands from standard input, one a line; at the end of
/// input it sends OnApplicationQuit.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameObject scene = MainScene.Build();
        var commands = new Commands(scene.transform.Find("UIRoot"));
        FrameLoop.Frame();
        FrameLoop.Broadcast("OnApplicationFocus", true);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(commands.Run(line));
        }
        FrameLoop.Broadcast("OnApplicationQuit");
        return 0;
    }
}
