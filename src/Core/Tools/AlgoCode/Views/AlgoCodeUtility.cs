/*
 * Removes newline, carriage return and tab characters and trims the ends, so multi-line code text
 * becomes one line before it is parsed into an Expression.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public static class AlgoCodeUtility
    {
        public static string Escape(string codeExpression)
        {
            return codeExpression.Replace("\n", "")
                .Replace("\r", "")
                .Replace("\t", "")
                .Trim();
        }
    }
}
