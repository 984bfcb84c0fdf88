/*
 * End-of-wave results dialog that pauses game time and shows three figures: the level score, a
 * bonus computed from remaining base health and the level number, and their total. It also adds
 * the bonus to the running score. ToggleMenu shows the dialog when its control is not on the
 * canvas; when the control is there, it removes the dialog and either returns to the main menu or
 * moves to the next level. Fonts and text positions depend on the window width, which is read once
 * when the dialog is built. The constructor shows the dialog immediately, so creating one both
 * displays the results and adds the bonus.
 */
using GarageGames.Torque.GUI;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;

namespace SuicideBomber
{
    public class GUIWaveDialog : GUIControl, IGUIScreen
    {
        //gui objects in this class
        GUIControl _menu;

        GUITextStyle ts1 = new GUITextStyle();
        GUIText text0 = new GUIText();
        public GUIText text1 = new GUIText();
        GUIText text2 = new GUIText();
        GUIText text3 = new GUIText();


        public GUIWaveDialog()
        {
            _createDialog();
        }


        public void ToggleMenu()
        {
            if (_menu == null)
                return;
            if (_menu.Folder == GUICanvas.Instance)
            {
                // && binds tighter than ||, so this reads GameOver || (trial mode && CurrentLevel
                // == 4). A lost game, or finishing level 4 in trial mode, goes to the main menu;
                // every other case calls NextLevel.
                if (Game.Instance.GameOver == true || Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true && Game.Instance.CurrentLevel == 4)
                {
                    InputManager.Instance.PopInputMap(this.InputMap);
                    GUICanvas.Instance.PopDialogControl(_menu);
                    Game.Instance.ShowMainMenu();
                }
                else
                {
                    InputManager.Instance.PopInputMap(this.InputMap);
                    GUICanvas.Instance.PopDialogControl(_menu);
                    Game.Instance.NextLevel();
                }
            }
            else
            {
                int ls = Game.Instance.LevelScore;
                // The bonus is BaseHealth x CurrentLevel x 10; for example, BaseHealth 5 on level
                // 3 gives 150, and with a level score of 400 the displayed total is 550.
                int lb = Game.Instance.BaseHealth * Game.Instance.CurrentLevel * 10;
                int ts = ls + lb;
                InputManager.Instance.PushInputMap(this.InputMap);
                Game.Instance.Engine.GameTimeScale = 0;
                text0.Text = "Attack Wave " + Game.Instance.CurrentLevel + " Complete";
                if (Game.Instance.GameOver == true)
                    text0.Text = "Game Over; You have been defeated";
                text1.Text = "Level Score: " + ls;
                text2.Text = "Level Bonus: " + lb;
                text3.Text = "Total Score: " + ts;

                // Only the bonus is added here, so Score is expected to already include the
                // level score. Each call adds the bonus again, so showing the dialog twice for one
                // wave counts it twice.
                Game.Instance.Score = Game.Instance.Score + lb;

                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }
        }
        
