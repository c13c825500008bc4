// Stand-in for TextMesh Pro: a text component that keeps its text and finds its <link="id">…</link>
// tags. FindIntersectingLink takes the pointer's screen x as a character index in the text without
// its tags, since nothing is laid out.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string id;
        internal string linkText;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() => id;
        public string GetLinkText() => linkText;
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
        public int linkCount;
    }

    public class TMP_Text : MonoBehaviour
    {
        static readonly Regex Tag = new Regex("<(/?)([a-zA-Z]+)(?:=\"?([^\">]*)\"?)?>");

        [SerializeField] string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>The text without its rich-text tags.</summary>
        public string GetParsedText() => Tag.Replace(m_text ?? "", "");

        public TMP_TextInfo textInfo
        {
            // Builds a new TMP_TextInfo from the text on every read, while TextMesh Pro hands back
            // one cached object that it fills when it lays out the text.
            get
            {
                var links = new List<TMP_LinkInfo>();
                var plain = new StringBuilder();
                int position = 0;
                string source = m_text ?? "";
                TMP_LinkInfo? open = null;
                foreach (Match match in Tag.Matches(source))
                {
                    plain.Append(source, position, match.Index - position);
                    position = match.Index + match.Length;
                    if (match.Groups[2].Value != "link")
                        continue;
                    if (match.Groups[1].Value == "")
                        open = new TMP_LinkInfo { id = match.Groups[3].Value, linkTextfirstCharacterIndex = plain.Length };
                    else if (open.HasValue)
                    {
                        var link = open.Value;
                        link.linkTextLength = plain.Length - link.linkTextfirstCharacterIndex;
                        link.linkText = plain.ToString(link.linkTextfirstCharacterIndex, link.linkTextLength);
                        links.Add(link);
                        open = null;
                    }
                }
                return new TMP_TextInfo { linkInfo = links.ToArray(), linkCount = links.Count };
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The camera argument is not used, while TextMesh Pro uses it to map the screen point into
        /// the text's space.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            var links = text.textInfo.linkInfo;
            int index = (int)position.x;
            for (int i = 0; i < links.Length; i++)
            {
                if (index >= links[i].linkTextfirstCharacterIndex && index < links[i].linkTextfirstCharacterIndex + links[i].linkTextLength)
                    return i;
            }
            return -1;
        }
    }
}
