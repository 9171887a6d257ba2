// Stand-in for the Android platform API (Mono.Android): the app's resources, found by name through its generated Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        static Type resource;
        static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        static Dictionary<string, string> strings;

        // The folder that holds layout/, values/, drawable/ beside the program.
        public static string Dir => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        // The first app assembly seen (the Application or Activity class) gives the Resource class.
        public static void Use(Assembly assembly)
        {
            if (resource == null)
                resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null && t.GetNestedType("Layout") != null);
        }

        // kind is the nested class of Resource: Layout, Id, Drawable, String, Attribute, Style…
        static Dictionary<string, int> Table(string kind)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(kind, out var t))
                {
                    t = new Dictionary<string, int>();
                    var nested = resource?.GetNestedType(kind);
                    if (nested != null)
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                            if (f.FieldType == typeof(int)) t[f.Name] = (int)f.GetValue(null);
                    ids[kind] = t;
                }
                return t;
            }
        }

        public static int Id(string kind, string name) => Table(kind).TryGetValue(name, out int id) ? id : 0;

        public static string Name(string kind, int id) => Table(kind).FirstOrDefault(e => e.Value == id).Key;

        static IEnumerable<XElement> Values(string element)
        {
            var dir = System.IO.Path.Combine(Dir, "values");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").SelectMany(f => XDocument.Load(f).Descendants(element)) : Enumerable.Empty<XElement>();
        }

        // The text of values/strings.xml, with Android's escapes undone.
        public static string String(string name)
        {
            lock (ids)
                strings ??= Values("string").GroupBy(e => (string)e.Attribute("name")).ToDictionary(g => g.Key, g => Unescape(g.First().Value));
            if (name == null || !strings.TryGetValue(name, out var s))
                throw new Resources.NotFoundException("String resource " + name);
            return s;
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[^1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@");
        }

        // The file <folder>/<name>.* of the resources, or null.
        public static string File(string folder, string name) => name == null ? null : Directory.GetFiles(System.IO.Path.Combine(Dir, folder), name + ".*").FirstOrDefault();

        // drawable/<name>.png decoded into a BitmapDrawable.
        public static Drawable Drawable(string name)
        {
            var file = File("drawable", name);
            if (file == null) throw new Resources.NotFoundException("Drawable resource " + name);
            return new BitmapDrawable(BitmapFactory.DecodeFile(file));
        }

        // The value of an enum or flag name declared for an attribute in values/attrs.xml.
        public static int? AttrValue(string attr, string value)
        {
            var names = Values("attr").Where(a => (string)a.Attribute("name") == attr).SelectMany(a => a.Elements()).ToList();
            int sum = 0;
            foreach (var part in value.Split('|'))
            {
                var e = names.FirstOrDefault(x => (string)x.Attribute("name") == part.Trim());
                if (e == null) return null;
                var v = (string)e.Attribute("value");
                sum |= Convert.ToInt32(v, v.StartsWith("0x") ? 16 : 10);
            }
            return sum;
        }
    }
}
