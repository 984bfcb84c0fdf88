/*
 * Builds a full-screen menu from a background bitmap and its own input map, and shows it as a
 * dialog as soon as the control is constructed. ToggleMenu is the single switch between the two
 * states. It checks whether the menu sits on the GUI canvas, and either shows it by pushing the
 * map and dialog, or hides it by calling InitGame and then popping both. The button handlers exit
 * the game, open the marketplace or sign-in guide, or do nothing. ProcessTick hides the menu once
 * the game is no longer in trial mode.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using GarageGames.Torque.GUI;

namespace SuicideBomber
{
    public class GUIDemo : GUIControl, IGUIScreen, ITickObject
    {

        #region Private Members
        //--------------------------------------------------------------
        private GUIControl _menu;
        
        public void ToggleMenu()
        {
            if (_menu == null)
                return;

            if (_menu.Folder == GUICanvas.Instance)
            {
                Game.Instance.InitGame();
                InputManager.Instance.PopInputMap(InputMap);
                GUICanvas.Instance.PopDialogControl(_menu);
            }
            else
            {
                InputManager.Instance.PushInputMap(InputMap);
                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }
        }

        private void _createDialog()
        {
            GUIStyle style = new GUIStyle();
            style.Focusable = true;

            GUIBitmapStyle bitStyle = new GUIBitmapStyle();
            bitStyle.SizeToBitmap = false;
            
            _menu = new GUIControl();
            _menu.Style = style;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;
            _menu.Visible = true;
            int w = Game.Instance.Window.ClientBounds.Width;

            GUIBitmap back = new GUIBitmap();
            back.Style = bitStyle;
            back.Position = Vector2.Zero;
            back.Size = new Vector2(1280, 720);
            back.Bitmap = "data\\images\\GUI\\DemoMenu";
            // The background defaults to 1280x720 at the origin. A 640-wide window gets 640x360
            // moved down 60 pixels, a 1920-wide window gets 1920x1080, and any other width keeps
            // the default.
            if (w == 640 )
            {
                back.Bitmap = "data\\images\\GUI\\DemoMenu";
                back.Position = new Vector2 (0, 60);
                back.Size = new Vector2(640, 360);
            }

            if (w == 1920 )
            {
                back.Bitmap = "data\\images\\GUI\\DemoMenu";
                back.Size = new Vector2(1920, 1080);
            }

            back.Visible = true;
            back.Folder = this._menu;

            InputMap input = new InputMap();

            // bind a delegate to the toggle game screen command
            int player = (int)Game.Instance.CurrentPlayer;

            
            input.BindCommand(player, InputCommand.ToggleGameScreen, ToggleMenu, null);
            input.BindCommand(player, InputCommand.closeApp, _totallyQuit, null);
            input.BindCommand(player, InputCommand.FireWeapon, _buyThis, null);
            // These commands are bound to the empty _nuttin handler, so they have no effect
            // through this input map.
            input.BindCommand(player, InputCommand.LaunchBomb, _nuttin, null);
            input.BindCommand(player, InputCommand.Jump, _nuttin, null);

            input.BindCommand(player, InputCommand.Up, _nuttin, null);
            input.BindCommand(player, InputCommand.Down, _nuttin, null);



            this.InputMap = input;
            // The menu has not been put on the canvas yet, so this call shows it.
            ToggleMenu();

        }

        #endregion

        #region ITickObject Impl

        public void InterpolateTick(float k)
        {
            
        }

        /// <summary>
        /// Each tick in which the game is not in trial mode, the menu is closed if it is up.
        /// </summary>
        public void ProcessTick(Move move, float elapsed)
        {
            if (!Guide.IsTrialMode)
            {
                if (_menu.Folder == GUICanvas.Instance)
                    ToggleMenu();
            }
            
        }

        #endregion


        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {

            

            base.OnRender(offset, updateRect);

        }


        private void _menuOff(float val)
        {
            // Acts only on a positive value, so zero or a negative input leaves the menu as it is.
            if (val > 0)
                ToggleMenu();
        }

        private void _buyThis()
        {
            // The marketplace is shown only for a player signed in to Live. Otherwise the sign-in
            // guide opens with one pane and online profiles only. In both cases, the ToggleMenu
            // call below then hides the menu if it is showing and calls InitGame.
            if ((Gamer.SignedInGamers[Game.Instance.CurrentPlayer] != null) &&
                (Gamer.SignedInGamers[Game.Instance.CurrentPlayer].IsSignedInToLive))
            {
                Guide.ShowMarketplace(Game.Instance.CurrentPlayer);

            }
            else
            {
                Guide.ShowSignIn(1, true);
            }

            ToggleMenu();
        }

        private void _totallyQuit()
        {
            Game.Instance.Exit();
        }
        private void _nuttin()
        {
      
        }

        #region Constructor
        //--------------------------------------------------------------
        /// <summary>
        /// Default constructor
        /// </summary>
        public GUIDemo()
        {
            // create the dialog
            _createDialog();

     
        }

        public bool isOn;
        #endregion

    }

   
}
