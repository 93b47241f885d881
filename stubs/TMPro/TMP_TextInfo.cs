// Replaces TextMesh Pro's TMP_TextInfo, TMP_CharacterInfo, TMP_LineInfo, TMP_MeshInfo and TMP_VertexDataUpdateFlags.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    [Flags]
    public enum TMP_VertexDataUpdateFlags
    {
        None = 0,
        Vertices = 1,
        Uv0 = 2,
        Uv2 = 4,
        Uv4 = 8,
        Colors32 = 16,
        All = 255
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int lineNumber;
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public int vertexCount;
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public int lineCount;
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];

        /// <summary>
        /// Lays out text: a tag such as &lt;b&gt; or &lt;color=#fff&gt; makes no character; '\n' ends a line and, like other
        /// white space, is a character without a quad. All characters use material 0.
        /// </summary>
        internal static TMP_TextInfo Build(string text, Color32 vertexColor)
        {
            var characters = new List<TMP_CharacterInfo>();
            var lines = new List<TMP_LineInfo>();
            int visibleCount = 0;
            int lineStart = 0;
            text = text ?? string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<')
                {
                    // Any text from '<' to the next '>' is dropped here, unlike TextMesh Pro,
                    // which shows a tag it does not know as plain text.
                    int close = text.IndexOf('>', i + 1);
                    if (close > i + 1)
                    {
                        i = close;
                        continue;
                    }
                }
                var info = new TMP_CharacterInfo
                {
                    character = text[i],
                    index = i,
                    lineNumber = lines.Count,
                    isVisible = !char.IsWhiteSpace(text[i]) && !char.IsControl(text[i]),
                    materialReferenceIndex = 0,
                    vertexIndex = visibleCount * 4
                };
                if (info.isVisible)
                {
                    visibleCount++;
                }
                characters.Add(info);
                // Lines end only at '\n' here; TextMesh Pro also wraps a line where it reaches the
                // width of the text box.
                if (text[i] == '\n')
                {
                    lines.Add(MakeLine(lineStart, characters.Count - 1));
                    lineStart = characters.Count;
                }
            }
            if (lineStart < characters.Count || lines.Count == 0)
            {
                lines.Add(MakeLine(lineStart, characters.Count - 1));
            }
            var colors = new Color32[visibleCount * 4];
            // Every quad takes the one colour passed in, so a color tag changes nothing here,
            // while TextMesh Pro colours the characters it covers.
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = vertexColor;
            }
            var result = new TMP_TextInfo();
            result.characterCount = characters.Count;
            result.characterInfo = characters.ToArray();
            result.lineCount = lines.Count;
            result.lineInfo = lines.ToArray();
            result.meshInfo = new[] { new TMP_MeshInfo { vertexCount = colors.Length, colors32 = colors } };
            return result;
        }

        private static TMP_LineInfo MakeLine(int first, int last)
        {
            return new TMP_LineInfo
            {
                firstCharacterIndex = first,
                lastCharacterIndex = last,
                characterCount = last - first + 1
            };
        }
    }
}
