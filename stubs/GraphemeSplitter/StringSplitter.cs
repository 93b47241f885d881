// Replaces GraphemeSplitter (StringSplitter, StringSegment): splits text into grapheme clusters with System.Globalization.StringInfo.
using System.Collections.Generic;
using System.Globalization;

namespace GraphemeSplitter
{
    public static class StringSplitter
    {
        public static IEnumerable<StringSegment> GetGraphemes(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }
            int offset = 0;
            while (offset < text.Length)
            {
                int length = StringInfo.GetNextTextElementLength(text, offset);
                yield return new StringSegment(text, offset, length);
                offset += length;
            }
        }
    }

    public readonly struct StringSegment
    {
        public string Source { get; }
        public int Offset { get; }
        public int Length { get; }

        public StringSegment(string source, int offset, int length)
        {
            Source = source;
            Offset = offset;
            Length = length;
        }

        public override string ToString()
        {
            return Source == null ? string.Empty : Source.Substring(Offset, Length);
        }
    }
}
