using System;
using System.Collections.Generic;
using SqlDynamite.Util;

namespace SqlDynamite
{
    /// <summary>
    /// The keywords of the language that the class generator writes, for a
    /// SyntaxHighlightingTextBox to colour.
    /// </summary>
    public class WpfSyntaxProvider : BaseSyntaxProvider
    {
        private static readonly Dictionary<string, string> Languages = new Dictionary<string, string>
        {
            { "C#", "using namespace public private protected internal class struct get set int long short byte bool string decimal double float char object DateTime Guid new return null true false static void" },
            { "F#", "open namespace module type member val mutable with get set int int64 int16 byte bool string decimal float char obj DateTime Guid option new let null true false" },
            { "VB.NET", "Imports Namespace Public Private Class End Property Get Set As Of Integer Long Short Byte Boolean String Decimal Double Single Char Object Date Guid Nullable New Return Nothing True False" }
        };

        private HashSet<string> _keywords = new HashSet<string>();

        /// <summary>
        /// The words to colour: C#, F# or VB.NET, as ClassGenerator.GenerateClass names them; any
        /// other language colours nothing.
        /// </summary>
        public void LoadLanguage(string language)
        {
            _keywords = new HashSet<string>(Languages.TryGetValue(language ?? "", out string words) ? words.Split(' ') : new string[0], StringComparer.Ordinal);
        }

        public void UnloadLanguage()
        {
            _keywords = new HashSet<string>();
        }

        /// <summary>
        /// Gives the box the loaded words; clear empties it first.
        /// </summary>
        public void InitializeSyntaxHighlighter(SyntaxHighlightingTextBox box, bool clear)
        {
            box.Keywords = _keywords;
            if (clear)
                box.Text = "";
        }
    }
}
