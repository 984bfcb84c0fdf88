/*
 * Checks how the high-score table is saved, loaded and ordered. Each test instance points
 * StorageDevice at its own temporary folder, deletes that folder on Dispose, and clears
 * Game.StorageDevice so no chosen device carries over between runs. FullVersion turns trial mode
 * off, since a trial run must leave storage alone. The scripts run it after "wait 599", before the
 * next command is read.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace SuicideBomber.Tests
{
    public class HighScoreTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps each test's files apart from the others'.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "highscores-" + Guid.NewGuid());
        private readonly string _file;

        public HighScoreTests()
        {
            StorageDevice.RootFolder = _root;
            Game.StorageDevice = null;
            _file = Path.Combine(_root, "EnemyGateScores", "highscores.xml");
        }

        public void Dispose()
        {
            if (Directory.Exists(_root))
            {
                Directory.Delete(_root, true);
            }
        }

        private static readonly Action FullVersion = () => Guide.IsTrialMode = false;

        /// <summary>
        /// On the start screen: joins, plays a game that ends with that score at that level, and
        /// quits to the menu.
        /// </summary>
        private static object[] GameWithScore(int score, int level)
        {
            // The first "a" joins, the Action registers the fort and aiming objects that play
            // looks up, and the second "a" selects Play. Score and level are then set during the
            // wave, "start" pauses and "b" quits to the menu, after which the first test finds the
            // file written.
            return GameRun.Script("a", (Action)(() =>
            {
                GameRun.Scene("fort", 0, 20, new DestructibleComponent { Health = 1000, MaxHealth = 1000 });
                GameRun.Scene("aiming", 0, 0, new MovementComponent());
            }), "a", (Action)(() =>
            {
                Game.Instance.Score = score;
                Game.Instance.CurrentLevel = level;
            }), "start", "b");
        }

        private static string[] Names()
        {
            return Game.HighScores.Select(e => e.PlayerName).ToArray();
        }

        [Fact]
        public void AScoreIsSavedAndTheNextStartLoadsAndShowsIt()
        {
            StorageDevice device = null;
            Gamer tester = new Gamer { Gamertag = "Tester" };
            // Tester is signed in on pad one, so the 420000 entry takes that gamertag and lands
            // third, after the two higher defaults.
            GameRun.Play("wait 599", FullVersion, (Action)(() => Gamer.SignedInGamers[PlayerIndex.One] = tester), GameWithScore(420000, 3), (Action)(() =>
            {
                Assert.True(File.Exists(_file));
                Assert.Equal("Tester", Game.HighScores[2].PlayerName);
                device = Game.StorageDevice;
            }));
            Assert.NotNull(device);

            // Clearing the device makes the second run choose one again and read the table back
            // from the file.
            Game.StorageDevice = null;
            string output = GameRun.Play("wait 599", FullVersion, "a", (Action)(() =>
            {
                Assert.Equal(10, Game.HighScores.Count);
                // The loaded table keeps ten entries with Tester third. "down" then "a" opens the
                // table so the printed row can be checked.
                Assert.Equal(new[] { "Red Falcon", "Iron Mole", "Tester", "Blue Comet" }, Names().Take(4));
                Assert.Equal("Silver Hawk", Game.HighScores[9].PlayerName);
            }), "down", "a");
            Assert.Contains("text Tester\n  text 420000\n  text Level: 3\n", GameRun.LastScreen(output));
        }

        [Fact]
        public void TheFirstMenuKeepsTheDefaultsWithoutAFileAndAChosenDeviceIsKept()
        {
            // Joining loads the table. With no file the defaults stay and a device is still
            // chosen, and a save followed by a reload keeps that same device.
            GameRun.Play("wait 599", FullVersion, "a", (Action)(() =>
            {
                Assert.Equal("Red Falcon", Game.HighScores[0].PlayerName);
                Assert.Equal(10, Game.HighScores.Count);
                Assert.NotNull(Game.StorageDevice);
                StorageDevice chosen = Game.StorageDevice;
                Game.Instance.SaveAScore();
                Game.LoadHighScores();
                Assert.Same(chosen, Game.StorageDevice);
            }));
            Assert.True(File.Exists(_file));
        }

        [Fact]
        public void AScoreGoesBeforeTheFirstLowerOneAndTiesOrLowerScoresAreDropped()
        {
            GameRun.Play("wait 599", FullVersion, "a", (Action)(() =>
            {
                // 400000 ties Blue Comet, which is third. The tie goes after it and before Sandy
                // Dune, the first strictly lower score.
                Game.Instance.CurrentPlayerName = "Tie";
                Game.Instance.Score = 400000;
                Game.Instance.SaveAScore();
                Assert.Equal(new[] { "Blue Comet", "Tie", "Sandy Dune" }, Names().Skip(2).Take(3));

                Game.Instance.CurrentPlayerName = "Low";
                Game.Instance.Score = 100000;
                // Low is not added, and the table stays at ten entries with Silver Hawk still
                // last.
                Game.Instance.SaveAScore();
                Assert.DoesNotContain("Low", Names());
                Assert.Equal(10, Game.HighScores.Count);
                Assert.Equal("Silver Hawk", Game.HighScores[9].PlayerName);

                Game.Instance.CurrentPlayerName = "Top";
                // 500001 beats Red Falcon's 500000, so Top goes first while the count stays at
                // ten.
                Game.Instance.Score = 500001;
                Game.Instance.SaveAScore();
                Assert.Equal(new[] { "Top", "Red Falcon" }, Names().Take(2));
                Assert.Equal(10, Game.HighScores.Count);
            }));
        }

        [Fact]
        public void TrialNeverTouchesStorage()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            // A file that is not a table shows that a trial run neither reads nor rewrites
            // storage: the defaults stay, no device is chosen and the text is unchanged.
            File.WriteAllText(_file, "not a score table");
            string output = GameRun.Play("wait 600", GameWithScore(420000, 3), (Action)(() =>
            {
                Assert.Equal("Red Falcon", Game.HighScores[0].PlayerName);
                Assert.Equal(400000, Game.HighScores[2].Score);
                Assert.Null(Game.StorageDevice);
            }));
            Assert.Equal("not a score table", File.ReadAllText(_file));
            Assert.StartsWith("screen GuiMainMenu", GameRun.LastScreen(output));
        }
    }
}
