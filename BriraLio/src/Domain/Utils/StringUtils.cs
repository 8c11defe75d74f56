/*
 * Decodes a few HTML entities and turns <br> into newlines.
 */
using System;

namespace BriraLio.Domain.Utils {
    public static class StringUtils {
        /// <summary>
        /// Each pass replaces every occurrence of one token and recurses until none remain, so
        /// nested entities decode repeatedly: "&amp;amp;lt;" becomes "&amp;lt;" and then "&lt;".
        /// The text must not be null.
        /// </summary>
        public static string RemoveIncorrectChars(string text) {
            if (text.Contains("&amp;")) {
                return RemoveIncorrectChars(text.Replace("&amp;", "&"));
            }
            if (text.Contains("&lt;")) {
                return RemoveIncorrectChars(text.Replace("&lt;", "<"));
            }
            if (text.Contains("&gt;")) {
                return RemoveIncorrectChars(text.Replace("&gt;", ">"));
            }
            if (text.Contains("<br>")) {
                return RemoveIncorrectChars(text.Replace("<br>", "\n"));
            }
            return text;
        }
    }
}
