/*
 * Holds a fraction as a numerator and a denominator that are themselves BaseNumbers, so each part
 * may be a plain Number or a wrapper such as a Term or Expression. A decimal given to a
 * constructor or to Value is turned into a reduced pair of Numbers. CalculateStep evaluates the
 * parts one step at a time and splits the finished result into a whole part and a remainder, which
 * the Value getter reads. Add, Multiply and Divide rewrite the two parts in place and can wrap a
 * part when the operand has a higher precision; Multiply and most Add paths then mark the fraction
 * as not final until it is evaluated again.
 */
#pragma warning disable 1591 // Wyłączenie ostrzeżeń o braku komentarzy xml

using System;

namespace FenlaFen.Math
{
    [Serializable]
    class Fraction : BaseNumber
    {
        /// <summary>
        /// Whole part of the evaluated fraction; Value returns it plus _finallyNumerator divided by
        /// the denominator.
        /// </summary>
        decimal _finallyInteger;
        /// <summary>
        /// Remainder left after the whole part, kept over the current denominator: for 7/3 it is 1
        /// and the whole part is 2, giving 2 + 1/3.
        /// </summary>
        decimal _finallyNumerator;
        BaseNumber _numerator;
        BaseNumber _denominator;
        /// <summary>
        /// Caches filled once by CalcutaleDivisors and guarded by _knowDivisors.
        /// </summary>
        decimal[] _divisors;
        BaseNumber[] _complexDivisors;

        public BaseNumber Numerator { get { return _numerator; } }
        public BaseNumber Denominator { get { return _denominator; } }

        public override bool IsFracton { get { return true; } }
        public override CalculatePrecision Precision { get { return CalculatePrecision.Fraction; } }

        /// <summary>
        /// Every read first runs CalculateValue, so reading Value can step the parts and refresh
        /// the whole part and remainder.
        /// </summary>
        public override decimal Value 
        { 
            get 
            {
                CalculateValue();
                return (_finallyInteger + (_finallyNumerator / _denominator.Value));
            }

            // Replaces both parts with plain Numbers. For 2.5 the whole part is 2 and the rest
            // 0.5, which scales to 5/10 and reduces to 1/2; the numerator becomes 1 + 2 * 2 = 5,
            // giving 5/2. A whole value such as 4 gives 4/1.
            set
            {
                _finallyInteger = decimal.Truncate(value);
                _finallyNumerator = value - _finallyInteger;
                if (_finallyNumerator == 0)
                {
                    _finallyNumerator = 0;
                    _numerator = new Number(_finallyInteger);
                    _denominator = new Number(1);
                }
                else
                {
                    decimal i = _finallyNumerator;
                    decimal k = 1;
                    // Scales the remainder and k by ten until the remainder is whole; 0.5 gives 5/10.
                    while (i != decimal.Truncate(i))
                    {
                        i *= 10;
                        k *= 10;
                    }

                    // When Number.NWD reports a common divisor, both scaled values are divided by
                    // it, so the stored pair is reduced.
                    decimal nwd;
                    if (Number.NWD(i, k, out nwd))
                    {
                        i /= nwd;
                        k /= nwd;
                    }
                    _finallyNumerator = i;
                    _numerator = new Number(_finallyNumerator + _finallyInteger * k);
                    _denominator = new Number(k);
                }
                // Negative exactly when one part is negative. Symbols and unknown flags are
                // cleared because the fraction now holds only numbers.
                _isMinus = _numerator.IsMinus != _denominator.IsMinus;
                _symbols = new string[0];
                _hasUnknown = false;
                _isUnknown = false;
            }
        }

        /// <summary>
        /// Both divisor getters compute on first use and then return the cached arrays.
        /// </summary>
        public override decimal[] Divisors { get { CalcutaleDivisors(); return _divisors; } }
        
        public override BaseNumber[] ComplexDivisors { get { CalcutaleDivisors(); return _complexDivisors; } }
        
        public override string[] SymbolDivisors { get { return _symbols; } }
        #region Construction

        #region Numeracja
        /// <summary>
        /// Initializes a new instance of the <see cref="Fraction"/> class.
        /// Nuemeracja: pierwsza linia to ilość parametrów, kolejny wiersz to para z kolejności parametrów liczby całej, licznika, mianownika.
        /// 1 w 1, 2 w 2, 3 w 3.
        /// 5 8 4 - 5 w 1, 8 w 2 i 4 w 3.
        /// 7 - musisz uzupełnić brki. Należy zadbać aby nie było wymieszanego trybu symbolu z numerycznym. albo wszysktie numerycznie albo symbolicznie.
        /// </summary>

