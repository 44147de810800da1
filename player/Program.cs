// The start: the host's part of a Unity player. Sets the build's settings from the environment, loads
// scene 1 from its description file, runs frames in real time at Application.targetFrameRate and stands
// in for the screen and touch input with typed commands read from standard input (see Commands).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        const string TAG = "[player] ";

        public static int Main(string[] args)
        {
            // Unset or empty PLAYER_PLATFORM gives Android; any other value must name a
            // RuntimePlatform, or start-up stops with an exception from Setting.
            RuntimePlatform platform = Setting("PLAYER_PLATFORM", RuntimePlatform.Android);
            EngineHost.Init(Environment.GetEnvironmentVariable("PLAYER_DATA"), platform);
            AndroidPhone.JavaSide.Register();
            Time.fixedDeltaTime = Constant.c_fTimeDelta;       // the project's fixed timestep: FishMove steps one path point per 0.065 s
            Application.version = Environment.GetEnvironmentVariable("PLAYER_VERSION") ?? Application.version;
            Application.bundleIdentifier = Environment.GetEnvironmentVariable("PLAYER_BUNDLE_ID") ?? "com.garsazo.fishjoy3d";
            string qudao = Environment.GetEnvironmentVariable("PLAYER_QUDAO");
            // Unset or empty PLAYER_QUDAO keeps Constant's built-in channel value; a non-numeric
            // one makes int.Parse throw, which stops start-up.
            if (!string.IsNullOrEmpty(qudao)) Constant.s_nQudaoVersion = int.Parse(qudao);
            SceneManager.ScenesFolder = Environment.GetEnvironmentVariable("PLAYER_SCENES")
                ?? Path.Combine(Path.GetDirectoryName(Application.dataPath), "player", "scenes");
            Console.WriteLine(TAG + "platform " + platform + ", channel build " + Constant.s_nQudaoVersion + ", data " + Application.persistentDataPath + ", src " + Application.dataPath);

            BlockingCollection<string> input = new BlockingCollection<string>();
            // Standard input is read on its own thread so the frame loop never blocks waiting for
            // a command. IsBackground lets the process end while ReadLine still waits, and
            // CompleteAdding at end of input is what lets the loop below stop.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true, Name = "stdin" };
            reader.Start();

            SceneManager.LoadSceneNow(Environment.GetEnvironmentVariable("PLAYER_SCENE") ?? "1");
            Commands commands = new Commands();
            Stopwatch clock = Stopwatch.StartNew();
            double next = 0;
            while (!EngineHost.QuitRequested)
            {
                // A new command is taken only once the previous one is done, so at most one starts
                // per frame. End of input ends the run only when the queue is empty and no command
                // is busy.
                if (!commands.Busy)
                {
                    string line;
                    if (input.TryTake(out line)) commands.Start(line);
                    else if (input.IsAddingCompleted) break;
                }
                commands.Step();
                // The check here means no frame runs after a command made the game quit.
                if (EngineHost.QuitRequested) break;
                EngineHost.RunFrame();
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                // next is an absolute deadline. At 30 fps it grows by 0.0333 s per frame, so a
                // frame done at 0.02 s sleeps 0.0133 s. When a frame overruns, next jumps to now,
                // so later frames are not run back to back to catch up.
                next += 1.0 / fps;
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                else next = clock.Elapsed.TotalSeconds;
            }
            commands.Step(); // acknowledges a command during which the game quit
            EngineHost.SendApplicationQuit();
            Console.WriteLine(TAG + "quit");
            Console.Out.Flush();
            return 0;
        }

        /// <summary>
        /// Enum.TryParse ignores case and also accepts numeric strings, even ones that name no
        /// defined member.
        /// </summary>
        static T Setting<T>(string name, T fallback) where T : struct
        {
            string v = Environment.GetEnvironmentVariable(name);
            T value;
            if (string.IsNullOrEmpty(v)) return fallback;
            if (Enum.TryParse(v, true, out value)) return value;
            throw new ArgumentException(name + ": unknown value " + v);
        }
    }
}
