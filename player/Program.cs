// Unity's player for Insane Eagles: starts the game (scene 0), runs its frames and takes the player's commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace InsaneEaglesPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (!GameScenes.Start())
            {
                Console.WriteLine("player: the main menu did not come up within " + GameScenes.kStartTimeout + " s");
            }

            // A reader thread queues the lines, so frames go on while the player waits for input.
            BlockingCollection<string> input = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    input.Add(line);
                }
                input.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            // While no command is waiting, frames run paced at real time (one FrameTime each), so two players
            // can play each other; commands themselves (tap, wait) run their frames as fast as they go.
            Stopwatch clock = Stopwatch.StartNew();
            double due = 0;
            while (true)
            {
                int sleep = (int)Math.Max(0, (due - clock.Elapsed.TotalSeconds) * 1000);
                string command;
                if (input.TryTake(out command, sleep))
                {
                    Console.WriteLine("> " + command);
                    if (!Commands.Execute(command, Console.Out))
                    {
                        break;
                    }
                    clock.Restart();
                    due = 0;
                }
                else if (input.IsCompleted)
                {
                    break;
                }
                else
                {
                    EngineHost.Step();
                    due += EngineHost.FrameTime;
                }
            }
            return 0;
        }
    }
}