        /// <summary>
        /// Repeats the show branch of ToggleMenu without checking whether the dialog is already on
        /// the canvas, so every call pushes the input map and the control and adds the bonus again.
        /// </summary>
        public void MenuOn()
        {
            {
                int ls = Game.Instance.LevelScore;
                int lb = (Game.Instance.BaseHealth * Game.Instance.CurrentLevel * 10);
                int ts = ls + lb;

                InputManager.Instance.PushInputMap(this.InputMap);
                Game.Instance.Engine.GameTimeScale = 0;
                text0.Text = "Attack Wave " + Game.Instance.CurrentLevel + " Complete";
                if (Game.Instance.GameOver == true)
                    text0.Text = "Game Over; You have been defeated"; 
                text1.Text = "Level Score: " + ls;
                text2.Text = "Level Bonus: " + lb;
                text3.Text = "Total Score: " + ts;
                Game.Instance.Score = Game.Instance.Score + lb;

                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }
        }
        private void _createDialog()
        {

            // Read once here, so the background and text layout stay fixed for the life of the
            // dialog.
            int backbufferWidth = Game.Instance.Window.ClientBounds.Width;

            // Dialog background
            GUIStyle plainStyle = new GUIStyle();
            plainStyle.Focusable = true;
            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
            _menu = new GUIControl();
            _menu.Style = plainStyle;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;
            _menu.Visible = true;
            GUIBitmap b = new GUIBitmap();
            b.Style = bitmapStyle;
            b.Position = Vector2.Zero;
            b.Bitmap = "data\\images\\GUI\\DialogBack";
            if (backbufferWidth == 640)
                b.Bitmap = "data\\images\\GUI\\smallDialog";
            if (backbufferWidth == 1920)
                b.Bitmap = "data\\images\\GUI\\DialogBack_1080";
            b.Visible = true;
            b.Folder = _menu;

            // Each supported width sets its own font and a column of rows: x 135 with rows 25
            // pixels apart, x 235 with rows 40 apart, or x 350 with rows 64 apart. A width other
            // than 640, 1280 or 1920 leaves the four texts unstyled and not attached to the
            // dialog.
            if (backbufferWidth == 640)
            {
            ts1.FontType = "data\\SpriteFont3";
            ts1.TextColor[CustomColor.ColorBase] = Color.White;
            ts1.IsOpaque = false;
            ts1.SizeToText = true;
            // These placeholder strings are replaced with the score lines whenever the dialog is
            // shown.
            text0.Text = "Level Score: ";
            text0.Position = new Vector2(135, 170);
            text0.Style = ts1;
            text0.Folder = _menu;
            text1.Text = "Level Bonus: ";
            text1.Position = new Vector2(135, 195);
            text1.Style = ts1;
            text1.Folder = _menu;
            text2.Text = "Total Score: ";
            text2.Position = new Vector2(135, 220);
            text2.Style = ts1;
            text2.Folder = _menu;
            text3.Text = "Total Score: ";
            text3.Position = new Vector2(135, 245);
            text3.Style = ts1;
            text3.Folder = _menu;
            }
            if (backbufferWidth == 1280)
            {
                ts1.FontType = "data\\SpriteFont1";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;
                text0.Text = "Level Score: ";
                text0.Position = new Vector2(235, 220);
                text0.Style = ts1;
                text0.Folder = _menu;
                text1.Text = "Level Bonus: ";
                text1.Position = new Vector2(235, 260);
                text1.Style = ts1;
                text1.Folder = _menu;
                text2.Text = "Total Score: ";
                text2.Position = new Vector2(235, 300);
                text2.Style = ts1;
                text2.Folder = _menu;
                text3.Text = "Total Score: ";
                text3.Position = new Vector2(235, 340);
                text3.Style = ts1;
                text3.Folder = _menu;
            }
            if (backbufferWidth == 1920)
            {
                ts1.FontType = "data\\SpriteFont4";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;
                text0.Text = "Level Score: ";
                text0.Position = new Vector2(350, 360);
                text0.Style = ts1;
                text0.Folder = _menu;
                text1.Text = "Level Bonus: ";
                text1.Position = new Vector2(350, 424);
                text1.Style = ts1;
                text1.Folder = _menu;
                text2.Text = "Total Score: ";
                text2.Position = new Vector2(350, 488);
                text2.Style = ts1;
                text2.Folder = _menu;
                text3.Text = "Total Score: ";
                text3.Position = new Vector2(350, 552);
                text3.Style = ts1;
                text3.Folder = _menu;
            }

            // Create a simple input map for the menu.
            InputMap _inputmap = new InputMap();
            int p = (int)Game.Instance.CurrentPlayer;
            // Only A has an effect: it plays the menu click and closes the dialog, which leads on
            // to the next level or the main menu. The other buttons are bound to a method that
            // does nothing.
            _inputmap.BindCommand(p, InputEvent.GP_A, _menuOff, null);
            _inputmap.BindCommand(p, InputEvent.GP_B, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_X, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_Y, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_START, _nuttin, null);
            _inputmap.BindCommand(p, InputEvent.GP_BACK, _nuttin, null);
            this.InputMap = _inputmap;
            ToggleMenu();
        }
        private void _menuOff()
        {
            // The click sound plays before ToggleMenu hides the dialog and moves on.
            Game.Instance.SoundGroup.PlaySound("menuClick");
            ToggleMenu();

        }
        private void _nuttin()
        {

        }
    }
}
