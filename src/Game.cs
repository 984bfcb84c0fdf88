using System;
using System.Collections.Generic;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.SceneGraph;
using GarageGames.Torque.Materials;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using System.Xml.Serialization;
using GarageGames.Torque.Debugging;

namespace SuicideBomber
{
    /// <summary>
    ///  The Game class is the main class for the game, serving both as the 
    /// connection to all of the services in Torque and the holder of all of
    /// the game's code.
    /// </summary>
    public class Game : TorqueGame
    {
        /// <summary>
        /// Serializable and public fields so XmlSerializer can write and read the list as
        /// highscores.xml.
        /// </summary>
        [Serializable()]
        public struct HighScoreData
        {
            public string PlayerName;

            public int Score;

            public int Level;
        }

        /// <summary>
        /// Kept at exactly 10 entries in descending score order; SaveHighScores relies on indexing
        /// 0 to 9 and removing index 10.
        /// </summary>
        public static System.Collections.Generic.List<HighScoreData> HighScores;

        private static Game _myGame;
        /// <summary>
        /// Cached once chosen, so later loads and saves skip the device selector.
        /// </summary>
        public static StorageDevice StorageDevice = null;
        public System.Random ggRandom = new Random();
        public int Score { get; set; }
        public int BaseHealth { get; set; }
        public int LevelScore { get; set; }
        public int LaunchCount { get; set; }
        public int KillCount { get; set; }
        public int LevelCount { get; set; }
        public int DeathCount { get; set; }
        public int CurrentLevel { get; set; }
        public GUIWaveDialog _waveDialog;
        public GUIExitDialog _exitDialog;
        //Player related variables
        public PlayerIndex CurrentPlayer { get; set; }
        public string CurrentPlayerName { get; set; }

        private string[] defaultNames;
        private int[] defaultScores;
        private int[] defaultLevels;
        public int LevelCountDown { get; set; }
        public bool GameOver { get; set; }
        public float SFXVol { get; set; }
        public float MusicVol { get; set; }
        public float turretWin { get; set; }

        public string[] BaseLinks;
        public int[] BaseLinksKeys;

