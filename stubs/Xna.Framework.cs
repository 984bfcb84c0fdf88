// Stand-in for XNA 3.1's Microsoft.Xna.Framework (Vector2, PlayerIndex, Rectangle, Game, GameWindow,
// GameComponent) and Microsoft.Xna.Framework.Graphics (Color). No window and no graphics device: the
// game's window is a fixed 1280 x 720 layout, and the frame loop lives in TorqueGame.Run.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 2D vector of two floats.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero
        {
            get { return new Vector2(0, 0); }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            float dx = a.X - b.X;
            float dy = a.Y - b.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator -(Vector2 a)
        {
            return new Vector2(-a.X, -a.Y);
        }

        public static Vector2 operator *(Vector2 a, float scale)
        {
            return new Vector2(a.X * scale, a.Y * scale);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public bool Equals(Vector2 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y);
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + "}";
        }
    }

    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// The window: always the 1280 x 720 layout the game draws for 720p.
    /// </summary>
    public class GameWindow
    {
        public Rectangle ClientBounds
        {
            get { return new Rectangle(0, 0, 1280, 720); }
        }
    }

    public class GameComponent
    {
        public GameComponent(Game game)
        {
        }
    }

    /// <summary>
    /// The game's base: its window, its components and the request to exit. TorqueGame runs it.
    /// </summary>
    public class Game
    {
        private readonly GameWindow _window = new GameWindow();
        private readonly List<GameComponent> _components = new List<GameComponent>();

        public GameWindow Window
        {
            get { return _window; }
        }

        public List<GameComponent> Components
        {
            get { return _components; }
        }

        /// <summary>
        /// True once Exit was called; the frame loop stops after the current frame.
        /// </summary>
        protected internal bool IsExiting { get; set; }

        public void Exit()
        {
            IsExiting = true;
        }

        protected virtual void BeginRun()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public static Color White
        {
            get { return new Color { R = 255, G = 255, B = 255, A = 255 }; }
        }
    }
}
