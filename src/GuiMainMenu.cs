/*
 * Builds the main menu screen: a background bitmap with five stacked buttons, each a normal image
 * with a highlighted copy at the same spot. A single highlight moves through them with
 * wrap-around. The constructor picks layout numbers by window width and records the highlights in
 * a fixed-order list. It then binds controller input and creates the scores, options and credits
 * dialogs, toggling each once. Selecting dispatches by the highlight index to start the game, show
 * scores, toggle options, toggle credits, or exit (or create a demo screen in trial mode). The
 * list order and the cases in SELECT must stay in step.
 */
namespace SuicideBomber
{
	using GarageGames.Torque.GUI;
	using GarageGames.Torque.Sim;
	using GarageGames.Torque.Util;
    using Microsoft.Xna.Framework;

    class GuiMainMenu : GUIBitmap, IGUIScreen
	{
		#region Fields
		private GUIControl _root = null;
	    private GUIBitmap _playBut = null;
        private GUIBitmap _scoreBut = null;
        private GUIBitmap _optionBut = null;
        private GUIBitmap _creditBut = null;
        private GUIBitmap _exitBut = null;
        /// <summary>
        /// Holds the highlighted images in menu order. Entry i here must match case i in SELECT.
        /// </summary>
        private GUIBitmap[] _list = new GUIBitmap[5];
        private GUIScoreDialog _topScores = null;
		private GUIOptionsDialog _options = null;
        private GUICredits _credits = null;

        /// <summary>
        /// Index into _list of the highlighted entry. MoveUp and MoveDown keep it within 0..4.
        /// </summary>
        private int _currentSelection = 0;
		#endregion Fields

		#region Constructors