        /// <summary>
        /// The three default arrays line up by index and each holds 10 entries, matching the table
        /// size used everywhere else.
        /// </summary>
        public Game()
        {            defaultNames = new string[10] {"Red Falcon", "Iron Mole", "Blue Comet",
            "Sandy Dune", "Night Owl", "Green Tiger", "Stone Fox", "Quick Otter", "Silver Hawk", "Lucky Crow"};
            defaultScores = new int[10] { 500000, 450000, 400000, 350000, 300000, 250000, 200000,
            150000, 100000, 35000};
            defaultLevels = new int[10] { 10, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
        }

        /// <summary>
        /// Singleton-safe global access for common functions.
        /// </summary>
        public static Game Instance
        {
            get { return _myGame; }
        }

        public static void Main()
        {
            _myGame = new Game();
            _myGame.Run();
        }
        public void InitHighScores()
        {
            HighScores = new System.Collections.Generic.List<HighScoreData>();
            HighScoreData e;
            // The defaults are always filled first, so the table still has 10 entries if loading
            // finds no file or no device.
            for (int i = 0; i < 10; i++) // fill in default scores
            {
                e.PlayerName = defaultNames[i];
                e.Score = defaultScores[i];
                e.Level = defaultLevels[i];
                HighScores.Add(e);
            }

            // Trial mode never touches storage and keeps the default table.
            if (!Guide.IsTrialMode)
            {
                LoadHighScores();
            }

        }

        /// <summary>
        /// Code to enable sound
        /// </summary>
        private SoundGroup _soundGroup;
        public SoundGroup SoundGroup
        {
            get { return _soundGroup; }
        }
        protected override void BeginRun()
        {
            base.BeginRun();
            // initialize gamer play services
            Components.Add(new GamerServicesComponent(this));

            // Sounds
            _InitializeSound();

            // initialize
            LevelCount = 8;

            // Set the initial volume
            AudioCategory musicCategory = Engine.SFXDevice.GetCategory("Music");
            musicCategory.SetVolume(0.5f);
            // The stored volumes mirror the category volumes so the UI starts in sync with the
            // audio.
            MusicVol = 0.5f;
            Engine.SFXDevice.GetCategory("SFX").SetVolume(0.7f);
            SFXVol = 0.7f;
            // start Epic Music
            _soundGroup.PlaySound("EpicMusic");

            // Show the sample splash screen
            GUISplashScreen splashScreen = new GUISplashScreen();

            GUICanvas.Instance.SetContentControl(splashScreen);
        }

        public void ggSplash()
        {
            // Show the sample splash screen
            GGSplashScreen ggSplashScreen = new GGSplashScreen();

            GUICanvas.Instance.SetContentControl(ggSplashScreen);
        }
        public void start2play()
        {
            StartPlay startPlay = new StartPlay();
            GUICanvas.Instance.SetContentControl(startPlay);
            // Must run before StartGame, because InitGame calls MixBaseLinks, which writes into
            // these arrays.
            InitBaseLinks();
        }
        /// <summary>
        /// Show the start menu.
        /// </summary>
        public void ShowMainMenu()
        {
            // Scores are handled before the level is unloaded, while Score and CurrentLevel
            // still hold the finished game's values.
            doTheScores();
            UnloadLevel();
            // A time scale of 0 freezes simulation behind the menu.
            Engine.GameTimeScale = 0.0f;
            GuiMainMenu mainMenu = new GuiMainMenu();
            GUICanvas.Instance.SetContentControl(mainMenu);
            if (Guide.IsTrialMode && CurrentLevel == 4)
            {
                GUIDemo _GUIDemo1 = new GUIDemo();
            }
        }

        public void StartGame()
        {
            // Resets counters before the level loads so scene objects start from clean values.
            InitGame();
            // Start the game
            Engine.GameTimeScale = 1.0f;

            // Load the level and show the game gui
            LoadLevel();
            GuiPlay playGUI = new GuiPlay();
            GUICanvas.Instance.SetContentControl(playGUI);
            _waveDialog = new GUIWaveDialog();
            // Toggled right after creation, presumably to begin in the hidden state; each toggle
            // flips the visibility.
            _waveDialog.ToggleMenu();
            _exitDialog = new GUIExitDialog();
            _exitDialog.ToggleMenu();
        }

        public void InitGame()
        {
            // Initialize the score to 0
            Score = 0;
            BaseHealth = 1000;
            LevelScore = 0;
            LaunchCount = 0;
            KillCount = 0;
            LevelCount = 10;
            DeathCount = 0;
            CurrentLevel = 0;
            GameOver = false;
            MixBaseLinks();
        }

        /// <summary>
        /// Load the level.
        /// </summary>
        public void LoadLevel()
        {
            SceneLoader.Load("data\\levels\\levelData.txscene");
        }

        /// <summary>
        /// Unload the level.
        /// </summary>
        public void UnloadLevel()
        {
           SceneLoader.UnloadLastScene();
        }

        public void OnSceneLoaded(string sceneFile, TorqueSceneData scene)
        {
            GUICanvas.Instance.SetContentControl("GuiPlay");
        }

        public void OnSceneUnloaded(string sceneFile, TorqueSceneData scene)
        {
            GUICanvas.Instance.SetContentControl("GuiMainMenu");

        }

        public void doTheScores()
        {
                // Get the Gamertag for the current player
                Gamer currentGamer = Gamer.SignedInGamers[CurrentPlayer];
                if (currentGamer != null)
                {
                    CurrentPlayerName = currentGamer.Gamertag;
                }
                // A zero score reloads the defaults and saved table instead of recording an entry.
                if (Score == 0) // re run game was over, no score to count
                {
                    InitHighScores(); // reset defaults
                }
                else
                    if (!Guide.IsTrialMode)
                    {
                        SaveHighScores();
                    }
            
        }
        public void NextLevel() // when win level
        {
            // get next target score
            Engine.GameTimeScale = 1.0f;
            CurrentLevel ++; // increase level
            LevelScore = 0;
            KillCount = 0;
            DeathCount = 0;
            LaunchCount = 0;
            // Grows the level target by twice the new level, capped at 50; starting from 10, level
            // 1 gives 12, level 2 gives 16 and level 3 gives 22.
            LevelCount = Math.Min(LevelCount + ((CurrentLevel ) * 2),50) ;
            LevelCountDown = 0;
            // reset base
            DestructibleComponent theirDestructible = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("fort").Components.FindComponent<DestructibleComponent>();
            theirDestructible.IncreaseHealth(1000);
            BaseHealth = 1000;
            if (CurrentLevel > 4)
            {
                // Picks a point between 10 and two thirds of LevelCount; with LevelCount 50 that
                // is 10 to 33. Random.Next throws if the upper bound falls below 10.
                turretWin = ggRandom.Next(10,LevelCount-LevelCount/3); // begin introducing player defence ai close to end
            }
            AILauncherComponent _lComponent = null;
            T2DSceneObject _templateObject;

            //jeeps
            // set up defaults
            _templateObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("JeepLauncherTemplate");
            if (_templateObject != null)
            {
                _lComponent = _templateObject.Components.FindComponent<AILauncherComponent>();
            }
            if (_lComponent != null)
            {
                // Changes apply to the launcher templates, so they affect launchers cloned after
                // this point. For jeeps, level 3 gives 21, capped at 35.
                _lComponent.LaunchRate = Math.Min(15 + (CurrentLevel * 2),35);
            }

            // Tanks
            _lComponent = null;
            _templateObject = null;

            // set up defaults
            _templateObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tankLauncherTemplate");
            if (_templateObject != null)
            {
                _lComponent = _templateObject.Components.FindComponent<AILauncherComponent>();
            }
            if (_lComponent != null)
            {
                // For tanks, level 1 gives 4, capped at 25.
                _lComponent.LaunchRate = Math.Min(2 + (CurrentLevel * 2),25);
            }
            
            if (CurrentLevel > 4)
            {
                _lComponent = null;
                _templateObject = null;

                // set up defaults
                _templateObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("heliLauncherTemplate");
                if (_templateObject != null)
                {
                    _lComponent = _templateObject.Components.FindComponent<AILauncherComponent>();
                }
                if (_lComponent != null)
                {
                    // Helicopters start at level 5 with rate 2, capped at 20.
                    _lComponent.LaunchRate = Math.Min((CurrentLevel - 4) * 2, 20);
                }
            }
            if (CurrentLevel > 9)
            {
                _lComponent = null;
                _templateObject = null;

                // set up defaults
                _templateObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("truckLauncherTemplate");
                if (_templateObject != null)
                {
                    _lComponent = _templateObject.Components.FindComponent<AILauncherComponent>();
                }
                if (_lComponent != null)
                {
                    // Trucks start at level 10 with rate 2, capped at 15.
                    _lComponent.LaunchRate = Math.Min((CurrentLevel - 9) * 2, 15);
                }
            }

        }

        public static void LoadHighScores()
        {
            // Open the file holding the highscores
            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                // If the storage device has already been selected, run the callback without reselecting
                LoadHighScoresCallback(null);
            }
            else
            {
                // Accessing a device returns control back to our app (doesn't block),
                // which means we need to pass off the continuation of our app to a callback method
                Guide.BeginShowStorageDeviceSelector(LoadHighScoresCallback, null);
            }
        }

