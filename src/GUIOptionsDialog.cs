#region File Description
//-----------------------------------------------------------------------------
// GUIOptionsDialog is our pop-up menu for setting game options.
// This is reproduced from GUIPauseDialog
//-----------------------------------------------------------------------------
#endregion
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GarageGames.Torque.GUI;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;

using System;
using System.Linq;
#endregion

namespace SuicideBomber
{
    /// <summary>
    /// Builds a two-row volume menu for sound effects and music. The constructor builds it once,
    /// and ToggleMenu then shows or hides it by pushing or popping both the dialog control on the
    /// canvas and this control's InputMap on the input manager. Up and down move a yellow highlight
    /// between the rows. Left and right change the selected volume, and A closes the menu.
    /// </summary>
    public class GUIOptionsDialog : GUIControl, IGUIScreen
    {

        /// <summary>
        /// Container for every bitmap and label below; each joins it through its Folder, so pushing
        /// or popping _menu shows or hides all of them together.
        /// </summary>
        private GUIControl _menu;
        private GUIText _titletext;
        private GUIText _title2text;
        private GUIBitmap _SFXBut;
        private GUIBitmap _MusicBut;
        private GUITextStyle ts1 = new GUITextStyle();
        /// <summary>
        /// 0 selects the SFX row and 1 selects the Music row. It indexes _list, and only the
        /// indexed highlight is meant to be visible.
        /// </summary>
        private int _currentSelection;
        private GUIBitmap hbox;
        private GUIBitmap MUSbar;
        private GUIBitmap SFXbar;
        private GUIBitmap mbox;
        private GUIBitmap mbar;
        private GUIBitmap[] _list = new GUIBitmap[2];

        /// <summary>
        /// Layout values for a 1280-wide window; _createDialog replaces them for 640 and 1920
        /// widths. baseY is advanced by spacing while the rows are placed, so afterwards it holds
        /// the second row's Y.
        /// </summary>
        private int baseX = 250;
        private int baseY = 230;
        private int spacing = 96;
        private int baseW = 650;
        private int baseH = 50;
        private int baseT1 = 190;
        private int baseT2 = 190;
        private string fnt = "data/spriteFont2";
        public bool isOn;


        public GUIOptionsDialog()
        {

            // _createDialog ends by calling ToggleMenu, so building the dialog also puts it on
            // screen and pushes its input map.
            _createDialog();
        }

        /// <summary>
        /// Toggle whether the menu is rendered.
        /// </summary>
        public void ToggleMenu()
        {
            if (_menu == null)
            {
                return;
            }

            // Folder equal to the canvas means the menu is currently pushed. Closing pops the
            // input map and then the dialog, the reverse of the opening order.
            if (_menu.Folder == GUICanvas.Instance)
            {
                InputManager.Instance.PopInputMap(InputMap);
                GUICanvas.Instance.PopDialogControl(_menu);
            }
            else
            {
                // Reopening always starts on the SFX row, with only its highlight shown, matching
                // the selection reset.
                _currentSelection = 0;
                _SFXBut.Visible = true;
                _MusicBut.Visible = false;

                InputManager.Instance.PushInputMap(InputMap);
                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }
        }

