// Stand-in for Java.Util.Regex (Mono.Android): Pattern and Matcher over .NET's regular expressions
// (the patterns the framework defines use the syntax both share).
namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex whole;

        Pattern(string regex) { whole = new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z"); }

        public static Pattern Compile(string regex) => new Pattern(regex);

        public Matcher Matcher(string input) => new Matcher(whole, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex whole;
        readonly string input;

        internal Matcher(System.Text.RegularExpressions.Regex whole, string input)
        {
            this.whole = whole;
            this.input = input;
        }

        /// <summary>True when the whole input matches, as Java's matches().</summary>
        public bool Matches() => whole.IsMatch(input ?? "");
    }
}