        public Fraction(decimal value) : this("", value, 0, 1) { }

        public Fraction(decimal numerator, decimal denominator) : this("", 0, numerator, denominator) { }

        public Fraction(decimal integer, decimal numerator, decimal denominator) : this("", integer, numerator, denominator) { }

        public Fraction(string symbol, decimal value) : this(symbol, value, 0, 1) { }

        public Fraction(string symbol, decimal numerator, decimal denominator) : this(symbol, 0, numerator, denominator) { }

        public Fraction(string symbol, decimal integer, decimal numerator, decimal denominator)
        {
            // Folds the mixed number into one decimal to set the state; 1, 1, 2 gives 1.5. A zero
            // denominator throws DivideByZeroException here. A given denominator is kept: 1, 1, 2
            // is 3/2.
            Value = (integer * denominator + numerator) / denominator;
            if (denominator != 1)
            {
                _numerator = new Number(integer * denominator + numerator);
                _denominator = new Number(denominator);
            }
            // Recomputed because the pair may have just been replaced by the given, unreduced one.
            _isMinus = _numerator.IsMinus != _denominator.IsMinus;
            _isFinallyValue = true;
        }
        #endregion

        #endregion

        /// <summary>
        /// Zredukuj liczbnik z gianownikiem.
        /// </summary>
        /// <returns>true jeśli udało się zredujować liczniki.</returns>
        public bool TryCut()
        {
            // BaseNumber.TryReduce joins its three reductions with |, so reduction by symbols, by
            // complex divisor and by numeric divisor all run on the pair; the result is true if
            // any of them changed something.
            return TryReduce(_numerator, _denominator);
        }

        /// <summary>
        /// Odwróc liczbnik i mianownik.
        /// </summary>
        public void Revers()
        {
            // Only the two references are swapped; when both parts are final, the next Value read
            // refreshes the whole part and remainder.
            BaseNumber temp = _numerator;
            _numerator = _denominator;
            _denominator = temp;
        }

        /// <summary>
        /// Pobiera wartość licznika.
        /// </summary>
        /// <param name="numerator">The numerator.</param>
        /// <returns></returns>
        public bool GetNumerator(out decimal numerator)
        {
            // Gives the numerator only when it is a final value; otherwise 0 and false.
            if (_numerator.IsFinallyValue)
            {
                numerator = _numerator.Value;
                return true;
            }

            numerator = 0;
            return false;
        }

