using System.Globalization;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>What checking a typed number found.</summary>
    public enum ParseStringToDecimalResult
    {
        /// <summary>The text is a number.</summary>
        Success,
        /// <summary>The text is empty.</summary>
        Empty,
        /// <summary>The text holds characters that no number has, or is no number.</summary>
        InvalidCharacter,
        /// <summary>The number has more decimals than allowed.</summary>
        TooManyDecimals
    }

    /// <summary>Checks numbers typed by the user.</summary>
    public static class InputTextValidater
    {
        /// <summary>
        /// Checks that the text is a number of the current culture with at most the decimals given;
        /// empty text passes only when allowed. The characters that no number has are returned.
        /// </summary>
        public static ParseStringToDecimalResult TryParseStringToDecimal(string text, int maxDecimals, bool allowEmpty, out string invalidChars)
        {
            invalidChars = string.Empty;
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            if (string.IsNullOrEmpty(text))
            {
                return allowEmpty ? ParseStringToDecimalResult.Success : ParseStringToDecimalResult.Empty;
            }
            foreach (char c in text)
            {
                if (IsInvalidCharForNumber(c, new char[] { format.NumberDecimalSeparator[0], format.NegativeSign[0] }))
                {
                    invalidChars += c;
                }
            }
            double number;
            if (invalidChars.Length > 0 || !double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out number))
            {
                return ParseStringToDecimalResult.InvalidCharacter;
            }
            int separator = text.IndexOf(format.NumberDecimalSeparator, System.StringComparison.Ordinal);
            if (separator >= 0 && text.Length - separator - format.NumberDecimalSeparator.Length > maxDecimals)
            {
                return ParseStringToDecimalResult.TooManyDecimals;
            }
            return ParseStringToDecimalResult.Success;
        }

        /// <summary>Whether the typed character is neither a digit, a control key (such as backspace) nor one of the accepted characters.</summary>
        public static bool IsInvalidCharForNumber(char c, char[] acceptedChars)
        {
            if (char.IsDigit(c) || char.IsControl(c))
            {
                return false;
            }
            return acceptedChars == null || System.Array.IndexOf(acceptedChars, c) < 0;
        }
    }
}
