// Stand-in for Android.Text (Mono.Android): the text-watcher event arguments the widgets raise,
// styled text (SpannableString, SpannableStringBuilder holding their spans), and Html.FromHtml,
// which turns HTML into its text as Android does (line and paragraph breaks, entities decoded,
// tags it does not know handed to the tag handler) without styling it.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable
    {
        IEditable Append(string text);
    }

    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }

    /// <summary>Text with the spans set on it (ranges of a style object).</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        readonly string text;

        public SpannableString(Java.Lang.ICharSequence source) { text = source?.ToString() ?? ""; }
        public SpannableString(string source) { text = source ?? ""; }

        internal List<(Java.Lang.Object what, int start, int end)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            Spans.Add((what, start, end));
        }

        public override string ToString() => text;
    }

    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        readonly StringBuilder text = new StringBuilder();

        public SpannableStringBuilder() { }
        public SpannableStringBuilder(string text) { this.text.Append(text); }

        public int Length() => text.Length;
        public char CharAt(int index) => text[index];

        public IEditable Append(string value)
        {
            text.Append(value);
            return this;
        }

        /// <summary>
        /// Drops the span here; Android's builder keeps it with the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }

        public override string ToString() => text.ToString();
    }

    public class TextPaint : Android.Graphics.Paint
    {
    }

    public static class Html
    {
        public interface IImageGetter : Android.Runtime.IJavaObject
        {
        }

        public interface ITagHandler : Android.Runtime.IJavaObject
        {
            void HandleTag(bool opening, string tag, IEditable output, Org.Xml.Sax.IXMLReader xmlReader);
        }

        static readonly HashSet<string> Known = new HashSet<string> { "br", "p", "div", "b", "strong", "i", "em", "u", "a", "span", "font", "big", "small", "sub", "sup", "h1", "h2", "h3", "h4", "h5", "h6", "html", "body", "head", "blockquote", "tt", "strike", "s", "del", "cite", "dfn", "img" };

        public static ISpanned FromHtml(string source) => FromHtml(source, null, null);

        /// <summary>
        /// img is a known tag and adds nothing, and the image getter is never asked; Android asks
        /// the getter for a drawable and puts an object replacement character in the text.
        /// </summary>
        public static ISpanned FromHtml(string source, IImageGetter imageGetter, ITagHandler tagHandler)
        {
            var output = new SpannableStringBuilder();
            foreach (Match token in Regex.Matches(source ?? "", @"<(/?)([A-Za-z0-9]+)[^>]*?(/?)>|[^<]+|<"))
            {
                if (!token.Groups[2].Success)
                {
                    output.Append(System.Net.WebUtility.HtmlDecode(Regex.Replace(token.Value, @"\s+", " ")));
                    continue;
                }
                var tag = token.Groups[2].Value.ToLowerInvariant();
                bool closing = token.Groups[1].Value == "/";
                if (tag == "br")
                    output.Append("\n");
                else if ((tag == "p" || tag == "div" || tag.Length == 2 && tag[0] == 'h' && char.IsDigit(tag[1])) && output.Length() > 0 && !output.ToString().EndsWith("\n\n"))
                    output.Append(output.ToString().EndsWith("\n") ? "\n" : "\n\n");
                else if (!Known.Contains(tag))
                {
                    // The XML reader passed is null here, where Android hands over its parser.
                    tagHandler?.HandleTag(!closing, tag, output, null);
                    if (token.Groups[3].Value == "/")
                        tagHandler?.HandleTag(false, tag, output, null);
                }
            }
            return new SpannableString(output.ToString().TrimEnd('\n'));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public Java.Lang.ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}
