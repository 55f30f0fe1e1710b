// Stand-in for Small Basic's library: what a program needs at its start and its end.
namespace Microsoft.SmallBasic.Library.Internal {
    public static class SmallBasicApplication {
        public static void BeginProgram() {
            // Nothing is needed before the graphics window is first used; it is shown then.
        }

        public static void EndProgram() {
            GraphicsWindow.WaitUntilClosed();
        }
    }
}
