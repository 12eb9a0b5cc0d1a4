// The device's screen: the activity on top, its visible views by id name with type and text or state,
// list rows, web pages with their numbered links, the preference screen, an open dialog with its items
// and buttons, and what came up since the last screen: toasts, notifications, app errors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Mapsui.Projection;

namespace Vangsten.Device
{
    public sealed partial class DeviceHost
    {
        public string Screen()
        {
            try { return Host.Call(Render, TimeoutMs); }
            catch (TimeoutException e) { return "?? " + e.Message; }
        }

        string Render()
        {
            var sb = new StringBuilder();
            _links = 0;
            var top = Host.Top;
            if (top == null) sb.AppendLine("== (no activity: the app is closed) ==");
            else if (top.Activity == null) sb.AppendLine($"== outside the app: {top.Intent} ==" + (top.Code >= 0 ? " (answer with pick FILE, or back)" : " (back returns)"));
            else
            {
                var a = top.Activity;
                var label = a.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
                sb.AppendLine($"== {a.GetType().Name}{(label != null ? $" \"{label}\"" : "")} ==");
                Views(sb, a.Content, "");
                if (a is PreferenceActivity p && p.Screen != null) foreach (var x in p.Screen.Items) Pref(sb, x, "");
            }
            lock (Host.Dialogs)
                foreach (var d in Host.Dialogs.OfType<AlertDialog>())
                {
                    sb.AppendLine($"-- dialog{(d.Title != null ? " \"" + d.Title + "\"" : "")}{(d.Message != null ? ": " + d.Message : "")}");
                    if (d.View != null) Views(sb, d.View, "  ");
                    for (var i = 0; i < (d.Items?.Length ?? 0); i++) sb.AppendLine($"  item [{i}] {d.Items[i]}");
                    if (d.Buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(" ", d.Buttons.OrderBy(b => -b.which).Select(b => $"[{b.text}]")));
                }
            lock (Host.Toasts) foreach (var t in Host.Toasts.Skip(_toasts)) sb.AppendLine("toast: " + t);
            _toasts = Host.Toasts.Count;
            lock (Host.Notes)
            {
                foreach (var id in Host.NewNotes.Distinct())
                    if (Host.Notes.TryGetValue(id, out var n)) sb.AppendLine($"notification [{id}] {n.Title}: {n.Text} (open {id})");
                Host.NewNotes.Clear();
            }
            lock (Host.Errors)
                foreach (var e in Host.Errors.Skip(_errors))
                {
                    var lines = e.Split('\n').Select(l => l.Trim()).ToList();
                    var at = lines.FirstOrDefault(l => l.StartsWith("at ") && !Regex.IsMatch(l, @"^at (System|Android|Java|Vangsten\.Device)\.")) ?? lines.ElementAtOrDefault(1);
                    sb.AppendLine("app error: " + lines[0] + " " + at);
                }
            _errors = Host.Errors.Count;
            return sb.ToString().TrimEnd();
        }

        int _links;

        void Views(StringBuilder sb, View v, string indent)
        {
            if (v == null || v.Visibility != ViewStates.Visible) return;
            var name = v.Id == 0 || v.Id == Android.Resource.Id.Tabs || v.Id == Android.Resource.Id.TabContent ? null : AppRes.IdName(v.Id);
            var state = State(v);
            if (name != null || (indent.Length > 0 && state != "")) sb.AppendLine($"{indent}{name ?? "-"} {v.GetType().Name}{state}{(v.Enabled ? "" : " (disabled)")}");
            if (v is ListView list)
            {
                var rows = list.BuildRows(Rows);
                for (var i = 0; i < rows.Count; i++) sb.AppendLine($"{indent}  [{i}] {Row(rows[i])}");
                if (list.RawAdapter?.Count > rows.Count) sb.AppendLine($"{indent}  ... {list.RawAdapter.Count - rows.Count} more rows");
            }
            if (v is WebView web && web.Html.Length > 0)
            {
                var text = WebView.Plain(web.Html);
                sb.AppendLine($"{indent}  | {(text.Length > 300 ? text.Substring(0, 300) + "..." : text)}");
                foreach (var l in web.Links) sb.AppendLine($"{indent}  link [{_links++}] {l.text} -> {l.href}");
            }
            if (v is ViewGroup g && !(v is AdapterView) && !(v is TabWidget)) foreach (var c in g.Children) Views(sb, c, indent);
        }

        static string State(View v)
        {
            switch (v)
            {
                case CompoundButton c: return $" [{(c.Checked ? "x" : " ")}] \"{c.Text}\"";
                case TextView e when e is EditText || (e.Text.Length == 0 && e.Hint != null): return $" \"{e.Text}\"" + (e.Text.Length == 0 && e.Hint != null ? $" (hint: {e.Hint})" : "");
                case TextView t: return t.Text.Length > 0 || v.Id != 0 ? $" \"{t.Text}\"{(t.Bold ? " (bold)" : "")}" : "";
                case ImageView i: return i.Image != null ? " " + i.Image : "";
                case Spinner s: return $" [{s.Selected}] {s.SelectedItem} (of: {string.Join(" | ", Enumerable.Range(0, Math.Min(s.RawAdapter?.Count ?? 0, 20)).Select(i => s.RawAdapter.GetItem(i)))})";
                case DatePicker d: return " " + d.DateTime.ToString("yyyy-MM-dd");
                case TabHost h: return ": " + string.Join(" | ", h.Tabs.Select((t, i) => $"[{i}] {t.Label}{(i == h.CurrentTab ? "*" : "")}"));
                case WebView w: return " " + (w.Url ?? "(data)") + string.Concat(w.Scripts.Skip(w.Scripts.Count - 1).Select(s => " (last script: " + s + ")"));
                case Mapsui.UI.Android.MapControl m when m.Map != null:
                    var ll = SphericalMercator.ToLonLat(m.Map.Viewport.Center.X, m.Map.Viewport.Center.Y);
                    return FormattableString.Invariant($" center {ll.Y:0.00000},{ll.X:0.00000}");
                default: return "";
            }
        }

        static string Row(View row)
        {
            var parts = new List<string>();
            var buttons = new List<string>();
            void Walk(View v)
            {
                if (v.Visibility != ViewStates.Visible) return;
                if (v is Button b && v.Id != 0) buttons.Add(AppRes.IdName(v.Id));
                else if (v is TextView t && t.Text.Length > 0) parts.Add(t.Text + (t.Bold ? " (bold)" : ""));
                if (v is ViewGroup g) foreach (var c in g.Children) Walk(c);
            }
            Walk(row);
            return string.Join(" | ", parts) + (buttons.Count > 0 ? " {" + string.Join(", ", buttons) + "}" : "");
        }

        static void Pref(StringBuilder sb, Preference p, string indent)
        {
            var check = p is TwoStatePreference t ? (t.Checked ? "[x] " : "[ ] ") : "";
            sb.AppendLine($"{indent}{p.Key ?? "-"} {check}\"{p.Title}\"{(p.Summary != null ? " - " + p.Summary : "")}{(p.IsEnabled ? "" : " (disabled)")}");
            if (p is PreferenceGroup g) foreach (var c in g.Items) Pref(sb, c, indent + "  ");
        }
    }
}
