/*
 * Picks a scene class by its command-line key, builds it through reflection and then serves a
 * line-driven console. Each input line is split into words and tried first against the built-in
 * input commands, then against the scene's optional static Command method. Engine frames run to
 * idle after the build and after every non-blank line, whether that line's command succeeded, was
 * unknown or threw. A command's error is printed as its type and message instead of ending the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Example
{
    // The host: starts the scene named on the command line as Unity would, then reads commands
    // from standard input, running frames until the scene is idle after each one.
    public static class Program
    {
        private static readonly Dictionary<string, string> scenes = new Dictionary<string, string>
        {
            { "app", "AppScene" }, { "cardline", "CardLineScene" }, { "cardline-example", "CardLineExampleScene" },
            { "algocode", "AlgoCodeScene" }, { "hub", "HubScene" }, { "stickers", "StickersScene" },
        };

        public static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "app";
            // A key missing from the map and a class name that Type.GetType cannot resolve both
            // leave scene null, and Main returns exit code 1.
            Type scene = scenes.TryGetValue(name, out string typeName) ? Type.GetType("Example." + typeName) : null;
            if (scene == null)
            {
                Console.Error.WriteLine("unknown scene: " + name + " (" + string.Join(", ", scenes.Keys) + ")");
                return 1;
            }
            Call(scene.GetMethod("Build"), null);
            EngineLoop.RunUntilIdle();
            // Command is optional. A scene without it only understands the built-in commands
            // below.
            MethodInfo command = scene.GetMethod("Command");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Runs of spaces collapse, so a line with only spaces is skipped without running
                // any frames.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    // Built-in commands win over a scene command with the same first word. The
                    // scene's Command returns false for words it does not recognise.
                    if (!Run(words) && (command == null || !(bool)Call(command, new object[] { words })))
                        Console.WriteLine("unknown command: " + line);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.GetType().Name + ": " + e.Message);
                }
                EngineLoop.RunUntilIdle();
            }
            return 0;
        }

        /// <summary>
        /// Reflection wraps an exception thrown inside the invoked method. Rethrowing the inner
        /// exception lets the loop print the scene's own error type and message instead of
        /// TargetInvocationException.
        /// </summary>
        private static object Call(MethodInfo method, object[] args)
        {
            try { return method.Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        private static bool Run(string[] w)
        {
            switch (w[0])
            {
                case "look": Console.Write(EngineLoop.Print()); return true;
                case "click": EngineInput.Click(Find(w[1]), w.Length > 2 ? int.Parse(w[2]) : 1); return true;
                case "down": EngineInput.Down(Find(w[1])); return true;
                case "drag": EngineInput.Drag(Find(w[1]), new Vector2(Number(w[2]), Number(w[3]))); return true;
                // Key names are parsed case-insensitively, so "key space" and "key Space" give the
                // same KeyCode.
                case "key": EngineInput.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); return true;
                case "wait": EngineLoop.Wait(Number(w[1])); return true;
                default: return false;
            }
        }

        /// <summary>
        /// The invariant culture keeps "0.5" meaning one half whatever the machine's locale is.
        /// </summary>
        internal static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        internal static GameObject Find(string name) =>
            GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }
}
