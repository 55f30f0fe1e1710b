// Stand-in for Small Basic's library: the Array object, with the member that Program.cs calls.
namespace Microsoft.SmallBasic.Library {
    public static class Array {
        public static Primitive GetItemCount(Primitive array) {
            return array.Count;
        }
    }
}
