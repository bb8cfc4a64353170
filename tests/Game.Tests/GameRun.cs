using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player started on a level with its own data folder; input commands in, output out.</summary>
    public sealed class GameRun
    {
        public readonly string Data;
        public readonly StringWriter Output = new StringWriter();
        public readonly GamePlayer Player;

        public GameRun(string scene, string data = null, Action beforeStart = null)
        {
            // Without a given folder, each run gets its own empty one.
            Data = data ?? NewDataFolder();
            Player = new GamePlayer(Data, Output);
            if (beforeStart != null)
            {
                // The callback runs after the GamePlayer exists and before Start. Registrations
                // and profiles made here are in place when the scene loads.
                beforeStart();
            }
            Player.Start(scene);
        }

        /// <summary>The full edition, registered by the test's own call before the start (the Player ships the demo).</summary>
        public static void FullEdition()
        {
            GlobalValues values = new GlobalValues();
            // "isDemo" is set by its serialized field name, so it must match the GlobalValues
            // field.
            Assets.SetSerialized(values, "isDemo", false);
            Engine.RegisterResource("GlobalValues", () => values);
        }

        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "bob-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Runs input commands; returns what the player printed meanwhile.</summary>
        public string Do(string script)
        {
            // Output keeps everything printed since construction. Only the part written during
            // this script is returned.
            int start = Output.GetStringBuilder().Length;
            Player.Run(script);
            return Output.ToString().Substring(start);
        }

        /// <summary>No exception of the game's code so far.</summary>
        public void AssertNoErrors()
        {
            Assert.Empty(Engine.Exceptions);
        }
    }
}
