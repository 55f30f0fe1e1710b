// Stand-in for Small Basic's library: the Math object, with the member that Program.cs calls.
namespace Microsoft.SmallBasic.Library {
    public static class Math {
        static readonly System.Random random = new System.Random();

        public static Primitive GetRandomNumber(Primitive maxNumber) {
            return random.Next((int)maxNumber.Value) + 1;
        }
    }
}
