// Stand-in for Torque X's GarageGames.Torque.XNA (TorqueGame, TorqueEngineComponent). There is no
// window, renderer or pad: TorqueGame.Run runs frames of 1/60 s of game time, reads the pads from
// typed commands on standard input, and prints the screen (see GUICanvas) instead of drawing it.
// Nothing reads the wall clock, so the same input always prints the same screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GarageGames.Torque.Core;
using GarageGames.Torque.Core.Xml;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace GarageGames.Torque.XNA
{
    public class TorqueEngineComponent
    {
        public TorqueEngineComponent()
        {
            GameTimeScale = 1.0f;
            SFXDevice = new AudioEngine();
        }

        public float GameTimeScale { get; set; }

        public AudioEngine SFXDevice { get; private set; }
    }

    public class TorqueGame : Microsoft.Xna.Framework.Game
    {
        private const float FrameTime = 1.0f / 60.0f;

        public TorqueEngineComponent Engine { get; private set; }

        public TorqueSceneLoader SceneLoader { get; private set; }

        /// <summary>
        /// Sets up fresh engine state, calls BeginRun, then runs frames until Exit is called or the
        /// typed input ends.
        /// </summary>
        public void Run()
        {
            Engine = new TorqueEngineComponent();
            SceneLoader = new TorqueSceneLoader();
            GUICanvas.Instance = new GUICanvas();
            TorqueObjectDatabase.Instance = new TorqueObjectDatabase();
            ProcessList.Instance = new ProcessList();
            InputManager.Instance = new InputManager();
            PlayerManager.Instance = new PlayerManager();
            TorqueEventManager.Instance = new TorqueEventManager();
            SoundManager.Instance = new SoundManager();
            Guide.IsTrialMode = true;
            Gamer.SignedInGamers = new GamerCollection();
            IsExiting = false;

            BeginRun();
            TypedInput input = new TypedInput(Console.In);
            while (!IsExiting && input.NextFrame())
            {
                if (Engine.GameTimeScale > 0)
                {
                    ProcessList.Instance.Tick(FrameTime * Engine.GameTimeScale);
                }
                GUICanvas.Instance.EndFrame(FrameTime);
            }
        }
    }

    /// <summary>
    /// The pads, read from one typed command a line: "[pad] a|b|x|y|start|back|up|down|left|right"
    /// presses a button for one frame, "[pad] stick X Y" holds the left stick, "wait N" lets N
    /// frames pass. The pad is 1-4, pad 1 when left out.
    /// </summary>
    internal class TypedInput
    {
        private static readonly Dictionary<string, int> _buttons = new Dictionary<string, int>
        {
            { "a", GamePadInput.Button.A }, { "b", GamePadInput.Button.B },
            { "x", GamePadInput.Button.X }, { "y", GamePadInput.Button.Y },
            { "start", GamePadInput.Button.Start }, { "back", GamePadInput.Button.Back },
            { "up", GamePadInput.Button.DPadUp }, { "down", GamePadInput.Button.DPadDown },
            { "left", GamePadInput.Button.DPadLeft }, { "right", GamePadInput.Button.DPadRight }
        };

        private static readonly int[] _stickButtons =
        {
            GamePadInput.Button.Up, GamePadInput.Button.Down, GamePadInput.Button.Left, GamePadInput.Button.Right
        };

        private readonly TextReader _reader;
        private readonly List<int[]> _releases = new List<int[]>();
        private readonly int[] _stickHeld = new int[4];
        private int _waitFrames;

        public TypedInput(TextReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Starts a frame: releases last frame's buttons and takes the next command if it is time
        /// for one. False when the input has ended.
        /// </summary>
        public bool NextFrame()
        {
            GamePad._pressed = new int[4];
            foreach (int[] release in _releases)
            {
                InputManager.Instance.Dispatch(release[0], release[1], false, Vector2.Zero);
            }
            _releases.Clear();
            if (_waitFrames > 0)
            {
                _waitFrames--;
                return true;
            }
            string line = _reader.ReadLine();
            if (line == null)
            {
                return false;
            }
            string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            int pad = 0;
            int first = 0;
            if (words.Length > 1 && words[0].Length == 1 && words[0][0] >= '1' && words[0][0] <= '4')
            {
                pad = words[0][0] - '1';
                first = 1;
            }
            int button;
            int frames;
            float x;
            float y;
            if (_buttons.TryGetValue(words[first], out button) && words.Length == first + 1)
            {
                GamePad._pressed[pad] |= button;
                InputManager.Instance.Dispatch(pad, button, true, Vector2.Zero);
                _releases.Add(new[] { pad, button });
            }
            else if (words[first] == "wait" && words.Length == first + 2 && int.TryParse(words[first + 1], out frames))
            {
                _waitFrames = Math.Max(frames - 1, 0);
            }
            else if (words[first] == "stick" && words.Length == first + 3
                && float.TryParse(words[first + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[first + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                _Stick(pad, new Vector2(x, y));
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
            }
            return true;
        }

        /// <summary>
        /// Moves the left stick, and presses or releases the stick directions it crosses half way.
        /// </summary>
        private void _Stick(int pad, Vector2 stick)
        {
            InputManager.Instance.Dispatch(pad, InputEvent.GP_LSTICK, true, stick);
            bool[] held = { stick.Y > 0.5f, stick.Y < -0.5f, stick.X < -0.5f, stick.X > 0.5f };
            for (int i = 0; i < _stickButtons.Length; i++)
            {
                int bit = _stickButtons[i];
                if (held[i] != ((_stickHeld[pad] & bit) != 0))
                {
                    _stickHeld[pad] ^= bit;
                    InputManager.Instance.Dispatch(pad, bit, held[i], stick);
                }
            }
        }
    }
}
