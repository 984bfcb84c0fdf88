/*
 * Draws the in-game heads-up display: a score line and two bars, one sized from BaseHealth and one
 * from the ratio of DeathCount to LevelCount. It also binds the current player's controller to the
 * scene object named "aiming". The constructor creates the text and bitmaps and lays them out only
 * for window widths of exactly 640, 1280 or 1920. OnRender rewrites the score texts and bar widths
 * on every frame from Game.Instance. Once a level has ended it also counts frames, and after more
 * than 60 it opens the wave dialog. SetupInput is called separately and reads the "aiming" object
 * and its MovementComponent from the object database.
 */
using Microsoft.Xna.Framework;

using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;

using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Platform;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace SuicideBomber
{
    class GuiPlay : GUISceneview, IGUIScreen
    {
        /// <summary>
        /// Button and stick codes handed to InputMap in SetupInput; each is a distinct power of
        /// two.
        /// </summary>
        const int ButtonStart = 16;
        const int ButtonBack = 32;
        const int ButtonA = 1024;
        const int ButtonB = 2048;
        const int ButtonX = 4096;
        const int ButtonY = 8192;
        const int LeftThumbX = 16384;
        const int LeftThumbY = 32768;

        /// <summary>
        /// Move-map slots for the two left-stick axes, given by number and cast to MoveMapTypes;
        /// SetupInput binds LeftThumbX and LeftThumbY to them.
        /// </summary>
        const MoveMapTypes ThumbMoveX = (MoveMapTypes)6;
        const MoveMapTypes ThumbMoveY = (MoveMapTypes)9;
        
        GUIText text0 = new GUIText();
        GUIText text1 = new GUIText();
        GUIText text2 = new GUIText();
        GUIText text3 = new GUIText();
        
        /// <summary>
        /// Each bar is a frame bitmap (hbox, ebox) with a fill bitmap (hbar, ebar) laid slightly
        /// inside it. OnRender resizes only the fill, so its width tracks the value while the frame
        /// keeps its full size.
        /// </summary>
        GUIBitmap hbox;
        GUIBitmap hbar;
        
        GUIBitmap ebox;
        GUIBitmap ebar;
        
        /// <summary>
        /// Single text style used by the score text; its font is chosen per window width in the
        /// constructor.
        /// </summary>
        GUITextStyle ts1 = new GUITextStyle();
        
        bool _levelDone = false;

        public GuiPlay()
        {
            Style = new GUIStyle();
            Position = new Vector2(0, 0);
            // The view's own size stays 1280 by 720 whatever the window width; only the child
            // layouts below change with the width.
            Size = new Vector2(1280, 720);
            Style.PreserveAspectRatio = true;
            
            // boxStyle is shared by hbox and ebox, and barStyle by hbar and ebar, so changing
            // either style changes both bars.
            GUIBitmapStyle boxStyle = new GUIBitmapStyle();
            boxStyle.SizeToBitmap = false;
            
            boxStyle.IsOpaque = false;
            hbox = new GUIBitmap();
            hbox.Style = boxStyle;
            hbox.Bitmap = "data\\images\\GUI\\tanredbar";
            // Setting Folder attaches the bitmap to this view so it is drawn as one of its
            // children.
            hbox.Folder = this;
            
            GUIBitmapStyle barStyle = new GUIBitmapStyle();
            barStyle.SizeToBitmap = false;
            
            hbar = new GUIBitmap();
            hbar.Style = barStyle;
            hbar.Bitmap = "data\\images\\GUI\\greenBar";
            
            hbar.Folder = this;
            
            ebox = new GUIBitmap();
            ebox.Style = boxStyle;
            ebox.Bitmap = "data\\images\\GUI\\tanredbar";
            ebox.Folder = this;
            
            ebar = new GUIBitmap();
            ebar.Style = barStyle;
            ebar.Bitmap = "data\\images\\GUI\\yellowBar";
            
            
            ebar.Folder = this;
            
            
            // The layout is chosen by exact client width. At any other width text0 is left
            // unstyled and unattached, and the bitmaps keep their default position and size.
            int width = Game.Instance.Window.ClientBounds.Width;
            //**************************************
            //
            //      DESIGN FOR 640 X 480
            //
            //**************************************
            if (width == 640)
            {
                ts1.FontType = "data\\SpriteFont2";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;
                text0.Text = "Score: ";
                text0.Position = new Vector2(40.0f, 40.0f);
                text0.Style = ts1;
                text0.Folder = this;
                hbox.Position = new Vector2(40.0f, 75.0f);
                hbox.Size = new Vector2(122.0f, 11.0f);
                // Each fill sits 1 pixel inside its 122 by 11 frame; OnRender later replaces the
                // 120 by 9 size with a scaled width.
                hbar.Bounds = new RectangleF(41.0f, 76.0f, 120.0f, 9.0f);

                ebox.Position = new Vector2(40.0f, 97.0f);
                ebox.Size = new Vector2(122.0f, 11.0f);
                ebar.Bounds = new RectangleF(41.0f, 98.0f, 120.0f, 9.0f);
                
            }
            //*************************************
            //
            //      DESIGN FOR 1280 X 720
            //
            //*************************************
            if (width == 1280)
            {
                ts1.FontType = "data\\SpriteFont1";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;
                text0.Text = "Score: ";
                text0.Position = new Vector2(60.0f, 40.0f);
                text0.Style = ts1;
                text0.Folder = this;
                hbox.Position = new Vector2(60.0f, 90.0f);
                hbox.Size = new Vector2(244.0f, 16.0f);
                // Here the fill is inset 2 pixels in a 244 by 16 frame. OnRender's default sizing,
                // which applies at this width, resizes it from a base of 240 by 12.
                hbar.Bounds = new RectangleF(62.0f, 92.0f, 236.0f, 10.0f);

                ebox.Position = new Vector2(60.0f, 122.0f);
                ebox.Size = new Vector2(244.0f, 16.0f);
                ebar.Bounds = new RectangleF(62.0f, 124.0f, 236.0f, 10.0f);
                
            }
            //******************************************
            //
            //      DESIGN FOR 1920 X 1080
            //
            //******************************************
            if (width == 1920)
            {
                ts1.FontType = "data\\SpriteFont4";
                ts1.TextColor[CustomColor.ColorBase] = Color.White;
                ts1.IsOpaque = false;
                ts1.SizeToText = true;
                text0.Text = "Score: ";
                text0.Position = new Vector2(90.0f, 60.0f);
                text0.Style = ts1;
                text0.Folder = this;
                hbox.Position = new Vector2(90.0f, 135.0f);
                hbox.Size = new Vector2(366.0f, 24.0f);
                // Fill inset 4 pixels in a 366 by 24 frame; OnRender keeps 358 by 16 as the full
                // size at this width.
                hbar.Bounds = new RectangleF(94.0f, 139.0f, 358.0f, 16.0f);

                ebox.Position = new Vector2(90.0f, 183.0f);
                ebox.Size = new Vector2(366.0f, 24.0f);
                ebar.Bounds = new RectangleF(94.0f, 187.0f, 358.0f, 16.0f);
                
            }
           
        }
        /// <summary>
        /// Runs once per rendered frame, so the HUD values and the level-end counter advance per
        /// frame, before the base class draws the children.
        /// </summary>
        public override void OnRender(Vector2 offset, RectangleF updateRect)
        {   
            text0.Text = "Score: " + Game.Instance.Score;
            // Also keeps the wave dialog's level-score text current, so that dialog shows the
            // latest value when MenuOn opens it.
            Game.Instance._waveDialog.text1.Text = "Level Score: " + Game.Instance.LevelScore;
            // Default sizing, used at 1280 wide, treats health as out of 1000: BaseHealth 750
            // gives 240 * 0.75 = 180 wide, 12 high. The second bar is DeathCount over LevelCount,
            // so 3 of 12 gives 60. A LevelCount of 0 makes the float division yield infinity or
            // NaN.
            float s = 240.0f * (Game.Instance.BaseHealth / 1000.0f);
            hbar.Size = new Vector2(s, 12.0f);

            s = 240.0f * ((float)Game.Instance.DeathCount / (float)Game.Instance.LevelCount);
            ebar.Size = new Vector2(s, 12.0f);

            // The 640 and 1920 branches overwrite the default sizes with their own full widths of
            // 120 and 358 and the fill heights from the constructor.
            if (Game.Instance.Window.ClientBounds.Width == 640)
            {
                s = 120.0f * (Game.Instance.BaseHealth / 1000.0f);
                hbar.Size = new Vector2(s, 9.0f);

                s = 120.0f * ((float)Game.Instance.DeathCount / (float)Game.Instance.LevelCount);
                ebar.Size = new Vector2(s, 9.0f);
            }

            if (Game.Instance.Window.ClientBounds.Width == 1920)
            {
                s = 358.0f * (Game.Instance.BaseHealth / 1000.0f);
                hbar.Size = new Vector2(s, 16.0f);

                s = 358.0f * ((float)Game.Instance.DeathCount / (float)Game.Instance.LevelCount);
                ebar.Size = new Vector2(s, 16.0f);
            }
            //Win or Lose Level
            if (Game.Instance.DeathCount >= Game.Instance.LevelCount || Game.Instance.GameOver)
            {
                if (Game.Instance.DeathCount == Game.Instance.LaunchCount || Game.Instance.GameOver)
                    {
                        _levelDone = true;
                        Game.Instance.LevelCountDown += 1;
                    }
            
            }
            //Goto New Level
            if (Game.Instance.LevelCountDown > 60 && Game.Instance.Engine.GameTimeScale == 1)
            {
                Game.Instance.LevelCountDown = 0;
                _levelDone = false;
                Game.Instance._waveDialog.MenuOn();
            
            }
            
            base.OnRender(offset, updateRect);
        }

        /// <summary>
        /// Gives the current player control of the "aiming" scene object and a fresh InputMap. The
        /// map's stick and buttons call that object's MovementComponent handlers, and it replaces
        /// any earlier map for the player.
        /// </summary>
        public void SetupInput()
        {
            int playerIndex = (int)(Game.Instance.CurrentPlayer);// this is typically 0, unless another controller pressed Start
            PlayerManager.Instance.GetPlayer(playerIndex).ControlObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("aiming");
            // The object is looked up a second time here; Aim supplies every action delegate bound
            // below.
            MovementComponent Aim = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("aiming").Components.FindComponent<MovementComponent>();

            InputMap inputMap = new InputMap();

            // For a negative index no bindings are made, but the empty map is still assigned to
            // GetPlayer(playerIndex) below.
            if (playerIndex >= 0)
            {
                //360 - L Thumb
                inputMap.BindMove(playerIndex, LeftThumbX, ThumbMoveX, 0);
                inputMap.BindMove(playerIndex, LeftThumbY, ThumbMoveY, 0);
                //360 - A
                inputMap.BindAction(playerIndex, ButtonA, new InputMap.ActionDelegate(Aim._FireA));
                //360 - B
                inputMap.BindAction(playerIndex, ButtonB, new InputMap.ActionDelegate(Aim._FireB));
                //360 - X
                inputMap.BindAction(playerIndex, ButtonX, new InputMap.ActionDelegate(Aim._FireX));
                //360 - Y
                inputMap.BindAction(playerIndex, ButtonY, new InputMap.ActionDelegate(Aim._FireY));
                //360 - Start Button
                inputMap.BindAction(playerIndex, ButtonStart, new InputMap.ActionDelegate(Aim._OnStartButton));
                //360 - Back Button
                inputMap.BindAction(playerIndex, ButtonBack, new InputMap.ActionDelegate(Aim._FireBack));
                
            }
            PlayerManager.Instance.GetPlayer(playerIndex).InputMap = inputMap;
        }
    }
}
