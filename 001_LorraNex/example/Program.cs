using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace LorraNexHost
{
    /// <summary>
    /// Runs the client: builds its scene, then about 60 frames a second, doing between frames what
    /// the lines typed on standard input say (see Hand), each answer followed by an empty line.
    /// "quit", or the end of the input, closes it as the engine closes an application.
    /// </summary>
    public static class Program
    {
        /// <summary>"--camera NAME" gives the machine a camera of that name; there is none otherwise.</summary>
        public static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--camera") WebCamTexture.AddDevice(args[i + 1]);
            }
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.Add("quit");
            });
            reader.IsBackground = true;

            ClientScene.Load();
            reader.Start();
            var frame = Stopwatch.StartNew();
            while (true)
            {
                while (lines.TryTake(out string line))
                {
                    if (line.Trim() == "quit")
                    {
                        EngineLoop.Quit();
                        return;
                    }
                    Console.WriteLine(Hand.Do(line));
                    Console.WriteLine();
                }
                EngineLoop.Tick();
                int wait = 16 - (int)frame.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep(wait);
                frame.Restart();
            }
        }
    }
}
