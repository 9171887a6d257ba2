// Stand-in for the Android platform API (Mono.Android): LayoutInflater, which builds views from the app's layout XML, and the XML attributes it hands to them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public abstract class LayoutInflater : Java.Lang.Object
    {
        sealed class Inflater : LayoutInflater
        {
            public Inflater(Context context) : base(context) { }
        }

        protected LayoutInflater(Context context) { Context = context; }

        public virtual Context Context { get; }

        public static LayoutInflater From(Context context) => new Inflater(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        // Reads Resources/layout/<name>.axml beside the program, <name> being the Resource.Layout field of that value.
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = ResourceTable.Name("Layout", resource) ?? throw new Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            var dir = System.IO.Path.Combine(ResourceTable.Dir, "layout");
            var file = new[] { ".axml", ".xml" }.Select(ext => System.IO.Path.Combine(dir, name + ext)).FirstOrDefault(File.Exists)
                ?? throw new Resources.NotFoundException("Layout " + name);
            var xml = XDocument.Load(file).Root;
            // A merge needs a root and attachToRoot; Android throws InflateException otherwise,
            // and this stub does not check.
            if (xml.Name.LocalName == "merge")
            {
                InflateChildren(xml, root);
                return root;
            }
            var attrs = new XmlAttributes(xml);
            var view = Create(xml.Name.LocalName, attrs);
            ViewGroup.LayoutParams lp = root?.GenerateLayoutParams(attrs);
            if (lp != null && !attachToRoot) view.LayoutParameters = lp;
            InflateChildren(xml, view);
            if (!attachToRoot || root == null) return view;
            root.AddView(view, lp);
            return root;
        }

        void InflateChildren(XElement xml, View parent)
        {
            foreach (var e in xml.Elements())
            {
                var attrs = new XmlAttributes(e);
                if (e.Name.LocalName == "include")
                {
                    // The include tag's own id and layout attributes are ignored here; Android
                    // applies them to the included root.
                    Inflate(ResourceTable.Id("Layout", attrs.Get("layout").Substring("@layout/".Length)), (ViewGroup)parent, true);
                    continue;
                }
                var view = Create(e.Name.LocalName, attrs);
                var group = (ViewGroup)parent;
                var lp = group.GenerateLayoutParams(attrs);
                InflateChildren(e, view);
                group.AddView(view, lp);
            }
            parent.FinishInflate();
        }

        // A platform widget by its short name, or an app view by its class name or full name.
        View Create(string tag, XmlAttributes attrs)
        {
            var type = tag.Contains('.') ? null : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => typeof(View).Assembly.GetType(ns + tag)).FirstOrDefault(t => t != null);
            type ??= AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(View).Assembly).SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && (string.Equals(t.FullName, tag, StringComparison.OrdinalIgnoreCase) || t.Name == tag));
            if (type == null) throw new InflateException("Binary XML: error inflating class " + tag);
            return (View)Activator.CreateInstance(type, Context, attrs);
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    // The attributes of one layout element, by their local names (android:text, app:position…).
    internal sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
    {
        readonly List<KeyValuePair<string, string>> attrs;

        public XmlAttributes(XElement e)
        {
            attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new KeyValuePair<string, string>(a.Name.LocalName, a.Value)).ToList();
        }

        public int AttributeCount => attrs.Count;

        public string GetAttributeName(int index) => attrs[index].Key;

        public string GetAttributeValue(int index) => attrs[index].Value;

        public string Get(string name) => attrs.FirstOrDefault(a => a.Key == name).Value;

        public int GetResourceId(string name, int defValue)
        {
            var v = Get(name);
            return v != null && (v.StartsWith("@+id/") || v.StartsWith("@id/")) ? ResourceTable.Id("Id", v.Substring(v.IndexOf('/') + 1)) : defValue;
        }

        // A size in px; dp and sp count as px on this screen.
        public int GetDimension(string name, int defValue)
        {
            var v = Get(name);
            if (v == null) return defValue;
            var digits = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return double.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? (int)d : defValue;
        }

        public int GetLayoutSize(string name)
        {
            switch (Get(name))
            {
                case "match_parent":
                case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
                case null:
                case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                default: return GetDimension(name, ViewGroup.LayoutParams.WrapContent);
            }
        }

        public static Color? ParseColor(string v)
        {
            if (v == null || !v.StartsWith("#")) return null;
            uint argb = Convert.ToUInt32(v.Substring(1), 16);
            // Three- and four-digit colors are not expanded here, unlike Android's #RGB and #ARGB.
            return new Color(unchecked((int)(v.Length <= 7 ? argb | 0xFF000000 : argb)));
        }

        public Drawable GetDrawable(string name)
        {
            var v = Get(name);
            if (v != null && v.StartsWith("@drawable/")) return ResourceTable.Drawable(v.Substring(10));
            var color = ParseColor(v);
            return color == null ? null : new ColorDrawable(color.Value);
        }

        public string GetText(string name)
        {
            var v = Get(name);
            return v != null && v.StartsWith("@string/") ? ResourceTable.String(v.Substring(8)) : v;
        }
    }
}
