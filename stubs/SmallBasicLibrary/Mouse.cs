// Stand-in for Small Basic's library: the Mouse object, the pointer's position on the screen, read through the graphics window.
namespace Microsoft.SmallBasic.Library {
    public static class Mouse {
        public static Primitive MouseX {
            get { return GraphicsWindow.Pointer.X; }
        }

        public static Primitive MouseY {
            get { return GraphicsWindow.Pointer.Y; }
        }
    }
}