        private void _createDialog()
        {
            GUIStyle baseStyle = new GUIStyle();
            baseStyle.Focusable = true;

            GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();

            _menu = new GUIControl();
            _menu.Style = baseStyle;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;
            _menu.Visible = true;

            // Only the exact widths 640 and 1920 change the layout; any other width keeps the 1280
            // values. The 1920 values are mostly 1.5 times the defaults, e.g. baseX 250 becomes
            // 375 and spacing 96 becomes 144.
            int screenW = Game.Instance.Window.ClientBounds.Width;

            GUIBitmap titlebox = new GUIBitmap();
            titlebox.Style = bitmapStyle;
            titlebox.Position = Vector2.Zero;
            titlebox.Bitmap = "data\\images\\GUI\\highScore";

            if (screenW == 640)
            {
                fnt = "data/spriteFont3";
                titlebox.Bitmap = "data\\images\\GUI\\small-highScore";
                baseX = 125;
                baseY = 147;
                spacing = 64;
                baseW = 325;
                baseH = 34;
                baseT1 = 120;
            }
            if (screenW == 1920)
            {
                fnt = "data/spriteFont4";
                titlebox.Bitmap = "data\\images\\GUI\\highScore_1080";
                baseX = 375;
                baseY = 345;
                spacing = 144;
                baseW = 975;
                baseH = 75;
                baseT1 = 275;
            }

            titlebox.Visible = true;
            titlebox.Folder = _menu;

            GUIBitmapStyle hlightStyle = new GUIBitmapStyle();
            hlightStyle.SizeToBitmap = false;
            hlightStyle.IsOpaque = false;

            // Each row is a tan bar that stays visible, with a yellow bar of the same rectangle
            // over it that acts as the selection highlight.
            GUIBitmap hlight1 = new GUIBitmap();
            hlight1.Style = hlightStyle;
            hlight1.Bitmap = "data\\images\\GUI\\tanbar";
            hlight1.Position = new Vector2(baseX, baseY);
            hlight1.Size = new Vector2(baseW, baseH);
            hlight1.Visible = true;
            hlight1.Folder = _menu;

            _SFXBut = new GUIBitmap();
            _SFXBut.Style = hlightStyle;
            _SFXBut.Bitmap = "data\\images\\GUI\\yellobar";
            _SFXBut.Position = new Vector2(baseX, baseY);
            _SFXBut.Size = new Vector2(baseW, baseH);
            _SFXBut.Visible = false;
            _SFXBut.Folder = _menu;

            // Moves to the second row, e.g. 230 + 96 = 326 in the default layout.
            baseY += spacing;

            GUIBitmap hlight2 = new GUIBitmap();
            hlight2.Style = hlightStyle;
            hlight2.Bitmap = "data\\images\\GUI\\tanbar";
            hlight2.Position = new Vector2(baseX, baseY);
            hlight2.Size = new Vector2(baseW, baseH);
            hlight2.Visible = true;
            hlight2.Folder = _menu;

            _MusicBut = new GUIBitmap();
            _MusicBut.Style = hlightStyle;
            _MusicBut.Bitmap = "data\\images\\GUI\\yellobar";
            _MusicBut.Position = new Vector2(baseX, baseY);
            _MusicBut.Size = new Vector2(baseW, baseH);
            _MusicBut.Visible = false;
            _MusicBut.Folder = _menu;


            GUIBitmapStyle barStyle = new GUIBitmapStyle();
            barStyle.SizeToBitmap = false;
            // The red fill sits 8 pixels inside its row on each side, and its width scales with
            // the volume. For example, baseW 650 at volume 0.5 gives (650 - 16) * 0.5 = 317 wide
            // and 50 - 16 = 34 high.
            SFXbar = new GUIBitmap();
            SFXbar.Style = barStyle;
            SFXbar.Bitmap = "data\\images\\GUI\\redBar";
            SFXbar.Folder = _menu;
            SFXbar.Position = new Vector2(_SFXBut.Position.X + 8, _SFXBut.Position.Y + 8);
            SFXbar.Size = new Vector2((baseW - 16) * Game.Instance.SFXVol, baseH - 16);

            GUIBitmapStyle barStyle2 = new GUIBitmapStyle();
            barStyle2.SizeToBitmap = false;
            MUSbar = new GUIBitmap();
            MUSbar.Style = barStyle2;
            MUSbar.Bitmap = "data\\images\\GUI\\redBar";
            MUSbar.Folder = _menu;
            MUSbar.Position = new Vector2(_MusicBut.Position.X + 8, _MusicBut.Position.Y + 8);
            MUSbar.Size = new Vector2((baseW - 16) * Game.Instance.MusicVol, baseH - 16);

            // One text style is shared by both labels, so the font chosen for the window width
            // applies to each.
            ts1.FontType = fnt;
            ts1.TextColor[CustomColor.ColorBase] = Color.White;
            ts1.IsOpaque = false;
            ts1.SizeToText = true;

            _titletext = new GUIText();
            _titletext.Text = "SFX Volume";
            // Labels sit above their bars, e.g. at Y 190 over the bar at 230; the second label is
            // offset by the same spacing as the second row.
            _titletext.Position = new Vector2(baseX, baseT1);
            _titletext.Style = ts1;
            _titletext.Folder = _menu;

            _title2text = new GUIText();
            _title2text.Text = "Music Volume";
            _title2text.Position = new Vector2(baseX, baseT1 + spacing);
            _title2text.Style = ts1;
            _title2text.Folder = _menu;

            // Here we bind the input
            InputMap _inputMap = new InputMap();
            // Commands are bound only for the pad of the current player. Both the DPad and the
            // Left/Right/Up/Down buttons reach the same handlers.
            int player = (int)Game.Instance.CurrentPlayer;
            _inputMap.BindCommand(player, GamePadInput.Button.A, new InputMap.MakeDelegate(_menuOff), null);
            _inputMap.BindCommand(player, GamePadInput.Button.DPadRight, new InputMap.MakeDelegate(volUp), null);
            _inputMap.BindCommand(player, GamePadInput.Button.DPadLeft, new InputMap.MakeDelegate(volDown), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Right, new InputMap.MakeDelegate(volUp), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Left, new InputMap.MakeDelegate(volDown), null);
            _inputMap.BindCommand(player, GamePadInput.Button.DPadUp, new InputMap.MakeDelegate(MoveUp), null);
            _inputMap.BindCommand(player, GamePadInput.Button.DPadDown, new InputMap.MakeDelegate(MoveDown), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Up, new InputMap.MakeDelegate(MoveUp), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Down, new InputMap.MakeDelegate(MoveDown), null);

            // Not using these buttons
            _inputMap.BindCommand(player, GamePadInput.Button.B, new InputMap.MakeDelegate(_nuttin), null);
            _inputMap.BindCommand(player, GamePadInput.Button.X, new InputMap.MakeDelegate(_nuttin), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Y, new InputMap.MakeDelegate(_nuttin), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Start, new InputMap.MakeDelegate(_nuttin), null);
            _inputMap.BindCommand(player, GamePadInput.Button.Back, new InputMap.MakeDelegate(_nuttin), null);
            // ToggleMenu pushes and pops this stored map, so the bindings are live only while the
            // menu is open.
            InputMap = _inputMap;


            _currentSelection = 0;
            // The array order matches the _currentSelection values, 0 for SFX and 1 for Music.
            _list[0] = _SFXBut;
            _list[1] = _MusicBut;
            ToggleMenu();
        }

