/*
 * Checks the main menu and its dialogs by typing pad commands and reading the printed screens. The
 * output holds lines such as "screen", "dialog", "bitmap ... at x,y size wxh", "volume" and
 * "sound". A highlighted button is printed with its "_hi" bitmap. Plain commands act on pad 1,
 * while "4 start" and "4 down" act on pad 4.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace SuicideBomber.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Splitting on the part yields one more piece than there are matches: "a-b-a" split on "a"
        /// gives three pieces, so two matches.
        /// </summary>
        private static int Count(string text, string part)
        {
            return text.Split(part).Length - 1;
        }

        /// <summary>
        /// Joins every highlighted button name, so a screen with two highlights fails a check for a
        /// single name.
        /// </summary>
        private static string Highlighted(string output)
        {
            string screen = GameRun.LastScreen(output);
            string[] buttons = { "play", "score", "options", "credit", "exit" };
            return string.Join(",", buttons.Where(b => screen.Contains("btn_" + b + "_hi")));
        }

        [Fact]
        public void StartOnAnyPadJoinsThatPadWithADefaultName()
        {
            string[] names = { "Xobubie", "The Big Daddio", "Raeven Cool", "Cheryl", "General D. Fault",
                "Pvt. Parts", "Baby Henry", "Maggie", "Mister P. Nutt", "Saffron" };
            // Pad 4 joins by pressing Start. It becomes the current player with one of the default
            // names, and the table holds its ten defaults.
            string output = GameRun.Play("wait 600", "4 start", "down", (Action)(() =>
            {
                Assert.Equal(PlayerIndex.Four, Game.Instance.CurrentPlayer);
                Assert.Contains(Game.Instance.CurrentPlayerName, names);
                Assert.Equal(10, Game.HighScores.Count);
                Assert.Equal("Red Falcon", Game.HighScores[0].PlayerName);
                Assert.Equal(35000, Game.HighScores[9].Score);
            }));

            // The menu answers the pad that joined, not pad 1.
            Assert.Equal("play", Highlighted(output));
            Assert.Equal("score", Highlighted(GameRun.Play("wait 600", "4 start", "down", "4 down")));
        }

        [Fact]
        public void MainMenuHighlightMovesAndWrapsWithAClickEachMove()
        {
            // Up from play wraps round to exit, with one menuClick for the one move.
            string output = GameRun.Play(GameRun.ToMenu, "up");
            Assert.Equal("exit", Highlighted(output));
            Assert.Equal(1, Count(output, "sound menuClick"));

            Assert.Equal("play", Highlighted(GameRun.Play(GameRun.ToMenu, "up", "down")));
            // Y moves the highlight down and X moves it up.
            Assert.Equal("score", Highlighted(GameRun.Play(GameRun.ToMenu, "y")));
            Assert.Equal("exit", Highlighted(GameRun.Play(GameRun.ToMenu, "x")));
            // Five downs go round the five buttons back to play, then two ups pass exit and stop
            // on credit.
            Assert.Equal("credit", Highlighted(GameRun.Play(GameRun.ToMenu, "down", "down", "down", "down", "down", "up", "up")));
        }

        [Fact]
        public void HighScoresShowTheTableAndBCloses()
        {
            string output = GameRun.Play(GameRun.ToMenu, "down", "a", "a");
            string table = GameRun.LastScreen(output);
            Assert.Contains("text High Scores", table);
            Assert.Contains("text Red Falcon\n  text 500000\n  text Level: 10\n", table);
            Assert.Contains("text Lucky Crow\n  text 35000\n  text Level: 2\n", table);
            // A is swallowed by the table, so nothing is selected underneath.
            Assert.DoesNotContain("scene", output);

            // B closes the table and leaves the menu with score still highlighted.
            string closed = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "down", "a", "b"));
            Assert.DoesNotContain("dialog", closed);
            Assert.Contains("btn_score_hi", closed);
        }

        [Fact]
        public void OptionsChangeTheSelectedVolumeByASmallStep()
        {
            // Right raises SFX, down selects Music, left lowers it and the stick pushed right
            // raises it again, each by 0.05: SFX goes from 0.7 to 0.75, and Music from 0.5 to 0.45
            // and back. Bars are 634 wide at volume 1, so 0.75 draws 475.5 and 0.5 draws 317. The
            // marker at y 326 sits by the Music bar at 334.
            string output = GameRun.Play(GameRun.ToMenu, "down", "down", "a", "right", "down", "left", "stick 1 0");
            string screen = GameRun.LastScreen(output);
            Assert.Contains("volume SFX 0.75\n", output);
            Assert.Contains("volume Music 0.45\nscreen", output);
            Assert.Contains("volume Music 0.5\nscreen", output);
            Assert.Contains("redBar at 258,238 size 475.5x34", screen);
            Assert.Contains("redBar at 258,334 size 317x34", screen);
            Assert.Contains("yellobar at 250,326", screen);

            // A closes; each open starts on the SFX row.
            Assert.DoesNotContain("dialog", GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "down", "down", "a", "a")));
            // Closing with Music selected and then reopening puts the marker back on the SFX row
            // at y 230.
            string reopened = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "down", "down", "a", "down", "a", "a"));
            Assert.Contains("yellobar at 250,230", reopened);
            Assert.DoesNotContain("yellobar at 250,326", reopened);
        }

        [Fact]
        public void OptionsRowsWrapAndVolumesStayBetweenZeroAndOne()
        {
            string up = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "down", "down", "a", "up"));
            Assert.Contains("yellobar at 250,326", up);
            string down = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "down", "down", "a", "down", "down"));
            Assert.Contains("yellobar at 250,230", down);

            string[] rights = Enumerable.Repeat("right", 8).ToArray();
            // Eight rights from 0.7 reach 1 on the sixth press and stay there, so "volume SFX 1"
            // prints three times and the bar is the full 634.
            string full = GameRun.Play(GameRun.ToMenu, "down", "down", "a", rights);
            Assert.Equal(3, Count(full, "volume SFX 1\n"));
            Assert.Contains("redBar at 258,238 size 634x34", GameRun.LastScreen(full));

            string[] lefts = Enumerable.Repeat("left", 12).ToArray();
            // Twelve lefts from Music 0.5 reach 0 on the tenth press, so "volume Music 0" prints
            // three times and the bar shrinks to 0.
            string silent = GameRun.Play(GameRun.ToMenu, "down", "down", "a", "down", lefts);
            Assert.Equal(3, Count(silent, "volume Music 0\n"));
            Assert.Contains("redBar at 258,334 size 0x34", GameRun.LastScreen(silent));
        }

        [Fact]
        public void CreditsOpenAndAClosesThem()
        {
            string open = GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "up", "up", "a"));
            Assert.Contains("dialog\n  bitmap data\\images\\GUI\\CreditsMenu", open);
            Assert.DoesNotContain("dialog", GameRun.LastScreen(GameRun.Play(GameRun.ToMenu, "up", "up", "a", "a")));
        }

        [Fact]
        public void ExitOffersTheFullGameInTrialAndEndsTheFullVersion()
        {
            string trial = GameRun.Play(GameRun.ToMenu, "up", "a");
            Assert.Contains("dialog\n  bitmap data\\images\\GUI\\DemoMenu", GameRun.LastScreen(trial));

            // In the full version Exit ends the program. The trailing "down" is never read, so the
            // last screen still shows exit highlighted and no DemoMenu.
            string full = GameRun.Play("wait 600", (Action)(() => Guide.IsTrialMode = false), "a", "up", "a", "down");
            Assert.DoesNotContain("DemoMenu", full);
            Assert.Contains("btn_exit_hi", GameRun.LastScreen(full));
        }

        [Fact]
        public void TrialOfferBuysSignsInGoesBackOrQuits()
        {
            // A on the offer opens the guide's sign-in when nobody is signed in to Live, or the
            // marketplace for pad one when a Live gamer is signed in.
            string buy = GameRun.Play(GameRun.ToMenu, "up", "a", "a");
            Assert.Contains("guide: sign-in", buy);
            Assert.DoesNotContain("dialog", GameRun.LastScreen(buy));

            Gamer live = new Gamer { Gamertag = "Tester", IsSignedInToLive = true };
            string market = GameRun.Play(GameRun.ToMenu, (Action)(() => Gamer.SignedInGamers[PlayerIndex.One] = live), "up", "a", "a");
            Assert.Contains("guide: marketplace for player One", market);
            Assert.DoesNotContain("dialog", GameRun.LastScreen(market));

            // B leaves the offer and resets the game, with Score back to 0 and LevelCount at 10.
            string back = GameRun.Play(GameRun.ToMenu, "up", "a", (Action)(() => Game.Instance.Score = 700), "b", (Action)(() =>
            {
                Assert.Equal(0, Game.Instance.Score);
                Assert.Equal(10, Game.Instance.LevelCount);
            }));
            Assert.DoesNotContain("dialog", GameRun.LastScreen(back));

            string bought = GameRun.Play(GameRun.ToMenu, (Action)(() =>
            {
                // After trial mode ends, a GUIDemo ticked twice leaves no dialog on screen, and
                // the menu again takes "down" to score.
                GUIDemo offer = new GUIDemo();
                Guide.IsTrialMode = false;
                offer.ProcessTick(null, 0);
                offer.ProcessTick(null, 0);
            }), "down");
            Assert.DoesNotContain("dialog", GameRun.LastScreen(bought));
            Assert.Contains("btn_score_hi", GameRun.LastScreen(bought));

            // Back on the offer ends the program. "down" is never read, so the last screen is the
            // menu with exit highlighted under the offer.
            string quit = GameRun.Play(GameRun.ToMenu, "up", "a", "back", "down");
            Assert.Contains("btn_exit_hi", GameRun.LastScreen(quit));
            Assert.Contains("DemoMenu", GameRun.LastScreen(quit));
        }
    }
}
