// Stand-in for the Android platform API (Mono.Android): Resources (strings, drawables, screen metrics) and TypedArray.
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        Resources() { }

        public virtual string GetString(int id) => ResourceTable.String(ResourceTable.Name("String", id));

        public virtual Drawable GetDrawable(int id) => ResourceTable.Drawable(ResourceTable.Name("Drawable", id));

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string name) : base(name) { }
        }
    }

    // The values a view's XML attributes give for the attributes of one styleable.
    public class TypedArray : Java.Lang.Object
    {
        readonly string[] names;
        readonly string[] values;

        internal TypedArray(IAttributeSet set, int[] attrs)
        {
            names = new string[attrs.Length];
            values = new string[attrs.Length];
            for (int i = 0; i < attrs.Length; i++)
            {
                names[i] = ResourceTable.Name("Attribute", attrs[i]);
                for (int j = 0; set != null && names[i] != null && j < set.AttributeCount; j++)
                    if (set.GetAttributeName(j) == names[i]) values[i] = set.GetAttributeValue(j);
            }
        }

        public virtual int GetInt(int index, int defValue)
        {
            var v = values[index];
            if (v == null) return defValue;
            if (int.TryParse(v, out int n)) return n;
            return ResourceTable.AttrValue(names[index], v) ?? defValue;
        }

        public virtual bool GetBoolean(int index, bool defValue) => values[index] == null ? defValue : values[index] == "true";

        public virtual Drawable GetDrawable(int index) =>
            values[index] != null && values[index].StartsWith("@drawable/") ? ResourceTable.Drawable(values[index].Substring(10)) : null;

        public virtual void Recycle() { }
    }
}
