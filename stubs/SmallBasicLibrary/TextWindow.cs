// Stand-in for Small Basic's library: the TextWindow object, on the program's console.
using System;

namespace Microsoft.SmallBasic.Library {
    public static class TextWindow {
        static bool visible;

        public static void WriteLine(Primitive data) {
            visible = true;
            Console.WriteLine(data);
        }

        public static void Clear() {
            if (!Console.IsOutputRedirected) {
                Console.Clear();
            }
        }

        public static void PauseIfVisible() {
            if (visible) {
                Console.ReadKey(true);
            }
        }
    }
}
