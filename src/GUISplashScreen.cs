/*
 * Two splash screens, each of which fades a 1280x720 image in over 1 second, holds it for 3
 * seconds and fades it out over 1 second, about 5 seconds in all. When its fade finishes, each
 * splash calls back into Game: the first calls ggSplash and the second calls start2play.
 */
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace SuicideBomber
{
        internal class GUISplashScreen : GUISplash, IGUIScreen
        {
            public GUISplashScreen()
            {
                // Create a style for the splash screen.
                GUISplashStyle style = new GUISplashStyle();
                style.FadeInSec = 1.0f;
                style.FadeOutSec = 1.0f;
                style.FadeWaitSec = 3.0f;

                // Set some things to configure this splash screen.
                style.Bitmap = "data\\images\\GUI\\smokin-skull";
                // The bitmap is scaled to the 1280x720 control without distorting its proportions.
                style.PreserveAspectRatio = true;

                this.Name = "GUISplashScreen";
                this.Style = style;
                this.Size = new Vector2(1280, 720);

                // register splash callback
                OnFadeFinished = new OnSplashFinished(OnSplashFinished);
            }

            public void OnSplashFinished()
            {
                Game.Instance.ggSplash();
            }
        }
        internal class GGSplashScreen : GUISplash, IGUIScreen
        {
            public GGSplashScreen()
            {
                // Create a style for the splash screen.
                GUISplashStyle style = new GUISplashStyle();
                style.FadeInSec = 1.0f;
                style.FadeOutSec = 1.0f;
                style.FadeWaitSec = 3.0f;

                // Set some things to configure this splash screen.
                style.Bitmap = "data\\images\\GUI\\splash_tx_hd_720p";
                style.PreserveAspectRatio = true;

                this.Name = "GGSplashScreen";
                this.Style = style;
                this.Size = new Vector2(1280, 720);

                // register splash callback
                OnFadeFinished = new OnSplashFinished(OnSplashFinished);
            }

            public void OnSplashFinished()
            {
                // The second splash ends the sequence by handing control to
                // Game.Instance.start2play.
                Game.Instance.start2play();
            }
        }    
}
