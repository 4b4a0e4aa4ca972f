using System;

namespace FindReplace
{
    internal enum SearchMode { Text, Regex }

    internal enum SearchDirection { Up, Down }

    /// <summary>
    /// How the last search went, as the find panel shows it.
    /// </summary>
    internal enum SearchJourney { NothingPerformed, NoPattern, Effective, NewAndNoAvail, ConcludedAndIsReset }

    /// <summary>
    /// Thrown for a pattern that is no valid regular expression; the message is what the panel shows.
    /// </summary>
    internal class UnrecognizableRegexException : Exception
    {
        public UnrecognizableRegexException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// A snapshot of the find panel.
    /// </summary>
    internal class SearchSettings
    {
        public SearchSettings(string pattern, SearchMode mode, SearchDirection direction, bool matchWord, bool matchCase, string replace)
        {
            Pattern = pattern ?? "";
            Mode = mode;
            Direction = direction;
            MatchWord = matchWord;
            ComparisonRules = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Replace = replace ?? "";
        }

        public string Pattern { get; }
        public SearchMode Mode { get; }
        public SearchDirection Direction { get; }
        public bool MatchWord { get; }
        public StringComparison ComparisonRules { get; }
        public string Replace { get; }
        public bool IsPatternEmpty { get { return Pattern.Length == 0; } }
    }
}
