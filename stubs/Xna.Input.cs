// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input (GamePad). No pad is read: the four pads are
// the ones typed on standard input (see TorqueGame), and a typed button reads as pressed for the one
// frame it was typed in.
using GarageGames.Torque.Platform;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    public static class GamePad
    {
        /// <summary>
        /// The input ids pressed on each pad this frame, set by the typed input.
        /// </summary>
        internal static int[] _pressed = new int[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState(_pressed[(int)playerIndex]);
        }
    }

    public struct GamePadState
    {
        private readonly int _pressed;

        internal GamePadState(int pressed)
        {
            _pressed = pressed;
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(_pressed); }
        }
    }

    public struct GamePadButtons
    {
        private readonly int _pressed;

        internal GamePadButtons(int pressed)
        {
            _pressed = pressed;
        }

        public ButtonState A
        {
            get { return _Read(GamePadInput.Button.A); }
        }

        public ButtonState Start
        {
            get { return _Read(GamePadInput.Button.Start); }
        }

        private ButtonState _Read(int id)
        {
            return (_pressed & id) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
