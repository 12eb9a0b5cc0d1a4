// The phone's resource side behind the stand-in: the app's Resource class (by reflection), its
// Resources/layout/*.axml inflated into stand-in views, Resources/values strings, Resources/xml files,
// Assets and Properties/AndroidManifest.xml, all found beside the app assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
    internal sealed class Attrs : Java.Lang.Object, IAttributeSet
    {
        internal XElement Element;
    }

    internal static class AppRes
    {
        internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Dictionary<string, int>> ByName = new Dictionary<string, Dictionary<string, int>>();
        static readonly Dictionary<string, Dictionary<int, string>> ById = new Dictionary<string, Dictionary<int, string>>();
        static Dictionary<string, string> _strings;
        static Dictionary<string, Type> _types;
        static XElement _manifest;

        internal static void Load()
        {
            ByName.Clear(); ById.Clear(); _strings = null; _types = null; _manifest = null;
            var r = Host.AppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var kind in r?.GetNestedTypes() ?? new Type[0])
                foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    Add(kind.Name, f.Name, (int)f.GetValue(null));
            foreach (var f in typeof(Android.Resource.Id).GetFields()) Add("AndroidId", f.Name.ToLowerInvariant(), (int)f.GetValue(null));
        }

        static void Add(string kind, string name, int value)
        {
            if (!ByName.ContainsKey(kind)) { ByName[kind] = new Dictionary<string, int>(); ById[kind] = new Dictionary<int, string>(); }
            ByName[kind][name] = value;
            ById[kind].TryAdd(value, name);
        }

        internal static int Get(string kind, string name) => ByName.TryGetValue(kind, out var d) && d.TryGetValue(name, out var v) ? v : 0;

        internal static string Name(string kind, int id) => ById.TryGetValue(kind, out var d) && d.TryGetValue(id, out var n) ? n : null;

        internal static string IdName(int id) => Name("Id", id) ?? Name("AndroidId", id);

        internal static string File(string path) => Path.Combine(Host.AppDir, path);

        // Resources/<folder>/<name>.axml|.xml of a resource id; missing ones fail as Resources.NotFoundException would.
        internal static XElement Xml(string kind, string folder, int id)
        {
            var name = Name(kind, id);
            var dir = File(Path.Combine("Resources", folder));
            var path = name == null || !Directory.Exists(dir) ? null : Directory.GetFiles(dir).FirstOrDefault(p =>
                string.Equals(Path.GetFileNameWithoutExtension(p), name, StringComparison.OrdinalIgnoreCase));
            // This throws InvalidOperationException with the name in its message, so a catch for
            // Resources.NotFoundException, which Android throws here, does not catch it.
            if (path == null) throw new InvalidOperationException($"Resources$NotFoundException: {kind.ToLowerInvariant()} 0x{id:x} ({name}) not found in {dir}");
            return XElement.Load(path);
        }

        internal static string String(string name)
        {
            if (_strings == null)
            {
                var s = new Dictionary<string, string>();
                var dir = File("Resources/values");
                if (Directory.Exists(dir))
                    foreach (var p in Directory.GetFiles(dir, "*.xml"))
                        foreach (var e in XElement.Load(p).Elements("string")) s[(string)e.Attribute("name")] = e.Value.Replace("\\'", "'").Replace("\\n", "\n");
                _strings = s;
            }
            return _strings.TryGetValue(name, out var v) ? v : null;
        }

        internal static string Text(string value) => value != null && value.StartsWith("@string/") ? String(value.Substring(8)) ?? value : value;

        internal static string Attr(XElement e, string name) => (string)e.Attribute(A + name);

        internal static View Inflate(Context context, int layoutId) => Create(context, Xml("Layout", "layout", layoutId));

        static View Create(Context context, XElement e)
        {
            var n = e.Name.LocalName;
            // The include element's own attributes are dropped, whereas Android applies an
            // android:id or layout_* attributes given on include to the included root.
            if (n == "include") return Inflate(context, Get("Layout", ((string)e.Attribute("layout")).Substring(8)));
            // A tag with no dot that names no known widget becomes a FrameLayout or View here,
            // where Android's inflater throws InflateException for a class it cannot find.
            var type = n.Contains('.') ? Type(n) : Framework(n) ?? (e.HasElements ? typeof(FrameLayout) : typeof(View));
            if (type == null) throw new InvalidOperationException($"InflateException: class {n} not found");
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var v = (View)(ctor != null ? ctor.Invoke(new object[] { context, new Attrs { Element = e } }) : Activator.CreateInstance(type, context));
            var id = Attr(e, "id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                v.Id = id.StartsWith("@android:") ? Get("AndroidId", name.ToLowerInvariant()) : Get("Id", name);
                if (v.Id == 0) throw new InvalidOperationException($"{id} is not in Resource.Id");
            }
            if (v is TextView tv)
            {
                if (Attr(e, "text") != null) tv.Text = Text(Attr(e, "text"));
                tv.Hint = Text(Attr(e, "hint"));
                if (v is CompoundButton cb) cb.Checked = Attr(e, "checked") == "true";
            }
            if (v is ImageView iv) iv.Image = Attr(e, "src");
            if (Attr(e, "tag") != null) v.Tag = Attr(e, "tag");
            var vis = Attr(e, "visibility");
            v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            v.Enabled = Attr(e, "enabled") != "false";
            if (v is ViewGroup g)
                foreach (var c in e.Elements().Where(c => c.Name.LocalName != "requestFocus")) g.AddView(Create(context, c));
            return v;
        }

        static Type Framework(string name) => typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract
            && typeof(View).IsAssignableFrom(t) && (t.Namespace == "Android.Widget" || t.Namespace == "Android.Webkit" || t.Namespace == "Android.Views"));

        // custom views by full class name, case-insensitively, in the app, what it references and the stand-in
        internal static Type Type(string fullName)
        {
            if (_types == null)
            {
                var asms = new List<Assembly> { typeof(View).Assembly, Host.AppAssembly };
                foreach (var r in Host.AppAssembly.GetReferencedAssemblies()) try { asms.Add(Assembly.Load(r)); } catch { }
                _types = new Dictionary<string, Type>();
                foreach (var t in asms.Distinct().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); } }))
                    _types.TryAdd(t.FullName.ToLowerInvariant(), t);
            }
            return _types.TryGetValue(fullName.ToLowerInvariant(), out var type) ? type : null;
        }

        internal static XElement Manifest
        {
            get
            {
                var p = File("Properties/AndroidManifest.xml");
                return _manifest ?? (_manifest = System.IO.File.Exists(p) ? XElement.Load(p) : new XElement("manifest"));
            }
        }

        internal static string Package => (string)Manifest.Attribute("package") ?? Host.AppAssembly.GetName().Name.ToLowerInvariant();

        // <meta-data> typed as Android does (1 is an Integer, true a Boolean), then the device's overrides
        internal static Bundle MetaData()
        {
            var b = new Bundle();
            foreach (var m in Manifest.Element("application")?.Elements("meta-data") ?? new XElement[0])
                b.Map[Attr(m, "name")] = Typed(Attr(m, "value") ?? Attr(m, "resource"));
            foreach (var o in Host.MetaOverrides) b.Map[o.Key] = Typed(o.Value);
            return b;
        }

        static object Typed(string v)
        {
            if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return i;
            if (bool.TryParse(v, out var b)) return b;
            if (v != null && v.Contains('.') && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
            return v;
        }
    }
}
