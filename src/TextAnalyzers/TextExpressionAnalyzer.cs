/*
 * Turns infix text such as 2x+3/(x-1) into an Expression by scanning it one character at a time.
 * Digits and letters build up in two pending buffers, and a variable name is replaced by its value
 * from the dictionary given at construction. Each finished factor goes into the numerator or
 * denominator list of the current group, and a '+' or '-' after a factor closes the group into one
 * term of the expression. A '(' starts a new analyzer on the same text and shared position, which
 * stops at the closing ')'. GetValue evaluates the finished expression to a decimal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FenlaFen.Math.TextAnalyzers
{
    public class TextExpressionAnalyzer
    {
        /// <summary>
        /// Pending variable name and pending numeric literal; CheckCanAddValue flushes whichever
        /// one is set.
        /// </summary>
        string zmienna = "";
        string wartosc = "";
        /// <summary>
        /// Values that replace variable names; nested analyzers get the same dictionary.
        /// </summary>
        Dictionary<string, decimal> data;
        Expression expression;
        /// <summary>
        /// Sign and denominator flags for the next factor; AddElement applies them and then clears
        /// them.
        /// </summary>
        bool currentIsMinus;
        bool currentIsFraction;
        /// <summary>
        /// Addition just after a factor was added, Multiplication or Division after an operator.
        /// Only Addition lets '+' or '-' close the group.
        /// </summary>
        MathOperator currentOperator;
        /// <summary>
        /// Factors of the current product term; AddGroup turns them into one term and clears both
        /// lists.
        /// </summary>
        List<BaseNumber> groupNumerator;
        List<BaseNumber> groupDenominator;

        public TextExpressionAnalyzer(Dictionary<string, decimal> data)
        {
            this.data = data;
        }

        public decimal GetValue(ref string text)
        {
            int pos = 0;
            return GetValue(ref text, ref pos);
        }

        /// <summary>
        /// pos is passed by ref, so a nested parse leaves it on the ')' where it stopped.
        /// </summary>
        internal decimal GetValue(ref string text, ref int pos)
        {
            Expression ex = GetExpression(ref text, ref pos);
            ex.CalculateValue();
            return ex.Value;
        }

        public Expression GetExpression(ref string text)
        {
            int start = 0;
            return GetExpression(ref text, ref start);
        }

        /// <summary>
        /// Resets the buffers, lists and expression, so one analyzer can be reused. The loop ends
        /// at the end of the text or at a ')', which it does not consume.
        /// </summary>
        internal Expression GetExpression(ref string text, ref int pos)
        {
            zmienna = "";
            wartosc = "";
            expression = new Expression();
            groupNumerator = new List<BaseNumber>();
            groupDenominator = new List<BaseNumber>();
            currentOperator = MathOperator.Multiplication;

            while (pos < text.Length && text[pos] != ')')
            {
                // Digits that come after letters become part of the variable name, so x2 is a
                // single variable. A '.' or ',' after the digits of a number belongs to that number.
                if (Char.IsNumber(text[pos]) || (wartosc.Length > 0 && (text[pos] == '.' || text[pos] == ',')))
                {
                    if (zmienna.Length > 0) zmienna += text[pos]; else wartosc += text[pos];
                }
                else if (Char.IsLetter(text[pos]))
                {
                    // A letter right after a number flushes the number first, so 2x becomes the
                    // factors 2 and x of one product.
                    if (wartosc.Length > 0 && zmienna.Length == 0)
                        AddValue();
                    zmienna += text[pos];
                }
                else
                {
                    // Any other character ends the pending number or variable.
                    this.CheckCanAddValue();

                    // Characters matched by no case, such as spaces, only end the pending token: 2
                    // 3 gives the factors 2 and 3 in one group, multiplied.
                    switch (text[pos])
                    {
                        case ',':
                        case '.':
                            break;

                        case ')':
                            break;

                        // A separate analyzer parses the bracket, so its buffers and group don't
                        // mix with this one's. It stops on ')', which the pos++ below skips, and
                        // its result enters as a single factor.
                        case '(':
                            {
                                pos++;
                                TextExpressionAnalyzer temp = new TextExpressionAnalyzer(data);
                                Expression er = temp.GetExpression(ref text, ref pos);
                                this.AddElement(er);
                            } break;
                        case '#':
                            {
                                // '#' skips to the next '('; without one the text is invalid.
                                int i = text.IndexOf('(', pos + 1);
                                if (i == -1)
                                    throw new ArgumentException("Niepoprawna deklaracja funkcji na pozycji " + pos.ToString() + ".", "text");
                                // Characters between '#' and '(' are skipped, so a function name
                                // has no effect and the bracket is parsed like a plain one.
                                pos = i + 1;
                                TextExpressionAnalyzer temp = new TextExpressionAnalyzer(data);
                                Expression er = temp.GetExpression(ref text, ref pos);
                                this.AddElement(er);
                            } break;

                        // Only after an element does a sign close the group; after '*', '/' or ':' it is the next factor's.
                        case '+':
                            if (currentOperator == MathOperator.Addition) this.AddGroup();
                            currentIsMinus = false;
                            break;

                        case '-':
                            if (currentOperator == MathOperator.Addition) this.AddGroup();
                            currentIsMinus = true;
                            break;

                        // The denominator flag covers only the next factor: 6/2*3 puts 6 and 3
                        // over 2, giving 18/2, and a/b/c puts both b and c in the denominator.
                        case '/':
                        case ':':
                            currentIsFraction = true;
                            currentOperator = MathOperator.Division;
                            break;

                        case '*':
                            currentOperator = MathOperator.Multiplication;
                            break;
                    }
                }

                pos++;
            }
            // Flushes the last literal or name and closes the final group.
            this.CheckCanAddValue();
            this.AddGroup();
            return expression;
        }

        internal decimal GetFunctionValue(ref string text, ref int pos)
        {
            // Finds the first '(' at or after pos and returns the value of the bracket that
            // follows it.
            int i = text.IndexOf('(', pos);
            pos = i + 1;
            TextExpressionAnalyzer temp = new TextExpressionAnalyzer(data);
            Expression er = temp.GetExpression(ref text, ref pos);
            er.CalculateValue();
            return er.Value;
        }

        private void AddElement(decimal value)
        {
            // Each value enters as a Number, negated when a '-' came before it: in 3-2 the 2 is
            // stored as -2.
            Number num = new Number();
            num.Value = value;
            if (currentIsMinus)
                num.ChangeSign();

            if (currentIsFraction)
                groupDenominator.Add(num);
            else
                groupNumerator.Add(num);
            // Records that a factor was just added, so a following '+' or '-' closes the group.
            currentOperator = MathOperator.Addition;
            currentIsMinus = false;
            currentIsFraction = false;
        }

        private void AddElement(Expression ex)
        {
            if (currentIsMinus)
                ex.ChangeSign();

            if (currentIsFraction)
                groupDenominator.Add(ex);
            else
                groupNumerator.Add(ex);
            currentOperator = MathOperator.Addition;
            currentIsMinus = false;
            currentIsFraction = false;
        }

        /// <summary>
        /// Zamyka grupę: iloczyn czynników licznika, podzielony przez iloczyn czynników mianownika,
        /// staje się jednym składnikiem wyrażenia. Pusta grupa nic nie dodaje.
        /// </summary>
        private void AddGroup()
        {
            if (groupNumerator.Count == 0 && groupDenominator.Count == 0)
                return;

            // With x = 3, the group for 2x is a Term of 2 and 3. When there are denominator
            // factors, the group becomes a Fraction of the two products, and a zero denominator
            // product throws DivideByZeroException in the Fraction constructor.
            BaseNumber item = new Term(groupNumerator.ToArray());
            if (groupDenominator.Count > 0)
                item = new Fraction(item.Value, new Term(groupDenominator.ToArray()).Value);
            expression.Add(item);
            groupNumerator.Clear();
            groupDenominator.Clear();
        }

        /// <summary>
        /// Dodaje zmienną lub wartość do wyrażenia.
        /// </summary>
        private void CheckCanAddValue()
        {
            if (zmienna.Length > 0)
                this.AddDataValue();
            else if (wartosc.Length > 0)
                this.AddValue();
        }

        /// <summary>
        /// Dodaje wartość zmiennej do wyrażenia.
        /// </summary>
        private void AddDataValue()
        {
            // A name is replaced by its value at once, so the built expression holds only numbers.
            // An unknown name throws.
            if (data.ContainsKey(zmienna))
            {
                this.AddElement(data[zmienna]);
                zmienna = "";
            }
            else
            {
                throw new ArgumentException("Podna w funkcji zmienna nie istnieje. (" + zmienna + ")", "data");
            }
        }

        /// <summary>
        /// Dodaje wartość liczbową do wyrażenia.
        /// </summary>
        private void AddValue()
        {
            // Text that is not a valid number, such as 1.2.3, fails to parse and throws.
            decimal value;
            // The literal is parsed with the invariant culture; ',' is read as '.'.
            if (Decimal.TryParse(wartosc.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value))
            {
                this.AddElement(value);
                wartosc = "";
            }
            else
                throw new ArgumentException("Podna w funkcji wartość liczbowa jest nieprawidłowa. (" + wartosc + ")", "text");
        }
    }
}