        /// <summary>
        /// Pobiera wartość mianownika.
        /// </summary>
        /// <param name="denominator">The denominator.</param>
        /// <returns></returns>
        public bool GetDenominator(out decimal denominator)
        {
            // Same rule as GetNumerator, but the fallback is 1 rather than 0.
            if (_denominator.IsFinallyValue)
            {
                denominator = _denominator.Value;
                return true;
            }

            denominator = 1;
            return false;
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// Zwraca ułamek w postaci MathMl.
        /// </summary>
        /// <returns></returns>
        public string ToString(bool alwaysShowAsFraction)
        {
            // Reading _denominator.Value can evaluate it. A denominator of 1 collapses to the
            // numerator alone, unless it is an unknown or the caller forces the fraction form; the
            // symbols follow in MathML either way.
            if (_denominator.Value == 1 && !_denominator.IsUnknown && !alwaysShowAsFraction)
                return _numerator.ToString() + GetSymbolsString();
            else
                return "<mfrac><mrow>" + _numerator.ToString()
                + "</mrow><mrow>" + _denominator.ToString()
                + "</mrow></mfrac>" + GetSymbolsString();
        }

        #region BaseNumber
        public override BaseNumber Clone()
        {
            // Memberwise copy first; then each part and the power are replaced by their own Clone,
            // and the symbol and divisor arrays are copied. The complex-divisor array is new, but
            // its elements are shared with this fraction.
            Fraction copy = (Fraction)MemberwiseClone();
            if (_numerator != null)
                copy._numerator = _numerator.Clone();
            if (_denominator != null)
                copy._denominator = _denominator.Clone();
            if (_power != null)
                copy._power = _power.Clone();
            if (_symbols != null)
                copy._symbols = (string[])_symbols.Clone();
            if (_divisors != null)
                copy._divisors = (decimal[])_divisors.Clone();
            if (_complexDivisors != null)
                copy._complexDivisors = (BaseNumber[])_complexDivisors.Clone();
            return copy;
        }

        public override void ChangeSign()
        {
            // Only the numerator's sign is flipped, so the minus of a negative fraction sits on
            // top.
            _isMinus = !_isMinus;
            _numerator.ChangeSign();
        }

        public override bool CalculateStep()
        {
            if (_numerator.IsFinallyValue && _denominator.IsFinallyValue)
            {
                _isFinallyValue = true;
                // Whole-part split; for 7/3, the rest _finallyNumerator is 1 and _finallyInteger
                // is 2. The numerator and denominator stay as they are, and stepping ends.
                _finallyNumerator = _numerator.Value % _denominator.Value;
                _finallyInteger = decimal.Truncate(_numerator.Value / _denominator.Value);
                return false;
            }

            // Otherwise the parts are stepped one element at a time, numerator before denominator.
            // True means one element changed and the caller should step again.
            if (!_numerator.IsFinallyValue)
                if (_numerator.CalculateStep())
                    return true;

            if (!_denominator.IsFinallyValue)
                if (_denominator.CalculateStep())
                    return true;
            return false;
        }

        /// <summary>
        /// Loops until CalculateStep returns false: both parts are final, or neither can take
        /// another step.
        /// </summary>
        public override void CalculateValue()
        {
            while (CalculateStep()) ;
        }

        public override bool CalcutalePower(BaseNumber number)
        {
            // Only a final fraction raises its power. Because of &&, the denominator is left
            // untouched when the numerator's call fails.
            if (!this.IsFinallyValue)
                return false;
            return _numerator.CalcutalePower(number) && _denominator.CalcutalePower(number);
        }

        public override bool Reduce()
        {
            return TryReduce(_numerator, _denominator);
        }

        public override void Add(BaseNumber value)
        {
            // Preconditions: the value and both parts of this fraction must be final values, and
            // the symbol sets must match. Each failure throws a plain Exception.
            if (!value.IsFinallyValue)
                throw new Exception("Try add no finally value to Fraction.");

            if (!_numerator.IsFinallyValue 
                || !_denominator.IsFinallyValue)
                throw new Exception("Try add to no finally value.");

            if (!BaseNumber.EqualsSymbols(this, value))
                throw new Exception("Try add no support value to Fraction.");

            //Dodawaie 0.
            if (!value.IsComplexFinallyValue && value.Value == 0)
                return;

            // Fraction plus fraction works on a clone of the value and brings both operands to one
            // denominator: 1/2 + 1/3 becomes 3/6 + 2/6, and the numerators sum to 5/6. Whichever
            // numerator has the higher or equal Precision receives the sum. This path returns
            // before the flag at the end, so _isFinallyValue is left as it was.
            if (value.IsFracton && value is Fraction)
            { // Dodawanie dwóch nie skomplikowanych wartości
                Fraction value1 = (Fraction)value.Clone();

                Fraction.SetTheSameDenumerators(this, value1);

                if (_numerator.Precision >= value1._numerator.Precision)
                    _numerator.Add(value1._numerator);
                else
                {
                    value1._numerator.Add(_numerator);
                    _numerator = value1._numerator;
                }
                return;
            }
            else if (!value.IsComplexFinallyValue)
            { // Dodaje nieskomplikowaną liczby
                // A plain value is scaled by the denominator and added to the numerator: 1/2 + 3
                // gives 1 + 3 * 2 = 7, so 7/2. With a complex denominator, the scaled value is
                // built as an Expression instead.
                if (!_denominator.IsComplexFinallyValue)
                { // Nieskomplikowana liczba i nieskomplkikowany mianownik.
                    BaseNumber temp = value.Clone();
                    temp.Multiply(_denominator);
                    _numerator.Add(temp);
                }
                else
                {/* re + ab/cd
                      re * p(cd) + ab
                    ----------------
                           p(nc*d)
                */
                    Expression ex = new Expression(value);
                    ex.Multiply(_denominator);
                    //Dodawanie nieskomplikoawnej wielkości do wyrażenia.
                    if (_numerator.Precision >= ex.Precision)
                        _numerator.Add(ex);
                    else
                    {
                        ex.Add(_numerator);
                        _numerator = ex;
                    }
                }
            }
            else
            { // Dodaje skomplikowaną liczby
                // A complex value, scaled by the denominator, is added into a numerator that is
                // already an Expression; any other numerator is joined with it in a new
                // Expression.
                if (_numerator is Expression)
                {/* 
                     a + n*re*p(cd), n,p = 1 lub -1
                    -----------------
                          cd
                */
                    BaseNumber temp = value.Clone();
                    temp.Multiply(_denominator);
                    _numerator.Add(temp);
                }
                else
                {/* 
                     i + ab, re = i|ab, i,n,p = 1 lub -1
                    -----------------
                          n p(c * d)
                */
                    BaseNumber temp = value.Clone();
                    temp.Multiply(_denominator);
                    _numerator = new Expression(_numerator, temp);
                }
            }

            // The non-fraction paths leave the fraction not final. CalculateStep sets the flag
            // again once both parts are final; until then, IsFinallyValue checks such as those at
            // the top of Add reject it.
            _isFinallyValue = false;
        }

        public override void Subtract(BaseNumber value)
        {
            // The caller's value is negated for the duration of Add and restored afterwards, so
            // subtraction follows every Add rule.
            value.ChangeSign();
            Add(value);
            value.ChangeSign();
        }

        public override void Multiply(BaseNumber value)
        {
            // Multiplying by a final zero resets the fraction to 0/1 and keeps it final.
            if (value.IsFinallyValue && value.Value == 0)
            {
                _numerator = new Number(0);
                _denominator = new Number(1);
                _isFinallyValue = true;
                return;
            }
            else if (IsSymbol && value.IsSymbol && BaseNumber.EqualsSymbols(this, value))
            {
                // Equal symbol sets add one to the stored power of both parts.
                _numerator.Power.Add(1);
                _denominator.Power.Add(1);
            }
            else if (value.IsFracton && value is Fraction)
            {
                // Fraction times fraction multiplies part by part with no reduction: 2/3 * 3/4
                // gives 6/12.
                Fraction frac = (Fraction)value;
                Multiply(ref _numerator, frac._numerator);
                Multiply(ref _denominator, frac._denominator);
            }
            else Multiply(ref _numerator, value);

            _isFinallyValue = false;
        }

        private void Multiply(ref BaseNumber thisElement, BaseNumber value)
        {
            // Multiplies in place when the value is final or not more precise than the element.
            // Otherwise the element is replaced through ref by a wrapper that holds the product:
            // an Expression when the value has Expression precision, and a Term in every other
            // case.
            if (value.IsFinallyValue || value.Precision <= thisElement.Precision)
                thisElement.Multiply(value);
            else
            {
                if (value.Precision == CalculatePrecision.Expression)
                {
                    thisElement = new Expression(thisElement);
                    thisElement.Multiply(value);
                }
                else thisElement = new Term(thisElement, value);
            }
        }

        public override void Divide(BaseNumber value)
        {
            if (IsSymbol && value.IsSymbol && BaseNumber.EqualsSymbols(this, value))
            {
                _finallyInteger = 1;
                _finallyNumerator = 0;
                // Dividing by the same symbols gives 1: the numerator and the denominator are set
                // to 1 and the fraction is marked as finished.
                _numerator.Value = 1;
                _denominator.Value = 1;
                _isFinallyValue = true;
            }
            else if (value.IsFracton && value is Fraction)
            {
                // Dividing by a fraction multiplies by its reciprocal: 1/2 divided by 3/4 is 1*4
                // over 2*3, so 4/6. Any other value multiplies the denominator, so 1/2 divided by
                // 3 gives 1/6.
                Fraction frac = (Fraction)value;
                Multiply(ref _numerator, frac._denominator);
                Multiply(ref _denominator, frac._numerator);
            }
            else Multiply(ref _denominator, value);
        }
        #endregion

        void CalcutaleDivisors()
        {
            // Runs once per instance while _knowDivisors is false. The numeric divisors are the
            // numerator's, and the complex divisors hold one Fraction 1/d for each divisor d of
            // the denominator.
            if (!_knowDivisors)
            {
                _divisors = Numerator.Divisors;
                _complexDivisors = new BaseNumber[Denominator.Divisors.Length];
                for (int i = 0; i < Denominator.Divisors.Length; i++)
                    _complexDivisors[i] = new Fraction(1, Denominator.Divisors[i]);
                _knowDivisors = true;
            }
        }

        internal static void SetTheSameDenumerators(Fraction a, Fraction b)
        {
            // Reference check: passing one fraction as both arguments would multiply it by its own
            // denominator twice.
            if (a == b)
                return;

            // A's original denominator is copied first, because a's is multiplied next and b needs
            // the old value. For 1/2 and 1/3 the result is 3/6 and 2/6.
            BaseNumber val = a._denominator.Clone();

            a._denominator.Multiply(b._denominator);
            a._numerator.Multiply(b._denominator);

            b._denominator.Multiply(val);
            b._numerator.Multiply(val);
        }
    }
}
#pragma warning restore 1591