		public GuiMainMenu()
		{
		    // These defaults cover every width other than 640 and 1920. The 640 set is half of
		    // them and the 1920 set is 1.5 times them, rounded: for example 611 becomes 306 or
		    // 917, and 96 becomes 48 or 144. Here size is the x coordinate shared by every button.
		    int yOffset = 180;
            int size = 611;
            int separation = 96;
            int buttonX = 601;
            int buttonY = 62;

            if (Game.Instance.Window.ClientBounds.Width == 640)
            {
                yOffset = 90;
                size = 306;
                separation = 48;
                buttonX = 300;
                buttonY = 31;
            }

            if (Game.Instance.Window.ClientBounds.Width == 1920)
            {
                yOffset = 270;
                size = 917;
                separation = 144;
                buttonX = 902;
                buttonY = 93;
            }

			GUIBitmapStyle bitmapStyle = new GUIBitmapStyle();
			bitmapStyle.SizeToBitmap = false;
			bitmapStyle.PreserveAspectRatio = true;

			Name = "GuiMainMenu";
			Style = bitmapStyle;
			Bitmap = "data\\images\\GUI\\MainMenu";
			// The background is always sized 1280x720, whatever the window width. Only the button
			// layout varies.
			Size = new Vector2(1280, 720);

			OnGUIWake = OnMainScreenWake;

            // Initialize Buttons
            GUIBitmapStyle buttonStyle = new GUIBitmapStyle();
            buttonStyle.SizeToBitmap = true;
            buttonStyle.PreserveAspectRatio = true;
			
            GUIBitmap playNorm = new GUIBitmap();
			playNorm.Style = buttonStyle;
	        playNorm.Bitmap = "data\\images\\GUI\\btn_play_norm";
            playNorm.Size = new Vector2(buttonX, buttonY);
		    playNorm.Position = new Vector2(size, yOffset);
		    playNorm.Size = new Vector2(buttonX, buttonY);
            playNorm.Visible = true;

			_playBut = new GUIBitmap();
            _playBut.Style = buttonStyle;
            _playBut.Bitmap = "data\\images\\GUI\\btn_play_hi";
            _playBut.Position = new Vector2(size, yOffset);
            _playBut.Size = new Vector2(buttonX, buttonY);
            // Highlight images start hidden. The ToggleMenu call at the end of the constructor
            // shows only the play highlight.
            _playBut.Visible = false;

            // Each row moves down by separation. With the defaults the five rows sit at y = 180,
            // 276, 372, 468 and 564.
            yOffset += separation;


            GUIBitmap scoreNorm = new GUIBitmap();
            scoreNorm.Style = buttonStyle;
            scoreNorm.Bitmap = "data\\images\\GUI\\btn_score_norm";
            scoreNorm.Position = new Vector2(size, yOffset);
            scoreNorm.Size = new Vector2(buttonX, buttonY);
            scoreNorm.Visible = true;

            _scoreBut = new GUIBitmap();
            _scoreBut.Style = buttonStyle;
            _scoreBut.Bitmap = "data\\images\\GUI\\btn_score_hi";
            _scoreBut.Position = new Vector2(size, yOffset);
            _scoreBut.Size = new Vector2(buttonX, buttonY);
            _scoreBut.Visible = false;

            yOffset += separation;


            GUIBitmap optionNorm = new GUIBitmap();
            optionNorm.Style = buttonStyle;
            optionNorm.Bitmap = "data\\images\\GUI\\btn_options_norm";
            optionNorm.Position = new Vector2(size, yOffset);
            optionNorm.Size = new Vector2(buttonX, buttonY);
            optionNorm.Visible = true;

            _optionBut = new GUIBitmap();
            _optionBut.Style = buttonStyle;
            _optionBut.Bitmap = "data\\images\\GUI\\btn_options_hi";
            _optionBut.Position = new Vector2(size, yOffset);
            _optionBut.Size = new Vector2(buttonX, buttonY);
            _optionBut.Visible = false;

            yOffset += separation;


            GUIBitmap creditNorm = new GUIBitmap();
            creditNorm.Style = buttonStyle;
            creditNorm.Bitmap = "data\\images\\GUI\\btn_credit_norm";
            creditNorm.Position = new Vector2(size, yOffset);
            creditNorm.Size = new Vector2(buttonX, buttonY);
            creditNorm.Visible = true;

            _creditBut = new GUIBitmap();
            _creditBut.Style = buttonStyle;
            _creditBut.Bitmap = "data\\images\\GUI\\btn_credit_hi";
            _creditBut.Position = new Vector2(size, yOffset);
            _creditBut.Size = new Vector2(buttonX, buttonY);
            _creditBut.Visible = false;

            yOffset += separation;


            GUIBitmap exitNorm = new GUIBitmap();
            exitNorm.Style = buttonStyle;
            exitNorm.Bitmap = "data\\images\\GUI\\btn_exit_norm";
            exitNorm.Position = new Vector2(size, yOffset);
            exitNorm.Size = new Vector2(buttonX, buttonY);
            exitNorm.Visible = true;

            _exitBut = new GUIBitmap();
            _exitBut.Style = buttonStyle;
            _exitBut.Bitmap = "data\\images\\GUI\\btn_exit_hi";
            _exitBut.Position = new Vector2(size, yOffset);
            _exitBut.Size = new Vector2(buttonX, buttonY);
            _exitBut.Visible = false;


            // Set Folder
            playNorm.Folder = this;
            _playBut.Folder = this;
            scoreNorm.Folder = this;
            _scoreBut.Folder = this;
            optionNorm.Folder = this;
            _optionBut.Folder = this;
            creditNorm.Folder = this;
            _creditBut.Folder = this;
            exitNorm.Folder = this;
            _exitBut.Folder = this;

            // Add buttons to list for manipulation.
            _list[0] = _playBut;
            _list[1] = _scoreBut;
            _list[2] = _optionBut;
            _list[3] = _creditBut;
            _list[4] = _exitBut;

            // Input is bound before the dialogs are created. Each dialog then builds its own map.
            _InitInputMap();

            // Intialize dialogs
            _topScores = new GUIScoreDialog();
            _topScores.ToggleMenu();

			_options = new GUIOptionsDialog();
			_options.ToggleMenu();

            _credits = new GUICredits();
            // GUICredits already toggles itself onto the canvas in its constructor, so this second
            // toggle takes it back off and the credits start hidden.
            _credits.ToggleMenu();

            // Here ToggleMenu does not alternate anything. It resets the selection to 0 and shows
            // only the play highlight, so repeated calls always leave the same state.
            ToggleMenu();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Assigned as OnGUIWake. Its body is empty, so waking the screen keeps whatever entry was
		/// highlighted.
		/// </summary>
		public void OnMainScreenWake(GUIControl mainGUI)
		{
            
		}

        public void ToggleMenu()
        {
            _currentSelection = 0;
            _playBut.Visible = true;
            _scoreBut.Visible = false;
            _optionBut.Visible = false;
            _creditBut.Visible = false;
            _exitBut.Visible = false;
        }

        public void MoveDown()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            _list[_currentSelection].Visible = false;
            // The old highlight is hidden first, so only one is visible at a time. The
            // pre-increment followed by modulo 5 wraps forward: from 4, ++ gives 5, and 5 % 5 is
            // 0, back to play.
            _currentSelection = ++_currentSelection % 5;
            _list[_currentSelection].Visible = true;
        }
        public void MoveUp()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            _list[_currentSelection].Visible = false;
            // Wraps backward without a negative modulo: from 0 the selection jumps to 4, the exit
            // entry.
            _currentSelection = _currentSelection > 0 ? _currentSelection - 1 : 4;
            _list[_currentSelection].Visible = true;
        }

