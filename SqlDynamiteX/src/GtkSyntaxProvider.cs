using System;
using System.Collections.Generic;
using System.Linq;
using Pango;
using SqlDynamite.Util;

namespace SqlDynamiteX
{
    /// <summary>
    /// A tag provider for GTK.
    /// </summary>
    public class GtkSyntaxProvider : BaseSyntaxProvider
    {
        private readonly Color[] ColorList;
        public readonly Color KeywordColor = new Color() { Red = 0, Green = 0, Blue = 255 }; //Default Blue
        public readonly Color FunctionColor = new Color() { Red = 255, Green = 0, Blue = 255 }; //Default Magenta
        public readonly Color FunctionNoAnsiColor = new Color() { Red = 250, Green = 128, Blue = 114 }; //Default Salmon
        public readonly Color TypeColor = new Color() { Red = 128, Green = 0, Blue = 128 }; //Default Purple
        public readonly Color SearchColor = new Color() { Red = 255, Green = 0, Blue = 0}; //Default Red
        public readonly Color SearchBackgroundColor = new Color() { Red = 255, Green = 255, Blue = 224 }; //Default LightYellow

        private readonly Dictionary<String, Color> TagsList = new Dictionary<string, Color>();

        public GtkSyntaxProvider()
        {
            // SearchBackgroundColor is left out of this list, so Colors yields only the five
            // foreground colors.
            ColorList = new Color[] { KeywordColor, FunctionColor, FunctionNoAnsiColor, TypeColor, SearchColor };
        }

        /// <summary>
        /// Loads a word list into the TagsList dictionary
        /// </summary>
        /// <param name="words">The word/word list</param>
        /// <param name="color">The word colour</param>
        public void LoadWords(String words, Color color)
        {
            var splitOn = new[] { Environment.NewLine };
            // Splitting on Environment.NewLine and dropping empty entries skips blank lines. Any
            // stray '\r' left behind, for example from CRLF text split on "\n", is stripped next.
            String[] wordsSplit = words.Split(splitOn, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < wordsSplit.Length; i++)
            {
                wordsSplit[i] = wordsSplit[i].Replace("\r", "");
            }
            foreach (var word in wordsSplit)
            {
                // Only the all-lower and all-upper forms are stored. For example, "Select" is
                // stored as "select" and "SELECT", so a mixed-case lookup such as "Select" misses.
                // A word that is already present keeps its first color.
                if (!TagsList.ContainsKey(word.ToLower()) && !TagsList.ContainsKey(word.ToUpper()))
                {
                    TagsList[word.ToLower()] = color;
                    TagsList[word.ToUpper()] = color;
                }
            }
        }

        /// <summary>
        /// Removes all the tags loaded from a non default provider
        /// </summary>
        public void UnloadWords()
        {
            // Only entries whose color equals FunctionNoAnsiColor are removed. Any word loaded
            // with that color goes, whatever list it came from.
            var keysToRemove = TagsList.Where(pair => pair.Value.Equal(FunctionNoAnsiColor))
                      .ToList();
            foreach (var key in keysToRemove)
            {
                TagsList.Remove(key.Key);
            }

        }

        /// <summary>
        /// This exposes the live dictionary itself, so changes made by callers affect IsKnownTag
        /// and UnloadWords.
        /// </summary>
        public Dictionary<String,Color> Tags => TagsList;

        public IEnumerable<Color> Colors => ColorList;

        /// <summary>
        /// Check whether a word is in the tag list
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool IsKnownTag(String tag)
        {
            // The match is exact and case-sensitive against the stored lower and upper forms only.
            return TagsList.ContainsKey(tag);
        }

    }
}
