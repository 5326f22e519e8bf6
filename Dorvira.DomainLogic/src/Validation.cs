/*
 * Checks emails loosely: text, @, text, a dot, then two or more characters, matched anywhere.
 */
using System;
using System.Text.RegularExpressions;

namespace Dorvira.DomainLogic
{
    public static class Validation
    {
        static readonly Regex EmailRegex = new Regex(
            "(.+)@(.+)\\.(.{2,})",
            RegexOptions.Compiled);

        public static bool IsEmailValid(String email)
        {
            return EmailRegex.IsMatch(email);
        }
    }
}
