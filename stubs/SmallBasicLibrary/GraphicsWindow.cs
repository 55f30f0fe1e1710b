// Stand-in for Small Basic's library: the GraphicsWindow object, a Windows Forms window on its own UI thread.
// The program draws into an image; the window repaints from it when it has changed.
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library {
    public static class GraphicsWindow {
        static readonly object sync = new object();
        static Canvas window;
        static Thread thread;
        static Bitmap image = new Bitmap(640, 480);
        static Graphics graphics = Graphics.FromImage(image);
        static Point origin;
        static bool changed;
        static string fontName = "Tahoma";
        static float fontSize = 12;
        static bool fontBold;
        static Font font;
        static readonly SolidBrush brush = new SolidBrush(Color.Black);

        sealed class Canvas : Form {
            protected override void OnPaintBackground(PaintEventArgs e) {
            }

            protected override void OnPaint(PaintEventArgs e) {
                lock (sync) {
                    e.Graphics.DrawImageUnscaled(image, 0, 0);
                }
            }
        }

        public static Primitive Width {
            get { Show(); return image.Width; }
            set { Resize(value.Value, image.Height); }
        }

        public static Primitive Height {
            get { Show(); return image.Height; }
            set { Resize(image.Width, value.Value); }
        }

        public static Primitive Left {
            get { Show(); return origin.X; }
        }

        public static Primitive Top {
            get { Show(); return origin.Y; }
        }

        // The pointer is read on the window's thread, which alone talks to the display.
        internal static Point Pointer {
            get { Show(); return (Point)window.Invoke((Func<Point>)(() => Cursor.Position)); }
        }

        public static Primitive FontName {
            set { fontName = value.ToString(); font = null; }
        }

        public static Primitive FontSize {
            set { fontSize = (float)value.Value; font = null; }
        }

        public static Primitive FontBold {
            set { fontBold = Primitive.ConvertToBoolean(value); font = null; }
        }

        public static Primitive BrushColor {
            set {
                var text = value.ToString();
                int rgb;
                // This reads only #RRGGBB text, and anything else paints black. Small Basic also
                // takes colour names such as Red.
                brush.Color = text.Length == 7 && text[0] == '#' && int.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, null, out rgb)
                    ? Color.FromArgb(255, Color.FromArgb(rgb)) : Color.Black;
            }
        }

        public static void Clear() {
            Draw(g => g.Clear(Color.White));
        }

        public static void DrawBoundText(Primitive x, Primitive y, Primitive width, Primitive text) {
            if (font == null) {
                font = new Font(fontName, fontSize, fontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            }
            Draw(g => g.DrawString(text.ToString(), font, brush, new RectangleF((float)x.Value, (float)y.Value, (float)width.Value, image.Height)));
        }

        public static void FillEllipse(Primitive x, Primitive y, Primitive width, Primitive height) {
            Draw(g => g.FillEllipse(brush, (float)x.Value, (float)y.Value, (float)width.Value, (float)height.Value));
        }

        internal static void WaitUntilClosed() {
            if (thread != null) {
                thread.Join();
            }
        }

        static void Draw(Action<Graphics> draw) {
            Show();
            lock (sync) {
                draw(graphics);
                changed = true;
            }
        }

        static void Resize(decimal width, decimal height) {
            Show();
            lock (sync) {
                image = new Bitmap((int)width, (int)height);
                graphics = Graphics.FromImage(image);
                graphics.Clear(Color.White);
            }
            window.BeginInvoke((Action)(() => window.ClientSize = image.Size));
        }

        static void Show() {
            if (window != null) {
                return;
            }
            var shown = new ManualResetEvent(false);
            thread = new Thread(() => {
                window = new Canvas { ClientSize = image.Size, Text = "Small Basic" };
                EventHandler moved = (sender, e) => origin = window.PointToScreen(Point.Empty);
                window.Move += moved;
                window.Shown += (sender, e) => { moved(sender, e); shown.Set(); };
                window.FormClosed += (sender, e) => Environment.Exit(0);
                var timer = new System.Windows.Forms.Timer { Interval = 15 };
                timer.Tick += (sender, e) => {
                    if (changed) {
                        changed = false;
                        window.Invalidate();
                    }
                };
                timer.Start();
                Application.Run(window);
            });
            thread.IsBackground = true;
            thread.Start();
            shown.WaitOne();
        }
    }
}