        /// <summary>
        /// Pressing A plays a click and closes the menu through the same toggle that opened it.
        /// </summary>
        private void _menuOff()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            ToggleMenu();
        }

        private void _nuttin()
        {
        }

        /// <summary>
        /// Raises the selected volume by 0.05, capped at 1.0, e.g. 0.98 becomes 1.0. The new value
        /// goes to the engine's audio category and resizes the matching fill bar. Only the SFX
        /// branch plays the click.
        /// </summary>
        private void volUp()
        {
            if (_currentSelection == 0)
            {
                Game.Instance.SoundGroup.PlaySound("menuClick");
                Game.Instance.SFXVol = Math.Min(Game.Instance.SFXVol + 0.05f, 1.0f);
                Game.Instance.Engine.SFXDevice.GetCategory("SFX").SetVolume(Game.Instance.SFXVol);
                SFXbar.Size = new Vector2((baseW - 16) * Game.Instance.SFXVol, baseH - 16);
            }
            else
            {
                Game.Instance.MusicVol = Math.Min(Game.Instance.MusicVol + 0.05f, 1.0f);
                Game.Instance.Engine.SFXDevice.GetCategory("Music").SetVolume(Game.Instance.MusicVol);
                MUSbar.Size = new Vector2((baseW - 16) * Game.Instance.MusicVol, baseH - 16);
            }
        }

        /// <summary>
        /// Mirrors volUp: lowers by 0.05 and floors at 0.0, e.g. 0.03 becomes 0.0.
        /// </summary>
        private void volDown()
        {
            if (_currentSelection == 0)
            {
                Game.Instance.SoundGroup.PlaySound("menuClick");
                Game.Instance.SFXVol = Math.Max(Game.Instance.SFXVol - 0.05f, 0.0f);
                Game.Instance.Engine.SFXDevice.GetCategory("SFX").SetVolume(Game.Instance.SFXVol);
                SFXbar.Size = new Vector2((baseW - 16) * Game.Instance.SFXVol, baseH - 16);
            }
            else
            {
                Game.Instance.MusicVol = Math.Max(Game.Instance.MusicVol - 0.05f, 0.0f);
                Game.Instance.Engine.SFXDevice.GetCategory("Music").SetVolume(Game.Instance.MusicVol);
                MUSbar.Size = new Vector2((baseW - 16) * Game.Instance.MusicVol, baseH - 16);
            }
        }

        /// <summary>
        /// The highlight wraps from the last row to the first: selection 1 becomes 2 % 2 = 0.
        /// </summary>
        public void MoveDown()
        {
            _list[_currentSelection].Visible = false;
            _currentSelection = ++_currentSelection % 2;
            _list[_currentSelection].Visible = true;
        }

        /// <summary>
        /// The highlight wraps from the first row to the last: selection 0 becomes 1, and any other
        /// value steps back by one.
        /// </summary>
        public void MoveUp()
        {
            _list[_currentSelection].Visible = false;
            if (_currentSelection > 0)
            {
                _currentSelection--;
            }
            else
            {
                _currentSelection = 1;
            }
            _list[_currentSelection].Visible = true;
        }
    }
}