        private static void LoadHighScoresCallback(IAsyncResult result)
        {
            // A null result means a direct call with a device already chosen.
            if (result != null && result.IsCompleted)
            {
                StorageDevice = Guide.EndShowStorageDeviceSelector(result);
            }

            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                // Loading and saving must use the same container and file names.
                using (StorageContainer container = StorageDevice.OpenContainer("EnemyGateScores"))
                {
                    string filename = Path.Combine(container.Path, "highscores.xml");
                    // Open the file holding the highscores
                    if (File.Exists(filename))
                    {
                        using (FileStream fileStream = File.Open(
                            filename, FileMode.Open))
                        {
                            // Attempt to deserialize the highscores stored on our file
                            XmlSerializer serializer = new XmlSerializer(
                                typeof(List<HighScoreData>));
                            // Replaces the defaults completely; the saved list is trusted to hold
                            // at least 10 entries.
                            HighScores = (List<HighScoreData>)serializer.Deserialize(fileStream);
                        }
                    }
                }
            }
        }

        private static void SaveHighScores()
        {
            // Add the new high scores to our list, and remove the outdated ones
            HighScoreData newScore;
            newScore.PlayerName = Instance.CurrentPlayerName;
            newScore.Score = Instance.Score;
            newScore.Level = Instance.CurrentLevel;
            // Inserts before the first lower score, so ties keep the older entry ahead; a score at
            // or below all 10 is dropped, but the file is still saved.
            for (int i = 0; i < 10; i++)
            {
                if (newScore.Score > HighScores[i].Score)
                {
                    HighScores.Insert(i,newScore);
                    // Drops the entry pushed down to 11th place, keeping the table at 10.
                    HighScores.RemoveAt(10);
                    break;
                }
            }
            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                // If the storage device has already been selected, run the callback without reselecting
                SaveHighScoresCallback(null);
            }
            else
            {
                // Accessing a device returns control back to our app (doesn't block),
                // which means we need to pass off the continuation of our app to a callback method
                Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallback, null);
            }
        }

        private static void SaveHighScoresCallback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                StorageDevice = Guide.EndShowStorageDeviceSelector(result);
            }

            if (StorageDevice != null && StorageDevice.IsConnected)
            {
                using (StorageContainer container = StorageDevice.OpenContainer("EnemyGateScores"))
                {
                    string filename = Path.Combine(container.Path, "highscores.xml");
                        // File.Create overwrites the previous file, so the whole table is
                        // rewritten every time.
                        using (FileStream fileStream = File.Create(filename))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));
                            serializer.Serialize(fileStream, HighScores);
                        }
                }
            }
        }
        // call to save a score
        public void SaveAScore()
        {
            SaveHighScores();
        }
        protected void _InitializeSound()
        {
            // obtain soundgroups
            _soundGroup = SoundManager.Instance.RegisterSoundGroup("Sounds", "data/sfx/Wave Bank.xwb", "data/sfx/Sound Bank.xsb");
        }
        public void InitBaseLinks()
        {
            // step 1 initialize the baselinks to match their key
            BaseLinksKeys = new int[9];
            BaseLinks = new string[9];
            for (int _s = 0;_s < 9; _s++)
            {
                BaseLinksKeys[_s] = _s;
                BaseLinks[_s] = "LinkPoint"+_s;
            }

            }
        public void MixBaseLinks()
        {
            // step 2 mix the points by giving them a random key once in the level.
            for (int _s = 0;_s < 9; _s++)
            {
                // Random keys from 1 to 99; sorting pairs the names with the keys, so the name
                // order is shuffled. Duplicate keys leave their names in an arbitrary relative
                // order.
                BaseLinksKeys[_s] = ggRandom.Next(1,100);
                BaseLinks[_s] = "LinkPoint"+_s;
            }
            Array.Sort(BaseLinksKeys, BaseLinks);
            // After the shuffle, the name that lands last is cleared, so only 8 link points are
            // used in a level.
            BaseLinks[8] = null; // reset last points name;
        }
    
    }
}
