/*
 * Holds a sum of BaseNumber terms in _items and reduces it one step at a time. CalculateStep
 * either steps an unfinished term or folds the first two finished terms into one, and repeats
 * until a single finished term is left; Value returns that term's value. Arithmetic appends cloned
 * terms (negated ones for Subtract), distributes multiplication over the terms, or divides each
 * term. The divisor properties rebuild the divisors common to all terms on every read. Clone
 * copies the whole object graph through binary serialization, so every type reachable from the
 * terms must be serializable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FenlaFen.Math
{
    /// <summary>
    /// Класс, представляющий формулу
    /// </summary>
    [Serializable]
    public class Expression : BaseNumber
    {
        /// <summary>
        /// Filled by CalcutaleDivisors and returned by the three divisor properties.
        /// </summary>
        decimal[] _divisors;
        BaseNumber[] _complexDivisors;
        string[] _symbolDivisors;

        /// <summary>
        /// Terms of the sum. Methods that read _items[0] expect at least one term.
        /// </summary>
        List<BaseNumber> _items = new List<BaseNumber>();

        #region Property

        public override bool IsFracton
        {
            get { return false; }
        }

        public override CalculatePrecision Precision
        {
            get { return CalculatePrecision.Expression; }
        }

        public override decimal Value
        {
            get
            {
                // Reading the value runs the whole reduction first, so it leaves the expression
                // holding a single term.
                CalculateValue();
                return _items[0].Value;
            }
            set
            {
                // Setting discards every term and leaves one finished, non-negative Number.
                _items.Clear();
                _items.Add(new Number(value));
                _isMinus = false;
                _isFinallyValue = true;
                _knowDivisors = false;
                _isComplexFinallyValue = false;
            }
        }

        public override decimal[] Divisors
        {
            get
            {
                // Rebuilt on every read, because the terms may have changed since the last one.
                CalcutaleDivisors();
                return _divisors;
            }
        }

        public override BaseNumber[] ComplexDivisors
        {
            get
            {
                CalcutaleDivisors();
                return _complexDivisors;
            }
        }

        public override string[] SymbolDivisors
        {
            get
            {
                CalcutaleDivisors();
                return _symbolDivisors;
            }
        }

        internal int ItemsCount
        {
            get { return _items.Count; }
        }

        #endregion Property

        public Expression(params BaseNumber[] items) : this("", items)
        {

        }

        public Expression(string symbol, params BaseNumber[] items)
            : base()
        {
            // An empty symbol gives no symbol entries at all.
            _symbols = symbol == "" ? new string[0] : new string[] { symbol };
            _items.AddRange(items);
            // Only a single finished term makes the expression final at once; anything else needs
            // stepping.
            _isFinallyValue = items.Length == 1 && items[0].IsFinallyValue;
        }

        public void SortItems()
        {
            // Sorts by ascending Precision. List.Sort is not stable, so terms of equal precision
            // may change their order.
            _items.Sort(CompareItems);
        }
       
        public override BaseNumber Clone()
        {
            // Serializing and reading back gives a deep copy. The stream is rewound to position 0
            // before it is read.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(ms, this);
                ms.Position = 0;
                return (BaseNumber)binFormatter.Deserialize(ms);
            }
        }

        public override void ChangeSign()
        {
            // The sign is flipped both on the expression and on each of its terms.
            _isMinus = !_isMinus;
            for (int i = 0; i < _items.Count; i++)
                _items[i].ChangeSign();
        }

        /// <summary>
        /// Подсчитывает один шаг выполнения вычислений
        /// </summary>
        /// <returns>Успешно ли выполнен шаг</returns>
        public override bool CalculateStep()
        {
            // A final expression has nothing left to step.
            if (_isFinallyValue)
                return false;

            // An unfinished term among the first two is stepped first; only final terms are folded.
            if (!_items[0].IsFinallyValue)
                _items[0].CalculateStep();
            else if (_items.Count > 1 && !_items[1].IsFinallyValue)
                _items[1].CalculateStep();
            else if (_items.Count > 1)
            {
                // The term of equal or higher precision absorbs the other. For example, with
                // [Fraction, Number], Fraction >= Number, so the fraction adds the number and the
                // number is removed.
                if (_items[0].Precision >= _items[1].Precision)
                {
                    _items[0].Add(_items[1]);
                    _items.RemoveAt(1);
                }
                else
                {
                    _items[1].Add(_items[0]);
                    _items.RemoveAt(0);
                }
            }

            // With one term left, the expression is final exactly when that term is.
            if (_items.Count == 1)
                _isFinallyValue = _items[0].IsFinallyValue;

            // True means more steps are still needed.
            return !_isFinallyValue;
        }

        public override void CalculateValue()
        {
            // Loops until final and relies on each step to make progress.
            while (!_isFinallyValue)
                CalculateStep();
        }

        public override bool CalcutalePower(BaseNumber number)
        {
            // A final expression has one term, so the power goes to that term.
            if (!IsFinallyValue)
                return false;

            _items[0].AddToPower(number);
            _items[0].CalcutalePower();
            return true;
        }

        public override bool Reduce()
        {
            // Reports that nothing was reduced.
            return false;
        }

        public override void Add(BaseNumber value)
        {
            _isFinallyValue = false;
            // Expressions with equal symbols keep the value as a further term.
            if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
            {
                _items.Add(value);
                return;
            }

            // An Expression argument is flattened: its terms are cloned one by one, so the
            // argument is left unchanged.
            if (value is Expression)
            {
                Expression expr = value as Expression;
                for (int i = 0; i < expr._items.Count; i++)
                    _items.Add(expr._items[i].Clone());
            }
            else
            {
                _items.Add(value.Clone());
            }
        }

        public override void Subtract(BaseNumber value)
        {
            // Equal symbols cancel to 0. This path returns before the final flag is cleared.
            if(IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
            {
                _items.Clear();
                _items.Add(new Number(0));
                return;
            }
            _isFinallyValue = false;

            // Each term of the subtrahend is cloned and negated; subtracting (a + 2) appends -a
            // and -2.
            if(value is Expression)
            {
                Expression expr = value as Expression;
                for (int i = 0; i < expr._items.Count; i++)
                {
                    BaseNumber item = expr._items[i].Clone();
                    item.ChangeSign();
                    _items.Add(item);
                }
            }
            else
            {
                BaseNumber item = value.Clone();
                item.ChangeSign();
                _items.Add(item);
            }
        }

        public override void Multiply(BaseNumber value)
        {
            if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
            {
                // Equal symbols raise the power by one, as in x·x = x².
                AddToPower(1);
                return;
            }

            if (value is Expression)
            {
                Expression expr = (Expression)value;
                // The count is taken before the loop, so products appended here are not multiplied
                // again. For (a+b)(c+d): j=0 appends a·c and turns a into a·d; j=1 appends b·c and
                // turns b into b·d, giving [a·d, b·d, a·c, b·c].
                int count = _items.Count;
                for (int j = 0; j < count; j++)
                {
                    for (int i = 0; i < expr._items.Count; i++)
                    {
                        if (i == expr._items.Count - 1)
                            _items[j].Multiply(expr._items[i]);
                        else
                        {
                            BaseNumber item = _items[j].Clone();
                            item.Multiply(expr._items[i]);
                            _items.Add(item);
                        }
                    }
                }
                _isFinallyValue = false;
            }
            else
            {
                // A single factor multiplies each term in place.
                for (int i = 0; i < _items.Count; i++)
                    _items[i].Multiply(value);
            }
        }

        public override void Divide(BaseNumber value)
        {
            // Equal symbols divide to 1.
            if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
            {
                _items.Clear();
                _items.Add(new Number(1));
                return;
            }

            // A sum is divided term by term.
            for (int i = 0; i < _items.Count; i++)
                _items[i].Divide(value);

            // After dividing, the expression is reduced right away.
            CalculateValue();
        }

        public override string ToString()
        {
            // Terms are joined with a plus; a negative term shows its own minus instead.
            string text = "";
            for (int i = 0; i < _items.Count; i++)
            {
                string item = _items[i].ToString();
                text += (i > 0 && !item.StartsWith("<mo>-</mo>") ? "<mo>+</mo>" : "") + item;
            }
            // Symbols are written after all the terms.
            return text + GetSymbolsString();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Utility

        private int CompareItems(BaseNumber a, BaseNumber b)
        {
            // Orders terms by the declared order of CalculatePrecision, from Number up to
            // FractionExpression.
            return a.Precision.CompareTo(b.Precision);
        }

        /// <summary>
        /// Keeps a divisor of the first term only if it is found in every other term. The counter
        /// starts at 1 for the first term and must reach the item count; the decimal lists are
        /// ascending. For example, {2,3,6} and {2,4} give {2}.
        /// </summary>
        private void CalcutaleDivisors()
        {
            List<decimal> divisors = new List<decimal>();
            List<BaseNumber> complexDivisors = new List<BaseNumber>();
            List<string> symbolDivisors = new List<string>();

            int counter = 1;

            // The break on a larger divisor relies on each term's decimal divisors being
            // ascending. Once it passes the wanted value, no match can follow.
            for (int i = 0; i < _items[0].Divisors.Length; i++)
            {
                for (int j = 1; j < _items.Count; j++)
                {
                    for (int k = 0; k < _items[j].Divisors.Length; k++)
                    {
                        if (_items[j].Divisors[k] == _items[0].Divisors[i])
                            counter++;
                        else if (_items[j].Divisors[k] > _items[0].Divisors[i])
                            break;
                    }

                    if (counter <= j) // выходим, если текущий делитель уже не встречается в следующем элементе выражения
                        break;
                }

                if (counter == _items.Count)
                    divisors.Add(_items[0].Divisors[i]);

                counter = 1;
            }

            // No order is assumed for symbol divisors, so each term's list is scanned to its end,
            // and each match in it adds to the counter.
            for (int i = 0; i < _items[0].SymbolDivisors.Length; i++)
            {
                for (int j = 1; j < _items.Count; j++)
                {
                    for (int k = 0; k < _items[j].SymbolDivisors.Length; k++)
                    {
                        if (_items[j].SymbolDivisors[k] == _items[0].SymbolDivisors[i])
                            counter++;
                    }

                    if (counter <= j) // выходим, если текущий делитель уже не встречается в следующем элементе выражения
                        break;
                }

                if (counter == _items.Count)
                    symbolDivisors.Add(_items[0].SymbolDivisors[i]);

                counter = 1;
            }

            // A null list of complex divisors counts as empty, both for the first term and for the
            // others.
            for (int i = 0; _items[0].ComplexDivisors != null && i < _items[0].ComplexDivisors.Length; i++)
            {
                for (int j = 1; j < _items.Count; j++)
                {
                    for (int k = 0; _items[j].ComplexDivisors != null && k < _items[j].ComplexDivisors.Length; k++)
                    {
                        if (_items[j].ComplexDivisors[k] == _items[0].ComplexDivisors[i])
                            counter++;
                    }

                    if (counter <= j) // выходим, если текущий делитель уже не встречается в следующем элементе выражения
                        break;
                }

                if (counter == _items.Count)
                    complexDivisors.Add(_items[0].ComplexDivisors[i]);

                counter = 1;
            }

            _divisors = divisors.ToArray();
            _complexDivisors = complexDivisors.ToArray();
            _symbolDivisors = symbolDivisors.ToArray();
            // Flags the divisors as known once all three arrays are rebuilt.
            _knowDivisors = true;
        }

        #endregion Utility
    }
}
