// Stand-in for the host workbench framework: texts, formatted texts and their XML form, and fonts.
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Xml;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Text
{
    /// <summary>
    /// Formatting of a text fragment.
    /// </summary>
    [Flags]
    public enum Formats
    {
        None = 0,
        Bold = 0x01,
        Italic = 0x02,
        Underline = 0x04,
        Flashing = 0x08
    }

    /// <summary>
    /// A text object: plain, or formatted (its text is then the XML form read by <see cref="FormattedTextXmlReader"/>).
    /// </summary>
    public interface IHmiText
    {
        bool IsFormattedText { get; }

        string Text { get; set; }

        /// <summary>
        /// The fragments (<see cref="TextFragment"/>) of the text.
        /// </summary>
        IList TextFragments { get; }
    }

    /// <summary>
    /// A value that is formatted text.
    /// </summary>
    public interface IFormattedText
    {
    }

    /// <summary>
    /// A formatted text with fields that reference objects.
    /// </summary>
    public interface IFormattedBaseText
    {
        IList ReferencedHmiObjects { get; }
    }

    /// <summary>
    /// A run of text with one formatting.
    /// </summary>
    public class TextFragment
    {
        public TextFragment(Formats format, string formatTags, string text)
        {
            Format = format;
            FormatTags = formatTags ?? string.Empty;
            Text = text ?? string.Empty;
        }

        public Formats Format { get; private set; }

        /// <summary>
        /// Further formatting, as text (empty: none).
        /// </summary>
        public string FormatTags { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// The text the user sees.
        /// </summary>
        public virtual string GetPlainText(IContext context)
        {
            return Text;
        }
    }

    /// <summary>
    /// Reads the XML form of a formatted text: the root element holds text, and the elements
    /// <c>b</c>, <c>i</c>, <c>u</c>, <c>f</c> (nested as needed) make it bold, italic, underlined, flashing.
    /// </summary>
    public class FormattedTextXmlReader
    {
        private readonly string xml;

        public FormattedTextXmlReader(string xml)
        {
            this.xml = xml;
        }

        /// <summary>
        /// The fragments, in order; throws an <see cref="XmlException"/> when the text is not XML.
        /// </summary>
        public IList ReadFormattedTextXml()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            ArrayList fragments = new ArrayList();
            Read(document.DocumentElement, Formats.None, fragments);
            return fragments;
        }

        public string GetPlainText(IContext context)
        {
            StringBuilder text = new StringBuilder();
            foreach (TextFragment fragment in ReadFormattedTextXml())
                text.Append(fragment.GetPlainText(context));
            return text.ToString();
        }

        private static void Read(XmlNode node, Formats format, IList fragments)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlText || child is XmlCDataSection || child is XmlSignificantWhitespace || child is XmlWhitespace)
                    fragments.Add(new TextFragment(format, string.Empty, child.Value));
                else if (child is XmlElement)
                    Read(child, format | FormatOf(child.Name), fragments);
            }
        }

        internal static Formats FormatOf(string elementName)
        {
            switch (elementName)
            {
                case "b":
                    return Formats.Bold;
                case "i":
                    return Formats.Italic;
                case "u":
                    return Formats.Underline;
                case "f":
                    return Formats.Flashing;
                default:
                    return Formats.None;
            }
        }
    }

    /// <summary>
    /// Writes fragments in the XML form that <see cref="FormattedTextXmlReader"/> reads.
    /// </summary>
    public class FormattedTextXmlWriter
    {
        private readonly IList fragments;

        public FormattedTextXmlWriter(IList fragments)
        {
            this.fragments = fragments;
        }

        public string WriteFormattedTextXml()
        {
            StringBuilder xml = new StringBuilder("<text>");
            foreach (TextFragment fragment in fragments)
            {
                string[] tags = { "b", "i", "u", "f" };
                foreach (string tag in tags)
                {
                    if ((fragment.Format & FormattedTextXmlReader.FormatOf(tag)) != 0)
                        xml.Append('<').Append(tag).Append('>');
                }
                xml.Append(System.Security.SecurityElement.Escape(fragment.Text));
                for (int i = tags.Length - 1; i >= 0; i--)
                {
                    if ((fragment.Format & FormattedTextXmlReader.FormatOf(tags[i])) != 0)
                        xml.Append("</").Append(tags[i]).Append('>');
                }
            }
            return xml.Append("</text>").ToString();
        }
    }

    /// <summary>
    /// Makes the fonts of the workbench.
    /// </summary>
    public static class FontGenerator
    {
        public static Font GenerateFont(string familyName, float emSize)
        {
            return new Font(familyName, emSize);
        }

        public static Font GenerateFont(string familyName, float emSize, FontStyle style)
        {
            return new Font(familyName, emSize, style);
        }
    }
}
