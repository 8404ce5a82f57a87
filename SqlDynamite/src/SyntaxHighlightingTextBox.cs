/*
 * A read-only RichTextBox that rebuilds its whole document from Text, colouring blue each word
 * found in Keywords.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SqlDynamite
{
    /// <summary>
    /// A read-only text box whose Text shows its keywords in blue.
    /// </summary>
    public class SyntaxHighlightingTextBox : RichTextBox
    {
        private string _text = "";

        public SyntaxHighlightingTextBox()
        {
            IsReadOnly = true;
            FontFamily = new FontFamily("Consolas");
        }

        public ISet<string> Keywords { get; set; } = new HashSet<string>();

        /// <summary>
        /// Colour is fixed when Text is set: a later change to Keywords doesn't recolour anything
        /// until Text is set again.
        /// </summary>
        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                var paragraph = new Paragraph();
                // Matches words and single other characters, so every character lands in exactly
                // one Run; "int x;" gives int, space, x and ;.
                foreach (Match token in Regex.Matches(_text, @"\w+|\W"))
                    paragraph.Inlines.Add(Keywords.Contains(token.Value) ? new Run(token.Value) { Foreground = Brushes.Blue } : new Run(token.Value));
                Document = new FlowDocument(paragraph);
            }
        }
    }
}
