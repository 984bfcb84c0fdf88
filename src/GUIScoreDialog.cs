/*
 * Shows a ten-row high-score table, each row holding a player name, a score and a level, as a
 * dialog over the game. The constructor builds every control once in _createDialog, choosing the
 * background image, font and positions from the window width, then binds an input map and calls
 * ToggleMenu. ToggleMenu shows or hides the table depending on whether the menu control sits in
 * the canvas. On showing it rewrites each row from Game.HighScores and pushes the input map and
 * dialog; on hiding it pops both. While the table is up, ToggleGameScreen hides it again with a
 * click sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
    public class GUIScoreDialog : GUIControl, IGUIScreen
    {
        GUIControl _menu;
        /// <summary>
        /// Ten rows per column; the loops in ToggleMenu and _createDialog index 0 to 9, so
        /// Game.HighScores must hold at least ten entries or the indexing fails.
        /// </summary>
        GUIText[] _nametext = new GUIText[10];
        GUIText[] _scoretext = new GUIText[10];
        GUIText[] _leveltext = new GUIText[10];
        GUIText _titletext;
        /// <summary>
        /// One style shared by the title and every row, so a change to it shows on all of them
        /// alike.
        /// </summary>
        GUITextStyle ts1 = new GUITextStyle();
        public bool isOn;

        /// <summary>
        /// Construction displays the table at once, because _createDialog ends by calling
        /// ToggleMenu.
        /// </summary>
        public GUIScoreDialog()
        {
            _createDialog();

        }

        public void ToggleMenu()
        {
            // Returns quietly if the menu control has not been built.
            if (_menu == null)
                return;

            // Being a direct child of the canvas counts as the shown state. Hiding pops the input
            // map before the dialog; showing pushes them in the same order.
            if (_menu.Folder == GUICanvas.Instance)
            {
                InputManager.Instance.PopInputMap(InputMap);
                GUICanvas.Instance.PopDialogControl(_menu);
            }
            else
            {
                // refresh the table with the current high scores
                for (int i = 0; i < 10; i++)
                {
                    // Rows are rewritten on every showing, so the table reflects Game.HighScores
                    // at that moment rather than at construction.
                    _nametext[i].Text = Game.HighScores[i].PlayerName;
                    _scoretext[i].Text = Game.HighScores[i].Score.ToString();
                    _leveltext[i].Text = "Level: " + Game.HighScores[i].Level.ToString();
                }

                // The input map goes on with the dialog so its bindings take effect only while the
                // table is up.
                InputManager.Instance.PushInputMap(InputMap);
                GUICanvas.Instance.PushDialogControl(_menu, 0);
            }

        }

      
       
        /// <summary>
        /// Builds the controls for the current width. Any width other than 640 and 1920 gets the
        /// 1280 layout.
        /// </summary>
        void _createDialog()
        {
            GUIStyle st1 = new GUIStyle();
            st1.Focusable = true;
            
            GUIBitmapStyle bs1 = new GUIBitmapStyle();

            // Window background
            _menu = new GUIControl();
            _menu.Style = st1;
            _menu.Layer = 0;
            _menu.FocusOnWake = true;

            _menu.Visible = true;

            // The width is read once here; resizing the window later does not rebuild the layout.
            int screenWidth = Game.Instance.Window.ClientBounds.Width;
            
            GUIBitmap bg = new GUIBitmap();
            bg.Style = bs1;
            bg.Position = Vector2.Zero;

            // The 1280 background is the default and is replaced only for widths of exactly 640 or
            // 1920.
            bg.Bitmap = "data\\images\\GUI\\highScore";

            if (screenWidth == 640)
                bg.Bitmap = "data\\images\\GUI\\small-highScore";

            if (screenWidth == 1920)
                bg.Bitmap = "data\\images\\GUI\\highScore_1080";

            bg.Visible = true;


            bg.Folder = _menu;
           
            // Exactly one of the three layout blocks runs, as their conditions on screenWidth do
            // not overlap. Here row i sits at y = 140 + 21*i, so row 0 at 140 and row 9 at 329,
            // with name, score and level at x 110, 310 and 430.
            if (screenWidth == 640)
            {
                ts1.FontType = "data\\SpriteFont3";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;

           
                _titletext = new GUIText();
                _titletext.Text = "High Scores";
                _titletext.Position = new Vector2(110, 115);
                _titletext.Style = ts1;
                _titletext.Folder = _menu;
            
                for (int i = 0; i < 10; i++)
                {
               
                    _nametext[i] = new GUIText();
                    _nametext[i].Text = Game.HighScores[i].PlayerName;
                    _nametext[i].Position = new Vector2(110, 140 + 21 * i);
                    _nametext[i].Style = ts1;
                    _nametext[i].Folder = _menu;

                    _scoretext[i] = new GUIText();
                    _scoretext[i].Text = Game.HighScores[i].Score.ToString();
                    _scoretext[i].Position = new Vector2(310, 140 + 21 * i);
                    _scoretext[i].Style = ts1;
                    _scoretext[i].Folder = _menu;

                    _leveltext[i] = new GUIText();
                    _leveltext[i].Text = "Level: "+Game.HighScores[i].Level.ToString();
                    _leveltext[i].Position = new Vector2(430, 140 + 21 * i);
                    _leveltext[i].Style = ts1;
                    _leveltext[i].Folder = _menu;
             
                }
                            
            }



             // Rows at y = 230 + 60*i, from 230 for row 0 to 770 for row 9, with columns at x 330,
             // 930 and 1260.
             if (screenWidth == 1920)
            {
                ts1.FontType = "data\\SpriteFont4";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;

           
                _titletext = new GUIText();
                _titletext.Text = "High Scores";
                _titletext.Position = new Vector2(330, 152);
                _titletext.Style = ts1;
                _titletext.Folder = _menu;
                            
                            
                for (int i = 0; i < 10; i++)
                {
            
                    _nametext[i] = new GUIText();
                    _nametext[i].Text = Game.HighScores[i].PlayerName;
                    _nametext[i].Position = new Vector2(330, 230 + 60 * i);
                    _nametext[i].Style = ts1;
                    _nametext[i].Folder = _menu;

                    _scoretext[i] = new GUIText();
                    _scoretext[i].Text = Game.HighScores[i].Score.ToString();
                    _scoretext[i].Position = new Vector2(930, 230 + 60 * i);
                    _scoretext[i].Style = ts1;
                    _scoretext[i].Folder = _menu;

                    _leveltext[i] = new GUIText();
                    _leveltext[i].Text = "Level: "+Game.HighScores[i].Level.ToString();
                    _leveltext[i].Position = new Vector2(1260, 230 + 60 * i);
                    _leveltext[i].Style = ts1;
                    _leveltext[i].Folder = _menu;
                 
                }
                
            }

            // Any other width, such as 800 or 1280, gets this layout: rows at y = 192 + 36*i, from
            // 192 to 516, with columns at x 260, 600 and 840.
            if (screenWidth != 640 && screenWidth != 1920)
            {
                ts1.FontType = "data\\SpriteFont2";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;

           
                _titletext = new GUIText();
                _titletext.Text = "High Scores";
                _titletext.Position = new Vector2(260, 152);
                _titletext.Style = ts1;
                _titletext.Folder = _menu;
                            
                            
                for (int i = 0; i < 10; i++)
                {
             
                    _nametext[i] = new GUIText();
                    _nametext[i].Text = Game.HighScores[i].PlayerName;
                    _nametext[i].Position = new Vector2(260, 192 + 36 * i);
                    _nametext[i].Style = ts1;
                    _nametext[i].Folder = _menu;

                    _scoretext[i] = new GUIText();
                    _scoretext[i].Text = Game.HighScores[i].Score.ToString();
                    _scoretext[i].Position = new Vector2(600, 192 + 36 * i);
                    _scoretext[i].Style = ts1;
                    _scoretext[i].Folder = _menu;

                    _leveltext[i] = new GUIText();
                    _leveltext[i].Text = "Level: "+Game.HighScores[i].Level.ToString();
                    _leveltext[i].Position = new Vector2(840, 192 + 36 * i);
                    _leveltext[i].Style = ts1;
                    _leveltext[i].Folder = _menu;
                 
                }

            }

            //default input map for this window
            InputMap map = new InputMap();
            // The map is bound for the player current at construction; a later change of current
            // player does not rebind it.
            int player = (int)Game.Instance.CurrentPlayer;

            // ToggleGameScreen closes the table. The gameplay commands below go to an empty handler
            // so they have no effect while the table is shown.
            map.BindCommand(player, InputCommand.ToggleGameScreen, new InputMap.MakeDelegate(this._menuOff), null);
            map.BindCommand(player, InputCommand.Thrust, new InputMap.MakeDelegate(this._nuttin), null);
            map.BindCommand(player, InputCommand.Fire, new InputMap.MakeDelegate(this._nuttin), null);
            map.BindCommand(player, InputCommand.Jump, new InputMap.MakeDelegate(this._nuttin), null);
            map.BindCommand(player, InputCommand.Left, new InputMap.MakeDelegate(this._nuttin), null);
            map.BindCommand(player, InputCommand.Right, new InputMap.MakeDelegate(this._nuttin), null);
            InputMap = map;
            // A freshly built _menu has not been pushed into the canvas, so this call takes the
            // showing branch and displays the table.
            ToggleMenu();
        }

      
        /// <summary>
        /// Reached through the ToggleGameScreen binding, which is active only while this map is
        /// pushed, so in practice it runs with the table shown and hides it after the click.
        /// </summary>
        void _menuOff()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            ToggleMenu();
        }

        void _nuttin()
        {
           
        }
    }
}
