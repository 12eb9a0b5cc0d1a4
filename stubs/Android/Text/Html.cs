// Stands in for Android.Text of Mono.Android: Html.FromHtml (the plain text of the markup) and TextChanged's event args.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => new Spanned { Value = Android.Webkit.WebView.Plain(source) };

        sealed class Spanned : Java.Lang.Object, ISpanned { }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}
