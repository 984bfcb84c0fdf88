// Stand-in for Torque X's GarageGames.Torque.GUI (canvas, controls, bitmaps, texts, splash screens,
// styles) and GarageGames.Torque.MathUtil (RectangleF). Nothing is drawn and no bitmap or font is
// loaded: the canvas prints the screen instead, as text, whenever it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarageGames.Torque.MathUtil
{
    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}

namespace GarageGames.Torque.GUI
{
    public interface IGUIScreen
    {
    }

    public enum CustomColor
    {
        ColorBase
    }

    public delegate void GUIWakeDelegate(GUIControl control);

    public delegate void OnSplashFinished();

    public class GUIStyle
    {
        public bool Focusable { get; set; }

        public bool PreserveAspectRatio { get; set; }

        public bool IsOpaque { get; set; }
    }

    public class GUIBitmapStyle : GUIStyle
    {
        public bool SizeToBitmap { get; set; }
    }

    public class GUITextStyle : GUIStyle
    {
        private readonly Dictionary<CustomColor, Color> _textColor = new Dictionary<CustomColor, Color>();

        public string FontType { get; set; }

        public Dictionary<CustomColor, Color> TextColor
        {
            get { return _textColor; }
        }

        public bool SizeToText { get; set; }
    }

    public class GUISplashStyle : GUIStyle
    {
        public string Bitmap { get; set; }

        public float FadeInSec { get; set; }

        public float FadeWaitSec { get; set; }

        public float FadeOutSec { get; set; }
    }

    public class GUIControl
    {
        private GUIControl _folder;
        internal readonly List<GUIControl> Children = new List<GUIControl>();

        public GUIControl()
        {
            Visible = true;
        }

        public string Name { get; set; }

        public GUIStyle Style { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Size { get; set; }

        public RectangleF Bounds
        {
            get { return new RectangleF(Position.X, Position.Y, Size.X, Size.Y); }
            set
            {
                Position = new Vector2(value.X, value.Y);
                Size = new Vector2(value.Width, value.Height);
            }
        }

        public bool Visible { get; set; }

        public int Layer { get; set; }

        public bool FocusOnWake { get; set; }

        public InputMap InputMap { get; set; }

        public GUIWakeDelegate OnGUIWake { get; set; }

        /// <summary>
        /// The control this one is a child of; the canvas for a pushed dialog.
        /// </summary>
        public GUIControl Folder
        {
            get { return _folder; }
            set
            {
                if (_folder != null)
                {
                    _folder.Children.Remove(this);
                }
                _folder = value;
                if (_folder != null)
                {
                    _folder.Children.Add(this);
                }
            }
        }

        public virtual void OnRender(Vector2 offset, RectangleF updateRect)
        {
        }

        /// <summary>
        /// The printed line for this control, or null for one that shows nothing itself.
        /// </summary>
        internal virtual string Describe()
        {
            return null;
        }

        internal void Print(StringBuilder screen)
        {
            if (!Visible)
            {
                return;
            }
            string line = Describe();
            if (line != null)
            {
                screen.Append("  ").AppendLine(line);
            }
            foreach (GUIControl child in Children)
            {
                child.Print(screen);
            }
        }

        internal static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        internal static string DescribeBitmap(string bitmap, Vector2 position, Vector2 size)
        {
            return "bitmap " + bitmap + " at " + Number(position.X) + "," + Number(position.Y) + " size " + Number(size.X) + "x" + Number(size.Y);
        }
    }

    public class GUIBitmap : GUIControl
    {
        public string Bitmap { get; set; }

        internal override string Describe()
        {
            return DescribeBitmap(Bitmap, Position, Size);
        }
    }

    public class GUIText : GUIControl
    {
        public string Text { get; set; }

        internal override string Describe()
        {
            return "text " + Text;
        }
    }

    public class GUISceneview : GUIControl
    {
    }

    /// <summary>
    /// Shows its style's bitmap for FadeInSec + FadeWaitSec + FadeOutSec from when it becomes the
    /// content control, then calls OnFadeFinished once.
    /// </summary>
    public class GUISplash : GUIControl
    {
        internal int FramesShown;

        public OnSplashFinished OnFadeFinished { get; set; }

        internal override string Describe()
        {
            return DescribeBitmap(((GUISplashStyle)Style).Bitmap, Position, Size);
        }

        internal void Advance(float frameTime)
        {
            GUISplashStyle style = (GUISplashStyle)Style;
            float seconds = style.FadeInSec + style.FadeWaitSec + style.FadeOutSec;
            FramesShown++;
            if (FramesShown == (int)Math.Round(seconds / frameTime) && OnFadeFinished != null)
            {
                OnFadeFinished();
            }
        }
    }

    public class GUICanvas : GUIControl
    {
        private readonly Dictionary<string, GUIControl> _shown = new Dictionary<string, GUIControl>();
        private string _lastPrint;

        public static GUICanvas Instance { get; internal set; }

        internal GUIControl ContentControl { get; private set; }

        public void SetContentControl(GUIControl control)
        {
            ContentControl = control;
            if (control.Name != null)
            {
                _shown[control.Name] = control;
            }
            if (control.OnGUIWake != null)
            {
                control.OnGUIWake(control);
            }
        }

        /// <summary>
        /// Shows again the control that was shown before under that name.
        /// </summary>
        public void SetContentControl(string name)
        {
            SetContentControl(_shown[name]);
        }

        /// <summary>
        /// The layer is ignored in this stub and dialogs are printed in the order pushed, unlike
        /// Torque X, which uses the layer to order the dialogs it shows.
        /// </summary>
        public void PushDialogControl(GUIControl dialog, int layer)
        {
            dialog.Folder = this;
        }

        public void PopDialogControl(GUIControl dialog)
        {
            dialog.Folder = null;
        }

        /// <summary>
        /// The end of a frame: splash fades advance, the content control and each dialog render,
        /// and the screen is printed if it differs from the last print.
        /// </summary>
        internal void EndFrame(float frameTime)
        {
            GUISplash splash = ContentControl as GUISplash;
            if (splash != null)
            {
                splash.Advance(frameTime);
            }
            RectangleF screenRect = new RectangleF(0, 0, 1280, 720);
            List<GUIControl> rendered = new List<GUIControl>(Children);
            rendered.Insert(0, ContentControl);
            foreach (GUIControl control in rendered.Where(c => c != null))
            {
                control.OnRender(Vector2.Zero, screenRect);
            }
            StringBuilder screen = new StringBuilder();
            if (ContentControl != null)
            {
                screen.AppendLine("screen " + (ContentControl.Name ?? ContentControl.GetType().Name));
                ContentControl.Print(screen);
            }
            foreach (GUIControl dialog in Children)
            {
                screen.AppendLine("dialog");
                dialog.Print(screen);
            }
            string print = screen.ToString();
            if (print != _lastPrint)
            {
                Console.Write(print);
                _lastPrint = print;
            }
        }
    }
}
