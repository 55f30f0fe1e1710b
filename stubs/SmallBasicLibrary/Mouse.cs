// Stand-in for Small Basic's library: the Mouse object, the pointer's position on the screen.
namespace Microsoft.SmallBasic.Library {
    public static class Mouse {
        public static Primitive MouseX {
            get { return System.Windows.Forms.Cursor.Position.X; }
        }

        public static Primitive MouseY {
            get { return System.Windows.Forms.Cursor.Position.Y; }
        }
    }
}
