/*
 * Builds a credits dialog that holds one bitmap inside a container control, and shows or hides it
 * on the GUI canvas together with its own input map. The constructor builds the dialog and calls
 * ToggleMenu once, which leaves it pushed onto the canvas, so a caller that wants it hidden at
 * start must toggle it again. While it is shown, Fire plays a click and toggles the dialog off.
 * The movement inputs and AimLeft are bound to an empty handler.
 */
namespace SuicideBomber
{
	using GarageGames.Torque.GUI;
    using GarageGames.Torque.Sim;
    using Microsoft.Xna.Framework;

    public class GUICredits : GUIControl, IGUIScreen
    {
        private GUIControl _menu;
        public bool isOn;

        public GUICredits()
		{
            _createDialog();
		}

        public void ToggleMenu()
        {
            if (_menu == null)
                return;

            // The dialog counts as shown when its parent is the canvas. The input map and the
            // dialog are pushed or popped as a pair, so the credits bindings are active exactly
            // while the credits are displayed.
            if (_menu.Folder == GUICanvas.Instance)
            {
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

            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            _menu = new GUIControl();
            _menu.Style = style;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;
            _menu.Visible = true;

            int width = Game.Instance.Window.ClientBounds.Width;

            GUIBitmap cancel = new GUIBitmap();
            cancel.Style = bitmapStyle;
            cancel.Position = Vector2.Zero;
            cancel.Bitmap = "data\\images\\GUI\\CreditsMenu";

            // Only window widths of 640 and 1920 get explicit sizes. At 640 the image is 640x360
            // and sits 60 down. At 1920 it is 1920x1080 at the origin. Other widths keep position
            // zero and no explicit size.
            if (width == 640)
            {
                cancel.Position = new Vector2(0, 60);
                cancel.Size = new Vector2(640, 360);
            }

            if (width == 1920)
            {
                cancel.Size = new Vector2(1920, 1080);
            }

            cancel.Visible = true;
            cancel.Folder = _menu;

            InputMap menu = new InputMap();
            // Bindings are made for the current player index, which is read once when the dialog
            // is built.
            int player = (int)SuicideBomber.Game.Instance.CurrentPlayer;

            menu.BindCommand(player, TorqueInputCodes.Fire, _menuOff, null);
            menu.BindCommand(player, TorqueInputCodes.MoveUp, _nuttin, null);
            menu.BindCommand(player, TorqueInputCodes.MoveDown, _nuttin, null);
            menu.BindCommand(player, TorqueInputCodes.MoveLeft, _nuttin, null);
            menu.BindCommand(player, TorqueInputCodes.MoveRight, _nuttin, null);
            menu.BindCommand(player, TorqueInputCodes.AimLeft, _nuttin, null);

            this.InputMap = menu;

            ToggleMenu();
        }

        private void _menuOff()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            ToggleMenu();
        }
        private void _nuttin() { }
    }
}
