// Stand-in for Small Basic's library: Primitive, its one value type (a text, a number, or an array), with the members that Program.cs calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library {
    public struct Primitive {
        readonly string text;
        readonly Dictionary<string, Primitive> items;

        Primitive(string text, Dictionary<string, Primitive> items) {
            this.text = text;
            this.items = items;
        }

        public static implicit operator Primitive(int value) {
            return Number(value);
        }

        public static implicit operator Primitive(string value) {
            return new Primitive(value, null);
        }

        bool IsNumber(out decimal value) {
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        internal decimal Value {
            get { decimal value; IsNumber(out value); return value; }
        }

        internal int Count {
            get { return items == null ? 0 : items.Count; }
        }

        static Primitive Number(decimal value) {
            return new Primitive(value.ToString(CultureInfo.InvariantCulture), null);
        }

        static Primitive Boolean(bool value) {
            return value ? "True" : "False";
        }

        public static Primitive operator +(Primitive a, Primitive b) {
            decimal x, y;
            return a.IsNumber(out x) && b.IsNumber(out y) ? Number(x + y) : new Primitive(a.text + b.text, null);
        }

        public static Primitive operator -(Primitive a, Primitive b) {
            return Number(a.Value - b.Value);
        }

        public static Primitive operator -(Primitive a) {
            return Number(-a.Value);
        }

        public static Primitive operator *(Primitive a, Primitive b) {
            return Number(a.Value * b.Value);
        }

        public static Primitive operator /(Primitive a, Primitive b) {
            return Number(a.Value / b.Value);
        }

        public static Primitive operator <(Primitive a, Primitive b) {
            return Boolean(a.Value < b.Value);
        }

        public static Primitive operator >(Primitive a, Primitive b) {
            return Boolean(a.Value > b.Value);
        }

        public static Primitive operator <=(Primitive a, Primitive b) {
            return Boolean(a.Value <= b.Value);
        }

        public static Primitive operator >=(Primitive a, Primitive b) {
            return Boolean(a.Value >= b.Value);
        }

        public static Primitive operator ==(Primitive a, Primitive b) {
            return Boolean(Equal(a, b));
        }

        public static Primitive operator !=(Primitive a, Primitive b) {
            return Boolean(!Equal(a, b));
        }

        static bool Equal(Primitive a, Primitive b) {
            decimal x, y;
            return a.IsNumber(out x) && b.IsNumber(out y) ? x == y : string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public static Primitive op_Or(Primitive a, Primitive b) {
            return Boolean(ConvertToBoolean(a) || ConvertToBoolean(b));
        }

        public static bool ConvertToBoolean(Primitive value) {
            return string.Equals(value.text, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index) {
            var items = array.items == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.items);
            items[index.ToString()] = value;
            // An array here keeps no text, so ToString gives "" for it. In Small Basic, an array's
            // text lists its keys and values.
            return new Primitive(null, items);
        }

        public static Primitive GetArrayValue(Primitive array, Primitive index) {
            Primitive value;
            return array.items != null && array.items.TryGetValue(index.ToString(), out value) ? value : default(Primitive);
        }

        public override string ToString() {
            return text ?? "";
        }
    }
}
