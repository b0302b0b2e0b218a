/*
 * Feeds ExpressionValid.Check sample strings: numbers and x joined by operators, with optional
 * parentheses and a leading minus, must pass, while empty input, dangling or doubled operators,
 * malformed numbers, other variables and unbalanced or empty parentheses must fail.
 */
using Xunit;

namespace EPDViewerLib.Tests
{
    public class ExpressionValidTests
    {
        [Theory]
        [InlineData("2+x")]
        [InlineData("-x*3.5")]
        [InlineData("(2+x)*3")]
        [InlineData("((x))^2/(1-x)")]
        public void AcceptsOperandsJoinedByOperators(string expression)
        {
            var reason = string.Empty;
            // Only the return value is asserted; the text written to reason is not checked.
            Assert.True(ExpressionValid.Check(expression, ref reason));
        }

        [Theory]
        [InlineData("")]
        [InlineData("2+")]
        [InlineData("2*-3")]
        [InlineData("1..2")]
        [InlineData("y+1")]
        [InlineData("(2+x")]
        [InlineData("2+x)")]
        [InlineData(")x(")]
        [InlineData("()")]
        public void RejectsMalformedExpressions(string expression)
        {
            var reason = string.Empty;
            Assert.False(ExpressionValid.Check(expression, ref reason));
        }
    }
}
