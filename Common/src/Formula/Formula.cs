/*
 * Parses and evaluates quantity formulas by recursive descent, in one pass that both checks and
 * computes. FormulaCalculator is a single shared instance that holds the function names and the
 * quote and prefix marking a drawing property, and the parser reads these while scanning. Formula
 * keeps its parse state in fields (text, position, resolver, known names, error sink), so one
 * instance holds one parse at a time. SetExpression and Calculate each set that state and then
 * call Run. SetExpression checks names against the given lists and collects messages; Calculate
 * drops the lists and asks the resolver for each value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Autodesk.Takeoff.Formula
{
    /// <summary>What formulas may hold: operators, functions, and how drawing properties are written in them.</summary>
    public class FormulaCalculator
    {
        /// <summary>
        /// Created when the type is first used; the private constructor leaves Instance as the only
        /// way to reach it.
        /// </summary>
        private static readonly FormulaCalculator mInstance = new FormulaCalculator();

        private FormulaCalculator()
        {
            SupportedOperators = new ReadOnlyCollection<string>(new string[] { "+", "-", "*", "/", "^", "(", ")" });
            // CallFunction looks names up here in upper case. A new entry also needs its own case
            // and argument count there, or it falls to the default branch and is computed as
            // CEILING.
            SupportedMathFunctions = new ReadOnlyCollection<string>(new string[]
            {
                "ABS", "SQRT", "ROUND", "MIN", "MAX", "SIN", "COS", "TAN", "FLOOR", "CEILING"
            });
        }

        /// <summary>The calculator.</summary>
        public static FormulaCalculator Instance
        {
            get { return mInstance; }
        }

        /// <summary>The operators of formulas.</summary>
        public ReadOnlyCollection<string> SupportedOperators { get; private set; }

        /// <summary>The functions of formulas, called as NAME(arguments).</summary>
        public ReadOnlyCollection<string> SupportedMathFunctions { get; private set; }

        /// <summary>What a drawing property's name starts with in a formula.</summary>
        public string ObjectPropertiesPrefix
        {
            // ParsePrimary matches this prefix ignoring case and strips it, so "prop.Width"
            // resolves the name "Width".
            get { return "Prop."; }
        }

        /// <summary>What encloses a drawing property (prefix and name) in a formula.</summary>
        public string ObjectPropertiesQuote
        {
            // The closing quote is found by an ordinal search for the next occurrence, so a
            // property name cannot itself contain this quote.
            get { return "\""; }
        }
    }

    /// <summary>
    /// A quantity formula: numbers, measured values by name, drawing properties, operators and functions.
    /// </summary>
    public class Formula
    {
        /// <summary>
        /// Starting empty makes Calculate on a new formula return NaN through Run's empty check.
        /// </summary>
        private string mExpression = string.Empty;
        private string mText;
        /// <summary>
        /// Index of the next unread character; every parse step only moves it forward.
        /// </summary>
        private int mPos;
        /// <summary>
        /// Null during SetExpression, so each name then counts as 0.
        /// </summary>
        private Func<string, bool, double> mResolve;
        /// <summary>
        /// Null during Calculate, which makes Resolve skip the name check.
        /// </summary>
        private ICollection<string> mValues;
        private ICollection<string> mProperties;
        /// <summary>
        /// Set only inside SetExpression, so messages from Calculate are dropped.
        /// </summary>
        private Collection<string> mErrors;

        /// <summary>Creates an empty formula.</summary>
        public Formula()
        {
        }

        /// <summary>The expression set last.</summary>
        public string Expression
        {
            get { return mExpression; }
        }

        /// <summary>
        /// Checks the expression against the known value and property names and keeps it when it is valid;
        /// the reasons it is not are added to errors.
        /// </summary>
        public bool SetExpression(string expression, ReadOnlyCollection<string> values, ReadOnlyCollection<string> properties, ref Collection<string> errors)
        {
            if (errors == null)
            {
                errors = new Collection<string>();
            }
            // Messages the caller already had do not count; only ones added by this run make it
            // fail.
            int count = errors.Count;
            mValues = values;
            mProperties = properties;
            mErrors = errors;
            // Runs with no resolver, so each name gives 0 and the computed value is discarded.
            Run(expression, null);
            // Cleared so a later Calculate does not write into the caller's collection.
            mErrors = null;
            if (errors.Count > count)
            {
                return false;
            }
            // On failure the earlier expression stays in place.
            mExpression = expression ?? string.Empty;
            return true;
        }

        /// <summary>
        /// The value of the expression; resolve gives the value of a name (true for a drawing property).
        /// An empty or broken expression gives NaN.
        /// </summary>
        public double Calculate(Func<string, bool, double> resolve)
        {
            mValues = null;
            mProperties = null;
            return Run(mExpression, resolve);
        }

        /// <summary>The value of an expression, with names resolved as in Calculate.</summary>
        public static double Calculate(string expression, Func<string, bool, double> resolve)
        {
            Formula formula = new Formula();
            // Sets the field directly, so the expression is never checked against known names.
            formula.mExpression = expression ?? string.Empty;
            return formula.Calculate(resolve);
        }

        private double Run(string expression, Func<string, bool, double> resolve)
        {
            mText = expression ?? string.Empty;
            mPos = 0;
            mResolve = resolve;
            try
            {
                // Whitespace alone counts as empty.
                if (mText.Trim().Length == 0)
                {
                    throw new FormatException("The formula is empty.");
                }
                double result = ParseSum();
                SkipSpaces();
                // Text is left over, e.g. "2 3": ParseSum reads 2 and stops, giving "Unexpected
                // '3' at position 3".
                if (mPos < mText.Length)
                {
                    throw new FormatException(string.Format("Unexpected '{0}' at position {1}.", mText[mPos], mPos + 1));
                }
                return result;
            }
            catch (FormatException ex)
            {
                // Only FormatException is caught; exceptions from the resolver or the math library
                // pass through to the caller.
                if (mErrors != null)
                {
                    mErrors.Add(ex.Message);
                }
                return double.NaN;
            }
        }

        /// <summary>
        /// Sums and differences group left to right: "8-3-2" is (8-3)-2 = 3.
        /// </summary>
        private double ParseSum()
        {
            double value = ParseProduct();
            while (Accept('+') || Accept('-'))
            {
                // Accept records where it consumed a character, and reading it back tells which of
                // the two operators matched.
                char op = mText[mLastOperator];
                double right = ParseProduct();
                value = op == '+' ? value + right : value - right;
            }
            return value;
        }

        private int mLastOperator;

        private double ParseProduct()
        {
            double value = ParsePower();
            // Division follows IEEE doubles: "1/0" gives infinity, not an error, and "8/2/2" gives
            // 2.
            while (Accept('*') || Accept('/'))
            {
                char op = mText[mLastOperator];
                double right = ParsePower();
                value = op == '*' ? value * right : value / right;
            }
            return value;
        }

        private double ParsePower()
        {
            // Unary signs bind tighter than ^, so "-2^2" is (-2)^2 = 4.
            double value = ParseUnary();
            if (Accept('^'))
            {
                // Recursing on the right makes ^ group right to left: 2^3^2 = 2^9 = 512.
                value = Math.Pow(value, ParsePower());
            }
            return value;
        }

        private double ParseUnary()
        {
            if (Accept('-'))
            {
                return -ParseUnary();
            }
            if (Accept('+'))
            {
                return ParseUnary();
            }
            return ParsePrimary();
        }

        private double ParsePrimary()
        {
            SkipSpaces();
            if (mPos >= mText.Length)
            {
                throw new FormatException("The formula ends too early.");
            }
            // SkipSpaces has run, so c is the first non-space character.
            char c = mText[mPos];
            if (Accept('('))
            {
                double value = ParseSum();
                Expect(')');
                return value;
            }
            // Digits and dots are read greedily before parsing, so "1.2.3" fails as a number.
            // "1e3" reads 1, then Run reports 'e' as unexpected.
            if (char.IsDigit(c) || c == '.')
            {
                int start = mPos;
                while (mPos < mText.Length && (char.IsDigit(mText[mPos]) || mText[mPos] == '.'))
                {
                    mPos++;
                }
                double number;
                if (!double.TryParse(mText.Substring(start, mPos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    throw new FormatException(string.Format("'{0}' is not a number.", mText.Substring(start, mPos - start)));
                }
                return number;
            }
            string quote = FormulaCalculator.Instance.ObjectPropertiesQuote;
            if (string.CompareOrdinal(mText, mPos, quote, 0, quote.Length) == 0)
            {
                int end = mText.IndexOf(quote, mPos + quote.Length, StringComparison.Ordinal);
                if (end < 0)
                {
                    throw new FormatException("A property name is not closed.");
                }
                // For "Prop.Width" between quotes, reference is "Prop.Width" and the name resolved
                // is "Width".
                string reference = mText.Substring(mPos + quote.Length, end - mPos - quote.Length);
                mPos = end + quote.Length;
                string prefix = FormulaCalculator.Instance.ObjectPropertiesPrefix;
                if (!reference.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    throw new FormatException(string.Format("\"{0}\" is not a property; properties are written \"{1}name\".", reference, prefix));
                }
                return Resolve(reference.Substring(prefix.Length), true);
            }
            // An identifier followed by '(' (spaces allowed, since Accept skips them) is a
            // function call; otherwise it is a value name.
            if (char.IsLetter(c) || c == '_')
            {
                int start = mPos;
                while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_'))
                {
                    mPos++;
                }
                string name = mText.Substring(start, mPos - start);
                if (Accept('('))
                {
                    return CallFunction(name);
                }
                return Resolve(name, false);
            }
            throw new FormatException(string.Format("Unexpected '{0}' at position {1}.", c, mPos + 1));
        }

        private double CallFunction(string name)
        {
            List<double> args = new List<double>();
            // Empty parentheses give no arguments, which the count check below rejects.
            if (!Accept(')'))
            {
                do
                {
                    args.Add(ParseSum());
                }
                while (Accept(','));
                Expect(')');
            }
            // Function names match in any case, so "sqrt(4)" gives 2.
            string function = name.ToUpperInvariant();
            if (!FormulaCalculator.Instance.SupportedMathFunctions.Contains(function))
            {
                throw new FormatException(string.Format("'{0}' is not a function.", name));
            }
            bool two = function == "MIN" || function == "MAX";
            bool round = function == "ROUND";
            // MIN and MAX take exactly two arguments, ROUND one or two, and every other function
            // one.
            if ((two && args.Count != 2) || (round && (args.Count < 1 || args.Count > 2)) || (!two && !round && args.Count != 1))
            {
                throw new FormatException(string.Format("{0} is given the wrong number of arguments.", function));
            }
            switch (function)
            {
                case "ABS": return Math.Abs(args[0]);
                case "SQRT": return Math.Sqrt(args[0]);
                // The digit count is truncated to an int, and Math.Round throws
                // ArgumentOutOfRangeException outside 0 to 15, which Run does not catch. Midpoints
                // round away from zero: ROUND(2.5) = 3 and ROUND(-2.5) = -3.
                case "ROUND": return Math.Round(args[0], args.Count > 1 ? (int)args[1] : 0, MidpointRounding.AwayFromZero);
                case "MIN": return Math.Min(args[0], args[1]);
                case "MAX": return Math.Max(args[0], args[1]);
                case "SIN": return Math.Sin(args[0]);
                case "COS": return Math.Cos(args[0]);
                case "TAN": return Math.Tan(args[0]);
                case "FLOOR": return Math.Floor(args[0]);
                default: return Math.Ceiling(args[0]);
            }
        }

        private double Resolve(string name, bool property)
        {
            // Names are matched ignoring case; a null list accepts any name.
            ICollection<string> known = property ? mProperties : mValues;
            if (known != null && !ContainsIgnoreCase(known, name))
            {
                throw new FormatException(string.Format(property ? "There is no property \"{0}\"." : "'{0}' is not a value.", name));
            }
            // With no resolver, as during SetExpression, each name counts as 0.
            return mResolve != null ? mResolve(name, property) : 0;
        }

        private static bool ContainsIgnoreCase(ICollection<string> names, string name)
        {
            foreach (string known in names)
            {
                if (string.Equals(known, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (mPos < mText.Length && char.IsWhiteSpace(mText[mPos]))
            {
                mPos++;
            }
        }

        private bool Accept(char c)
        {
            SkipSpaces();
            if (mPos < mText.Length && mText[mPos] == c)
            {
                // Stored so ParseSum and ParseProduct can read back which operator was consumed.
                mLastOperator = mPos;
                mPos++;
                return true;
            }
            return false;
        }

        private void Expect(char c)
        {
            if (!Accept(c))
            {
                // The position reported is one-based.
                throw new FormatException(string.Format("'{0}' is missing at position {1}.", c, mPos + 1));
            }
        }
    }
}
