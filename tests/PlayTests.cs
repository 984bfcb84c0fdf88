/*
 * Checks a game in play: starting the first wave, aiming, the end of a wave and its scoring, game
 * over, difficulty per level, and pause and quit. BuildLevel registers the named objects the game
 * looks up, and ToPlay runs it between the join and the Play selection. Assertions read
 * Game.Instance and the launcher components, and a GameTimeScale of 0 marks a paused game.
 */
using System;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;

namespace SuicideBomber.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// The scene objects the game looks up by name, built in code in place of the level scene.
        /// </summary>
        private static void BuildLevel()
        {
            // The fort starts at 600 of 1000 so the first test can see play restore it to full.
            // Each launcher template carries the AILauncherComponent whose LaunchRate a level
            // sets.
            GameRun.Scene("fort", 0, 20, new DestructibleComponent { Health = 600, MaxHealth = 1000 });
            GameRun.Scene("aiming", 0, 0, new MovementComponent { Speed = 30 });
            foreach (string name in new[] { "JeepLauncherTemplate", "tankLauncherTemplate", "heliLauncherTemplate", "truckLauncherTemplate" })
            {
                GameRun.Template(new T2DSceneObject(), name, new AILauncherComponent());
            }
        }

        /// <summary>
        /// From the start to the first wave: join, build the level objects, select Play.
        /// </summary>
        private static readonly object[] ToPlay = { "wait 600", "a", (Action)BuildLevel, "a" };

        private static T2DSceneObject Find(string name)
        {
            return TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(name);
        }

        private static int Rate(string launcher)
        {
            return Find(launcher).Components.FindComponent<AILauncherComponent>().LaunchRate;
        }

        private static Vector2 Point(string colour)
        {
            // Reads the aiming object's Vector2 value interface named by the colour, which holds
            // the point a button last dropped.
            return Find("aiming").Components.GetInterface<ValueInterface<Vector2>>("Vector2", colour).Value;
        }

        [Fact]
        public void PlayStartsTheFirstWave()
        {
            string output = GameRun.Play(ToPlay, (Action)(() =>
            {
                // Level 1 means twelve enemies, jeeps at 17, tanks at 4, no helicopters and a full
                // base.
                Assert.Equal(1, Game.Instance.CurrentLevel);
                Assert.Equal(12, Game.Instance.LevelCount);
                Assert.Equal(0, Game.Instance.Score);
                Assert.Equal(1000, Game.Instance.BaseHealth);
                Assert.Equal(1000, Find("fort").Components.FindComponent<DestructibleComponent>().Health);
                Assert.Equal(17, Rate("JeepLauncherTemplate"));
                Assert.Equal(4, Rate("tankLauncherTemplate"));
                Assert.Equal(0, Rate("heliLauncherTemplate"));
                Assert.Equal(1, Game.Instance.Engine.GameTimeScale);
            }));
            // The game prints that the level scene is not part of this project and plays on with
            // the objects BuildLevel registered.
            Assert.Contains("scene data\\levels\\levelData.txscene is not part of this project", output);
            string screen = GameRun.LastScreen(output);
            Assert.StartsWith("screen GuiPlay\n", screen);
            Assert.Contains("text Score: 0\n", screen);
            Assert.Contains("bitmap data\\images\\GUI\\greenBar at 62,92 size 240x12", screen);
            Assert.Contains("bitmap data\\images\\GUI\\yellowBar at 62,124 size 0x12", screen);
            Assert.DoesNotContain("dialog", screen);
        }

        [Fact]
        public void StickDrivesTheAimMarkerAndButtonsDropThePoints()
        {
            // The stick at (0.5, 1) with aiming Speed 30 gives a velocity of (15, -30): x scales
            // directly and y is flipped.
            GameRun.Play(ToPlay, "stick 0.5 1", "wait 2", (Action)(() =>
            {
                Assert.Equal(new Vector2(15, -30), Find("aiming").Physics.Velocity);
                // Moving the marker to a known position lets the next button's point be checked. A
                // drops green, while B and X drop red and blue.
                Find("aiming").Position = new Vector2(1, 2);
            }), "a", "stick 0 0", (Action)(() =>
            {
                Assert.Equal(new Vector2(1, 2), Point("green"));
                Find("aiming").Position = new Vector2(3, 4);
            }), "b", "x", (Action)(() =>
            {
                Assert.Equal(new Vector2(3, 4), Point("red"));
                Assert.Equal(new Vector2(3, 4), Point("blue"));
                Assert.Equal(new Vector2(1, 2), Point("green"));
                // With LevelCountDown running, A no longer drops a point, so green stays at (1,
                // 2).
                Game.Instance.LevelCountDown = 5;
            }), "a", (Action)(() => Assert.Equal(new Vector2(1, 2), Point("green"))));
        }

        [Fact]
        public void AClearedWaveShowsItsScoresAndANextsTheHarderWave()
        {
            string output = GameRun.Play(ToPlay, (Action)(() =>
            {
                // Twelve launched and twelve dead match LevelCount 12, so the wave is cleared. The
                // game runs through 60 frames and pauses on the 61st, adding the 10000 level
                // bonus: 500 + 10000 = 10500.
                Game.Instance.DeathCount = 12;
                Game.Instance.LaunchCount = 12;
                Game.Instance.LevelScore = 500;
                Game.Instance.Score = 500;
            }), "wait 60", (Action)(() => Assert.Equal(1, Game.Instance.Engine.GameTimeScale)), "wait 1", (Action)(() =>
            {
                Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
                Assert.Equal(10500, Game.Instance.Score);
            }), "wait 100", (Action)(() => Assert.Equal(10500, Game.Instance.Score)), "a", (Action)(() =>
            {
                // A hundred more frames left the score at 10500, so the bonus is added only once.
                // A then starts level 2 with 16 enemies and the death count reset.
                Assert.Equal(2, Game.Instance.CurrentLevel);
                Assert.Equal(16, Game.Instance.LevelCount);
                Assert.Equal(0, Game.Instance.DeathCount);
                Assert.Equal(1, Game.Instance.Engine.GameTimeScale);
            }));
            string dialog = output.Substring(output.IndexOf("dialog\n", StringComparison.Ordinal));
            Assert.Contains("text Attack Wave 1 Complete\n  text Level Score: 500\n  text Level Bonus: 10000\n  text Total Score: 10500\n", dialog);
            Assert.DoesNotContain("dialog", GameRun.LastScreen(output));
        }

        [Fact]
        public void AWaveEndsOnlyWhenAllItsLaunchedEnemiesAreDead()
        {
            GameRun.Play(ToPlay, (Action)(() =>
            {
                // Thirteen launched but only twelve dead, so after 100 frames no countdown has
                // started and the game still runs.
                Game.Instance.DeathCount = 12;
                Game.Instance.LaunchCount = 13;
            }), "wait 100", (Action)(() =>
            {
                Assert.Equal(0, Game.Instance.LevelCountDown);
                Assert.Equal(1, Game.Instance.Engine.GameTimeScale);
            }));
        }

        [Fact]
        public void GameOverAndTheFourthTrialWaveGoBackToTheMainMenu()
        {
            // After GameOver, 61 frames bring the defeat message and A returns to the main menu.
            string lost = GameRun.Play(ToPlay, (Action)(() => Game.Instance.GameOver = true), "wait 61", "a");
            Assert.Contains("text Game Over; You have been defeated\n", lost);
            Assert.StartsWith("screen GuiMainMenu\n", GameRun.LastScreen(lost));

            string trial = GameRun.Play(ToPlay, (Action)(() =>
            {
                // Clearing level 4 in trial mode goes back to the main menu with the offer
                // showing.
                Game.Instance.CurrentLevel = 4;
                Game.Instance.DeathCount = Game.Instance.LaunchCount = Game.Instance.LevelCount;
            }), "wait 61", "a");
            string screen = GameRun.LastScreen(trial);
            Assert.StartsWith("screen GuiMainMenu\n", screen);
            Assert.Contains("DemoMenu", screen);
        }

        [Fact]
        public void NextLevelRaisesTheDifficultyUpToItsCaps()
        {
            GameRun.Play(ToPlay, (Action)(() =>
            {
                int[] levelCounts = new int[18];
                int[] jeeps = new int[18];
                int[] tanks = new int[18];
                int[] helis = new int[18];
                int[] trucks = new int[18];
                // InitGame resets the game, then each NextLevel call steps up one level. The
                // arrays are indexed by level, leaving index 0 unused. LevelCount grows 12, 16,
                // 22, 30, 40 and stops at 50. turretWin is 0 through level 4 and between 10 and 33
                // after that.
                Game.Instance.InitGame();
                for (int level = 1; level <= 17; level++)
                {
                    Game.Instance.NextLevel();
                    levelCounts[level] = Game.Instance.LevelCount;
                    jeeps[level] = Rate("JeepLauncherTemplate");
                    tanks[level] = Rate("tankLauncherTemplate");
                    helis[level] = Rate("heliLauncherTemplate");
                    trucks[level] = Rate("truckLauncherTemplate");
                    Assert.InRange(Game.Instance.turretWin, level > 4 ? 10 : 0, level > 4 ? 33 : 0);
                }
                Assert.Equal(new[] { 12, 16, 22, 30, 40, 50, 50 }, levelCounts.Skip(1).Take(7));
                // Each launch rate rises and then holds. Jeeps hold 35 from level 10 and tanks
                // reach 25 at level 12. Helicopters start at level 5 and hold 20 from level 14.
                // Trucks start at level 10 and reach 15 at level 17.
                Assert.Equal(new[] { 17, 33, 35, 35 }, new[] { jeeps[1], jeeps[9], jeeps[10], jeeps[16] });
                Assert.Equal(new[] { 4, 24, 25 }, new[] { tanks[1], tanks[11], tanks[12] });
                Assert.Equal(new[] { 0, 2, 20, 20 }, new[] { helis[4], helis[5], helis[14], helis[16] });
                Assert.Equal(new[] { 0, 2, 14, 15 }, new[] { trucks[9], trucks[10], trucks[16], trucks[17] });
            }));
        }

        [Fact]
        public void StartPausesAResumesAndBQuitsToTheMainMenu()
        {
            T2DSceneObject enemy = null;
            Vector2 where = Vector2.Zero;
            // Start pauses: the time scale drops to 0, and the aim marker pushed by the stick
            // holds its position for 10 frames. A resumes. Start then B quits through the quit
            // dialog, which removes the enemy registered meanwhile, keeps the fort and leaves time
            // paused on the main menu.
            string output = GameRun.Play(ToPlay, "stick 1 0", "start", (Action)(() =>
            {
                Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
                where = Find("aiming").Position;
            }), "wait 10", (Action)(() => Assert.Equal(where, Find("aiming").Position)), "a", (Action)(() =>
            {
                Assert.Equal(1, Game.Instance.Engine.GameTimeScale);
                enemy = GameRun.Scene("enemy", 0, -40);
            }), "start", "b", (Action)(() =>
            {
                Assert.False(enemy.IsRegistered);
                Assert.NotNull(Find("fort"));
                Assert.Equal(0, Game.Instance.Engine.GameTimeScale);
            }));
            Assert.Contains("dialog\n  bitmap data\\images\\GUI\\quitScreen", output);
            Assert.StartsWith("screen GuiMainMenu\n", GameRun.LastScreen(output));
        }
    }
}
