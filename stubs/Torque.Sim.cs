// Stand-in for Torque X's GarageGames.Torque.Sim: the process list that ticks objects, the input
// maps, the input manager, the players, and the input ids. An input event goes to the newest pushed
// map that binds it, else to the content control's map, else to the player's map that binds it.
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.Sim
{
    public interface ITickObject
    {
        void ProcessTick(Move move, float dt);

        void InterpolateTick(float k);
    }

    /// <summary>
    /// A player's input for a tick: the sticks bound with BindMove.
    /// </summary>
    public class Move
    {
        public Vector2[] Sticks = new Vector2[2];
    }

    public class ScheduledEventArguments
    {
    }

    public class ProcessList
    {
        private class Callback
        {
            public TorqueObject Owner;
            public ITickObject TickObject;
            public float Order;
        }

        private readonly List<Callback> _callbacks = new List<Callback>();

        public static ProcessList Instance { get; internal set; }

        public void AddTickCallback(TorqueObject owner, ITickObject tickObject)
        {
            AddTickCallback(owner, tickObject, 0.0f);
        }

        /// <summary>
        /// Ticks the object every tick while its owner is registered, lower order first.
        /// </summary>
        public void AddTickCallback(TorqueObject owner, ITickObject tickObject, float order)
        {
            int index = _callbacks.FindIndex(c => c.Order > order);
            Callback callback = new Callback { Owner = owner, TickObject = tickObject, Order = order };
            _callbacks.Insert(index < 0 ? _callbacks.Count : index, callback);
        }

        internal void RemoveCallbacks(TorqueObject owner)
        {
            _callbacks.RemoveAll(c => c.Owner == owner);
        }

        /// <summary>
        /// One tick: the callbacks, then each scene object moves by its velocity, then the objects
        /// marked for delete are unregistered.
        /// </summary>
        internal void Tick(float dt)
        {
            foreach (Callback callback in _callbacks.ToList())
            {
                if (callback.Owner.IsRegistered)
                {
                    callback.TickObject.ProcessTick(PlayerManager.Instance.MoveOf(callback.Owner), dt);
                }
            }
            List<TorqueObject> objects = TorqueObjectDatabase.Instance.Objects;
            foreach (T2DSceneObject sceneObject in objects.OfType<T2DSceneObject>().Where(o => !o.IsTemplate).ToList())
            {
                sceneObject.Advance(dt);
            }
            foreach (TorqueObject obj in objects.Where(o => o.MarkForDelete).ToList())
            {
                TorqueObjectDatabase.Instance.Unregister(obj);
            }
        }
    }

    public enum MoveMapTypes
    {
        LINEAR,
        LINEAR_HEAD
    }

    public class InputMap
    {
        public delegate void MakeDelegate();

        public delegate void BreakDelegate();

        public delegate void ActionDelegate(float value);

        private delegate void Binding(bool press, Vector2 stick, Player player);

        private readonly Dictionary<int, Binding> _bindings = new Dictionary<int, Binding>();

        public void BindCommand(int player, int inputId, MakeDelegate makeDelegate, BreakDelegate breakDelegate)
        {
            _bindings[_Key(player, inputId)] = (press, stick, owner) =>
            {
                if (press && makeDelegate != null)
                {
                    makeDelegate();
                }
                else if (!press && breakDelegate != null)
                {
                    breakDelegate();
                }
            };
        }

        public void BindAction(int player, int inputId, ActionDelegate actionDelegate)
        {
            _bindings[_Key(player, inputId)] = (press, stick, owner) => actionDelegate(press ? 1.0f : 0.0f);
        }

        /// <summary>
        /// A LINEAR move puts the stick into Move.Sticks[index] of the player whose map this is
        /// (of the pad's player for any other map); other move types are accepted and unread.
        /// </summary>
        public void BindMove(int player, int inputId, MoveMapTypes moveMapType, int index)
        {
            _bindings[_Key(player, inputId)] = (press, stick, owner) =>
            {
                if (moveMapType == MoveMapTypes.LINEAR)
                {
                    (owner ?? PlayerManager.Instance.GetPlayer(player)).Move.Sticks[index] = stick;
                }
            };
        }

        /// <summary>
        /// Runs the binding for that pad and input, if this map has one.
        /// </summary>
        internal bool Take(int pad, int inputId, bool press, Vector2 stick, Player owner)
        {
            Binding binding;
            if (!_bindings.TryGetValue(_Key(pad, inputId), out binding))
            {
                return false;
            }
            binding(press, stick, owner);
            return true;
        }

        private static int _Key(int player, int inputId)
        {
            return inputId * 4 + player;
        }
    }

    public class InputManager
    {
        private readonly List<InputMap> _maps = new List<InputMap>();

        public static InputManager Instance { get; internal set; }

        public void PushInputMap(InputMap map)
        {
            _maps.Add(map);
        }

        public void PopInputMap(InputMap map)
        {
            int index = _maps.LastIndexOf(map);
            if (index >= 0)
            {
                _maps.RemoveAt(index);
            }
        }

        internal void Dispatch(int pad, int inputId, bool press, Vector2 stick)
        {
            for (int i = _maps.Count - 1; i >= 0; i--)
            {
                if (_maps[i].Take(pad, inputId, press, stick, null))
                {
                    return;
                }
            }
            GUIControl content = GUICanvas.Instance.ContentControl;
            if (content != null && content.InputMap != null && content.InputMap.Take(pad, inputId, press, stick, null))
            {
                return;
            }
            foreach (Player player in PlayerManager.Instance.Players)
            {
                if (player.InputMap != null && player.InputMap.Take(pad, inputId, press, stick, player))
                {
                    return;
                }
            }
        }
    }

    public class Player
    {
        internal readonly Move Move = new Move();

        public TorqueObject ControlObject { get; set; }

        public InputMap InputMap { get; set; }
    }

    public class PlayerManager
    {
        internal readonly Player[] Players = new Player[4];

        public PlayerManager()
        {
            for (int i = 0; i < Players.Length; i++)
            {
                Players[i] = new Player { InputMap = new InputMap() };
            }
        }

        public static PlayerManager Instance { get; internal set; }

        public Player GetPlayer(int index)
        {
            return Players[index];
        }

        /// <summary>
        /// The move of the player controlling that object, or null.
        /// </summary>
        internal Move MoveOf(TorqueObject obj)
        {
            Player player = Players.FirstOrDefault(p => p.ControlObject == obj);
            return player == null ? null : player.Move;
        }
    }

    /// <summary>
    /// Pad input ids under their engine names.
    /// </summary>
    public static class InputEvent
    {
        public const int GP_A = GamePadInput.Button.A;
        public const int GP_B = GamePadInput.Button.B;
        public const int GP_X = GamePadInput.Button.X;
        public const int GP_Y = GamePadInput.Button.Y;
        public const int GP_START = GamePadInput.Button.Start;
        public const int GP_BACK = GamePadInput.Button.Back;
        public const int GP_LSTICK = 1 << 16;
        public const int GP_RSTICK = 1 << 17;
    }

    /// <summary>
    /// Pad input ids under the names of their uses.
    /// </summary>
    public static class TorqueInputCodes
    {
        public const int Fire = GamePadInput.Button.A;
        public const int AltFire = GamePadInput.Button.X;
        public const int Jump = GamePadInput.Button.Y;
        public const int AimUp = GamePadInput.Button.DPadUp;
        public const int AimDown = GamePadInput.Button.DPadDown;
        public const int AimLeft = GamePadInput.Button.DPadLeft;
        public const int MoveUp = GamePadInput.Button.Up;
        public const int MoveDown = GamePadInput.Button.Down;
        public const int MoveLeft = GamePadInput.Button.Left;
        public const int MoveRight = GamePadInput.Button.Right;
    }
}

namespace GarageGames.Torque.Platform
{
    /// <summary>
    /// The pad's input ids, distinct powers of two. Up, Down, Left and Right are the left stick
    /// pushed past half way.
    /// </summary>
    public static class GamePadInput
    {
        public static class Button
        {
            public const int DPadUp = 1;
            public const int DPadDown = 2;
            public const int DPadLeft = 4;
            public const int DPadRight = 8;
            public const int Start = 16;
            public const int Back = 32;
            public const int A = 1024;
            public const int B = 2048;
            public const int X = 4096;
            public const int Y = 8192;
            public const int Up = 1 << 18;
            public const int Down = 1 << 19;
            public const int Left = 1 << 20;
            public const int Right = 1 << 21;
        }
    }
}
