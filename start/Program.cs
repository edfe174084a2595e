/*
 * Starts the local game server and builds the Login scene. It then runs a loop that takes typed
 * lines, advances the engine one frame by the real time elapsed, and prints the on-screen texts
 * whenever they change. A background thread reads the console into a concurrent queue, so the loop
 * never waits for input. The loop ends when Engine.quitRequested is set, and the server is then
 * stopped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the Login scene: runs frames, prints the log and the texts on screen,
/// and takes each typed line as input (a button's GameObject name clicks it, Escape presses Escape).
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameServer server = new GameServer();
        server.Start();
        Console.WriteLine("Game server stand-in at " + server.Domain + " (socket port " + server.SocketPort + ")");
        LoginScene.Build(server.Domain);

        ConcurrentQueue<string> input = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                input.Enqueue(line.Trim());
            }
        }) { IsBackground = true }.Start();

        string screen = string.Empty;
        Stopwatch clock = Stopwatch.StartNew();
        while (!Engine.quitRequested)
        {
            string line;
            // At most one line is handled per frame, and empty lines are dropped.
            if (input.TryDequeue(out line) && line.Length > 0)
            {
                if (line == "Escape")
                {
                    Engine.PressKey(KeyCode.Escape);
                }
                else if (!Engine.Click(line))
                {
                    // A false from Engine.Click is reported as no button of that name.
                    Console.WriteLine("No button named " + line);
                }
            }
            // The first frame gets the time since the clock started, and each later frame the time
            // since the previous Restart.
            Engine.Frame((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            List<string> texts = new List<string>();
            foreach (Text text in Engine.FindAll<Text>())
            {
                texts.Add("  " + text.gameObject.name + ": " + text.text);
            }
            string now = string.Join(Environment.NewLine, texts);
            // The texts are printed only on a change, so an idle screen prints nothing; two Text
            // objects give a block of two indented "name: text" lines.
            if (now != screen)
            {
                screen = now;
                Console.WriteLine("--- screen ---" + Environment.NewLine + screen);
            }
            // The 10 ms sleep keeps the loop to roughly a hundred frames a second at most.
            Thread.Sleep(10);
        }
        server.Stop();
    }
}
