/*
 * Checks the startup sequence by playing the game to its menu and reading the logged output:
 * volume and music setup first, then both splash screens, the start screen and finally the main
 * menu.
 */
using Xunit;

namespace SuicideBomber.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsSplashesThenStartScreenThenMainMenu()
        {
            string output = GameRun.Play(GameRun.ToMenu);

            // Carriage returns are stripped so the expected newlines match on any platform.
            Assert.StartsWith("volume Music 0.5\nvolume SFX 0.7\nsound EpicMusic\nscreen GUISplashScreen\n", output.Replace("\r", ""));
            Assert.Contains("smokin-skull", output);
            Assert.Contains("screen GGSplashScreen", output);
            Assert.Contains("screen GuiStart", output);
            string menu = GameRun.LastScreen(output);
            Assert.StartsWith("screen GuiMainMenu", menu);
            Assert.Contains("btn_play_hi", menu);
            Assert.DoesNotContain("btn_exit_hi", menu);
        }
    }
}
