#region File Description
//-----------------------------------------------------------------------------
// StartPlay is a simple screen that is played instead of the Main Menu
// while the player is waiting for a player to join
//-----------------------------------------------------------------------------
#endregion
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using Microsoft.Xna.Framework.Audio;
using GarageGames.Torque.Sim;

using System;

#endregion

namespace SuicideBomber
{
    class StartPlay : GUIBitmap, IGUIScreen
    {
        /// <summary>
        /// This GUI screen is our start screen. It waits until
        /// a player presses Start or A and then starts.
        /// </summary>
        string[] defaultNames = new String[10] {"Xobubie", "The Big Daddio", "Raeven Cool", "Cheryl",
            "General D. Fault", "Pvt. Parts",
            "Baby Henry", "Maggie", "Mister P. Nutt", "Saffron"};

        public StartPlay()
        {
            GUIBitmapStyle newStyle = new GUIBitmapStyle();
            newStyle.SizeToBitmap = false;
            newStyle.PreserveAspectRatio = true;

            Name = "GuiStart";
            Style = newStyle;
            Bitmap = "data\\images\\GUI\\Start2Play";
            Size = new Vector2(1280, 720);

            //// okay, control has been created, so we can now define the events
            this.OnGUIWake = OnMainScreenWake;

        }
        /// <summary>
        /// Called when the screen wakes.
        /// </summary>
        /// <param name="mainGUI"></param>
        public void OnMainScreenWake(GUIControl mainGUI)
        {

        }
        /// <summary>
        /// we go through the 4 players, looking for a player who has pressed the button
        /// if we find one, we set that to the current player and go to the main menu.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="updateRect"></param>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {
            // Polls all four controller slots every frame, so whichever pad presses Start or A
            // first becomes the current player.
            for (PlayerIndex pi = PlayerIndex.One; pi <= PlayerIndex.Four; pi++)
            {
                GamePadState gps = GamePad.GetState(pi);
                if (gps.Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(pi).Buttons.A == ButtonState.Pressed)
                {
                    // This index is later used to bind menu input, so only the pad that pressed
                    // here drives the options dialog.
                    Game.Instance.CurrentPlayer = pi;

                    // A pad with no signed-in profile gets a random default name instead of a
                    // gamertag.
                    Gamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[pi];
                    if (gamer != null)
                        Game.Instance.CurrentPlayerName = gamer.Gamertag;
                    else
                        Game.Instance.CurrentPlayerName = defaultNames[Game.Instance.ggRandom.Next(0, defaultNames.Length)];

                    // The loop stops at the first match, so if several pads press in the same frame
                    // the first one found becomes the current player.
                    Game.Instance.ShowMainMenu();
                    break;
                }
            }
            base.OnRender(offset, updateRect);
        }
    }
}
