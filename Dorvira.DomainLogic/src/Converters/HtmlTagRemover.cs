using System;
using System.Text.RegularExpressions;

namespace Dorvira.DomainLogic.Converters
{
    public static class HtmlTagRemover
    {
        /// <summary>
        /// The first alternative removes a tag together with its content, line breaks included, up
        /// to the matching close tag, found through backreference \1; the second removes
        /// self-closing tags. An unclosed opening tag is left in place.
        /// </summary>
        static readonly Regex HtmlTagsWithContentRegex = new Regex(
            "(?:<([a-z]+).*?>(?s:.*?)<\\/\\1>)|(?:<[a-z]+.*?\\/>)"
            , RegexOptions.IgnoreCase | RegexOptions.Compiled);

        static readonly Regex HtmlTagsWithoutContentRegex = new Regex(
            @"</?([a-z]+).*?>"
            , RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Removes the tags and the text between them, not just the markup.
        /// </summary>
        public static string RemoveTags(string source)
        {
            if (source == null) return null;

            return HtmlTagsWithContentRegex.Replace(source, string.Empty).Trim();
        }

        /// <summary>
        /// Removes only the markup and keeps the inner text. A single Replace pass turns each pair
        /// of spaces into one, so a run of four spaces becomes two.
        /// </summary>
        public static string RemoveTagsWithoutContent(string source)
        {
            if (source == null) return null;

            return HtmlTagsWithoutContentRegex.Replace(source, string.Empty).Replace("  ", " ").Trim();
        }
    }
}
