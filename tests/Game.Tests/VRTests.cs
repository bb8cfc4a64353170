using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J22 and J30: the VR screen of the main menu, a VR mission and its results, custom levels in the VR list.</summary>
    public class VRTests
    {
        const string ToVR = "key Space\nframes 110\nclick Welcome\nframes 5\nsend VRDoor OnMouseDown\nframes 100\n";

        /// <summary>The game from the splash with a profile "Ann" that completed these campaign levels; the full edition if full.</summary>
        static GameRun Start(bool full, params int[] completed)
        {
            return new GameRun("0", null, () =>
            {
                if (full)
                {
                    GlobalValues v = new GlobalValues();
                    Player.Assets.SetSerialized(v, "isDemo", false);
                    Engine.RegisterResource("GlobalValues", () => v);
                }
                Profiles.Initialize();
                Profiles.CreateProfile("Ann", true);
                Array.ForEach(completed, level => Profiles.CompletedCampainLevel(level, TimeSpan.FromMinutes(1)));
            });
        }

        [Fact]
        public void Explore() => Fresh.Run(typeof(VRTests), nameof(Explore_));

        static void Explore_()
        {
            GameRun run = Start(true, 4);
            File.WriteAllText("/tmp/vr/explore.txt", run.Do(ToVR + "click Editor\nframes 5\nkey Alpha4\nclick 560 500\nframes 2\nkey S\nframes 2\ntype mine\nframes 2\nclick Save\nframes 2\nclick Exit\nframes 5\nscreen\nkey UpArrow\nframes 3\nclick Play\nframes 5\nclick Accept\nframes 100\n") + string.Join("\n", Engine.Exceptions));
        }
    }
}
