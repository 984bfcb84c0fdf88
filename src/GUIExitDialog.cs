/*
 * Pause dialog that freezes game time and takes over the gamepad while its background image is on
 * the canvas. ToggleMenu switches between the two states by checking whether the dialog control
 * currently sits in the canvas. Showing the dialog sets the time scale to 0, pushes the dialog's
 * input map and pushes the control; hiding it reverses all three steps. The constructor builds the
 * dialog and shows it at once; A then resumes play and B leaves for the main menu.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SuicideBomber
{
    public class GUIExitDialog : GUIControl, IGUIScreen
    {
        //gui objects in this class
        GUIControl _menu;
        public bool isOn = false;


        public GUIExitDialog()
        {
            _createDialog();
        }


        public void ToggleMenu()
        {
            if (_menu == null)
                return;
            // Whether the control is parented to the canvas is the only state used to tell if the
            // dialog is open.
            if (_menu.Folder == GUICanvas.Instance)
            {
                Game.Instance.Engine.GameTimeScale = 1;
                InputManager.Instance.PopInputMap(this.InputMap);
                GUICanvas.Instance.PopDialogControl(_menu);
            }
            else
            {
                Game.Instance.Engine.GameTimeScale = 0;
                InputManager.Instance.PushInputMap(this.InputMap);
                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }
        }
        private void _createDialog()
        {
            // Dialog background
            GUIStyle plainStyle = new GUIStyle();
            plainStyle.Focusable = true;
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            _menu = new GUIControl();
            _menu.Style = plainStyle;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;
            _menu.Visible = true;
            // The window width picks the background: 640 and 1920 each have their own image, and
            // any other width uses the default.
            int backbufferWidth = Game.Instance.Window.ClientBounds.Width;

            GUIBitmap b = new GUIBitmap();
            b.Style = bitmapStyle;
            b.Position = Vector2.Zero;
            b.Bitmap = "data\\images\\GUI\\quitScreen";
            if(backbufferWidth == 640)
                b.Bitmap = "data\\images\\GUI\\small-quitScreen";
            if (backbufferWidth == 1920)
                b.Bitmap = "data\\images\\GUI\\quitScreen_1080";
            b.Visible = true;
            b.Folder = _menu;


            // Create a simple input map for the menu.
            InputMap _inputmap = new InputMap();
            int p = (int)Game.Instance.CurrentPlayer;
            // A closes the dialog, and B closes it and then returns to the main menu; X, Y, Start
            // and Back are bound to a method that does nothing.
            _inputmap.BindCommand(p, InputEvent.GP_A, ToggleMenu, null);
            _inputmap.BindCommand(p, InputEvent.GP_B, doQuit, null);
            _inputmap.BindCommand(p, InputEvent.GP_X, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_Y, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_START, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_BACK, _nuttin, null);
            this.InputMap = _inputmap;
            ToggleMenu();
        }
        private void _menuOff(float val)
        {
            if (val > 0.0f)
            {
                ToggleMenu();
            }
        }
        private void doQuit()
        {
            // Hiding first restores the time scale and pops the input map, and only then is the
            // main menu shown.
            ToggleMenu();
            Game.Instance.ShowMainMenu();   
        }
        private void _nuttin()
        {

        }
    }
}
