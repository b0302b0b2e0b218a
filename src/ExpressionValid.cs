/*
 * Checks that an expression is built only from x and unsigned decimal numbers joined by + - * / ^,
 * with balanced parentheses and an optional leading minus. simpleBrackets removes parenthesis
 * groups from the inside out, checking each group's content with Check and putting 1 in its place;
 * Check then splits what remains at the operators.
 */
using System;
using System.Text.RegularExpressions;

namespace EPDViewerLib
{
    public class ExpressionValid
    {
        private static Regex RegexSplit = new Regex(@"[+]|[-]|[*]|[/]|[\^]");
        private static Regex RegexFloat = new Regex(@"^[0-9]+[.]?[0-9]*$");

        /// <summary>
        /// Example: "(x+2)*(3)" checks "x+2" and becomes "1*(3)", then checks "3" and becomes
        /// "1*1". A ")" with no "(" before it, or a "(" left over at the end, fails.
        /// </summary>
        static bool simpleBrackets(ref string expression, ref string reason)
        {
            var endIndex = expression.IndexOf(')');
            if (endIndex == 0)
                return false;
            if (endIndex < 0)
            {
                return expression.IndexOf('(') < 0;
            }

            var beforeEnd = expression.Substring(0, endIndex);
            var beginIndex = beforeEnd.LastIndexOf('(');

            if (beginIndex < 0 && endIndex < 0)
                return true;
            if (beginIndex * endIndex < 0 || endIndex < beginIndex)
                return false;

            var input = expression.Substring(beginIndex + 1, endIndex - beginIndex - 1);
            if (!(ExpressionValid.Check(input, ref reason)))
                return false;

            var prefix = expression.Substring(0, beginIndex);
            var suffix = expression.Substring(endIndex + 1, expression.Length - endIndex - 1);
            expression = prefix + "1" + suffix;
            return simpleBrackets(ref expression, ref reason);
        }

        public static bool Check(string expression, ref string reason)
        {
            try
            {
                if (String.IsNullOrEmpty(expression))
                    return false;

                if (!ExpressionValid.simpleBrackets(ref expression,ref reason))
                    return false;  

                // Only one leading minus is allowed; a minus right after another operator leaves
                // an empty piece and fails.
                if(expression.StartsWith("-"))
                {
                    expression = expression.Remove(0, 1);
                }

                var inputs = RegexSplit.Split(expression);

                foreach (var input in inputs)
                {
                    if (input == "x")
                    {
                        continue;
                    }

                    if (String.IsNullOrEmpty(input))
                        return false;

                    // Accepts digits with an optional dot and decimals, so "2." passes but ".5"
                    // does not.
                    if (!RegexFloat.IsMatch(input))
                        return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                reason = ex.Message;
                return false;
            }
        }
    }
}