        public void SELECT()
        {
            Game.Instance.SoundGroup.PlaySound("menuClick");
            // The cases follow the _list order. An index outside 0..4 would match no case and only
            // the click would play.
            switch (_currentSelection)
            {
                case 0:
                    Game.Instance.StartGame();
                    break;
                case 1:
                    ShowScores();
                    break;
                case 2:
                    _options.ToggleMenu();
                    break;
                case 3:
                    _credits.ToggleMenu();
                    break;
                case 4:
                    // In trial mode the exit entry constructs a GUIDemo instead of exiting. The
                    // new object is not stored here.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) { new GUIDemo(); }
                    else { Game.Instance.Exit(); }
                    break;
            }
        }

        public void DoNothing() { }

        #region Methods

        protected void _InitInputMap()
        {
            // All bindings apply only to the current player's index, captured when the menu is
            // built.
            int player = (int)SuicideBomber.Game.Instance.CurrentPlayer;

            InputMap globalInput = new InputMap();

            // AimUp/AimDown and, below, AltFire/Jump both move the highlight, giving two ways to
            // navigate. Fire activates the highlighted entry.
            globalInput.BindCommand(player, TorqueInputCodes.AimUp, MoveUp, null);
            globalInput.BindCommand(player, TorqueInputCodes.AimDown, MoveDown, null);
            globalInput.BindCommand(player, TorqueInputCodes.Fire, SELECT, null);

            // The movement inputs and AimLeft are bound to the no-op DoNothing.
            globalInput.BindCommand(player, TorqueInputCodes.MoveUp, DoNothing, null);
            globalInput.BindCommand(player, TorqueInputCodes.MoveDown, DoNothing, null);
            globalInput.BindCommand(player, TorqueInputCodes.MoveLeft, DoNothing, null);
            globalInput.BindCommand(player, TorqueInputCodes.MoveRight, DoNothing, null);
            globalInput.BindCommand(player, TorqueInputCodes.AimLeft, DoNothing, null);
            globalInput.BindCommand(player, TorqueInputCodes.AltFire, MoveUp, null);
            globalInput.BindCommand(player, TorqueInputCodes.Jump, MoveDown, null);

            this.InputMap = globalInput;
        }

        #endregion

        /// <summary>
        /// Has the same effect as SELECT case 1. Whether the scores dialog is shown or hidden
        /// depends on its own ToggleMenu.
        /// </summary>
        public void ShowScores()
        {
            _topScores.ToggleMenu();
        }
		#endregion Methods

        
	} // GuiMainMenu
}
