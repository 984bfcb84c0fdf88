using GarageGames.Torque.Platform;

namespace SuicideBomber
{
    /// <summary>
    /// The game's own command table: each command is the input id of the pad control that gives
    /// it.
    /// </summary>
    public static class InputCommand
    {
        public const int Fire = GamePadInput.Button.A;
        public const int FireWeapon = GamePadInput.Button.A;
        public const int ToggleGameScreen = GamePadInput.Button.B;
        public const int LaunchBomb = GamePadInput.Button.X;
        public const int Jump = GamePadInput.Button.Y;
        public const int closeApp = GamePadInput.Button.Back;
        public const int Up = GamePadInput.Button.DPadUp;
        public const int Down = GamePadInput.Button.DPadDown;
        public const int Left = GamePadInput.Button.DPadLeft;
        public const int Right = GamePadInput.Button.DPadRight;
        public const int Thrust = GamePadInput.Button.Up;
    }
}
