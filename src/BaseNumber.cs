#pragma warning disable 1591 // Wyłączenie ostrzeżeń o braku komentarzy xml

using System;
using System.Collections.Generic;

namespace FenlaFen.Math
{
    /// <summary>
    /// Base of the number tree: sign, symbols, an optional stored power and divisor lists used by
    /// the reduction helpers.
    /// </summary>
    [Serializable]
    public abstract class BaseNumber
    {
        /// <summary>
        /// Sprawda czy całe wyrażenie jest minusem.
        /// </summary>
        /// <returns></returns>
        public bool IsMinus
        {
            get
            {
                return _isMinus;
            }
        }

        /// <summary>
        /// Wartoś wielkości żaden z elementów nie ma podanej wartości liczbowej.
        /// </summary>
        /// <value><c>true</c> if this instance is finally value; otherwise, <c>false</c>.</value>
        public bool IsFinallyValue { get { return _isFinallyValue; } }

        /// <summary>
        /// Wartoś wielkości żaden z elementów nie ma podanej wartości liczbowej, ale wielkość zawiera nieświadome lub symbol.
        /// </summary>
        /// <value><c>true</c> if this instance is finally complex value; otherwise, <c>false</c>.</value>
        public bool IsComplexFinallyValue { get { return _isComplexFinallyValue; } }

        /// <summary>
        /// Wielkość zawiera symbol.
        /// </summary>
        /// <value><c>true</c> if this instance is symbol; otherwise, <c>false</c>.</value>
        public bool IsSymbol { get { return _symbols != null && _symbols.Length > 0; } }

        /// <summary>
        /// Program znana lub nie dzielniki tej liczby.
        /// </summary>
        /// <returns></returns>
        public bool KnowDivisors { get { return _knowDivisors; } }

        /// <summary>
        /// Wielkość jest ułamkiem zwykłym.
        /// </summary>
        /// <value><c>true</c> if this instance is fracton; otherwise, <c>false</c>.</value>
        public abstract bool IsFracton { get; }

        /// <summary>
        /// Gets the precision.
        /// </summary>
        /// <value>The precision.</value>
        public abstract CalculatePrecision Precision { get; }

        /// <summary>
        /// Zwraca wartość liczbową tej liczby.
        /// </summary>
        /// <value>The value.</value>
        public abstract decimal Value { get; set; }

        /// <summary>
        /// Returns the power of this number or null.
        /// </summary>
        public virtual BaseNumber Power { get { return _power; } }

        /// <summary>
        /// Gets the divisors.
        /// </summary>
        /// <value>The divisors.</value>
        public abstract decimal[] Divisors { get; }

        /// <summary>
        /// Gets the complex divisors.
        /// </summary>
        /// <value>The complex divisors.</value>
        public abstract BaseNumber[] ComplexDivisors { get; }

        /// <summary>
        /// Gets the symbol divisors.
        /// </summary>
        /// <value>The symbol divisors.</value>
        public abstract string[] SymbolDivisors { get; }

        /// <summary>
        /// Gets the symbols.
        /// </summary>
        /// <value>The symbols.</value>
        public virtual string[] Symbols { get { return _symbols; } }

        /// <summary>
        /// Zwraca true jeśli nie wszystkei elementy z liczby mają ustawione martości.
        /// </summary>
        public bool HasUnknown { get { return _hasUnknown; } }

        /// <summary>
        /// Zwraca true jeśli ta liczba jest niewiadomą.
        /// </summary>
        public bool IsUnknown { get { return _isUnknown; } }

        /// <summary>
        /// Oblicza zapamiętaną potęgę i ją czyści.
        /// </summary>
        public void CalcutalePower()
        {
            // The stored power is applied once and then dropped, so a second call passes null.
            CalcutalePower(_power);
            _power = null;
        }

        /// <summary>
        /// Klonuje tę liczbę.
        /// </summary>
        /// <returns></returns>
        public abstract BaseNumber Clone();

        public abstract void ChangeSign();

        /// <summary>
        /// Oblicza tylko jeden element całego drzewa i zwraca true jeśli obliczył element.
        /// </summary>
        /// <returns><c>true</c> if this instance calculate step.; otherwise, <c>false</c>.</returns>
        public abstract bool CalculateStep();

        /// <summary>
        /// Calculates the value.
        /// </summary>
        public abstract void CalculateValue();

        /// <summary>
        /// Calculates the power.
        /// </summary>
        /// <param name="number">The number.
        /// Użyj jedynie w mnoeniu wyrażeń, pamiętaj o wyczyszczeniu _power wywołując CalutalePower()</param>
        public abstract bool CalcutalePower(BaseNumber number);

        /// <summary>
        /// Próbuje uprościć tę wielkość.
        /// </summary>
        /// <returns></returns>
        public abstract bool Reduce();

        /// <summary>
        /// Dodaje podana wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Add(decimal value)
        {
            // Non-integral values go through Fraction and integral ones through Number; 2.5
            // becomes a Fraction, 3 a Number.
            if (value - decimal.Truncate(value) != 0)
                Add(new Fraction(value));
            else
                Add(new Number(value));
        }

        /// <summary>
        /// Odejmuje podana wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Subtract(decimal value)
        {
            if (value - decimal.Truncate(value) != 0)
                Subtract(new Fraction(value));
            else
                Subtract(new Number(value));
        }

        /// <summary>
        /// Mnoży przez podaną wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Multiply(decimal value)
        {
            if (value - decimal.Truncate(value) != 0)
                Multiply(new Fraction(value));
            else
                Multiply(new Number(value));
        }

        /// <summary>
        /// Dzieli przez podaną wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Divide(decimal value)
        {
            if (value - decimal.Truncate(value) != 0)
                Divide(new Fraction(value));
            else
                Divide(new Number(value));
        }

        /// <summary>
        /// Dodaje podana liczbę do szesciany wielkości.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddToPower(decimal value)
        {
            AddToPower(new Number(value));
        }

        /// <summary>
        /// Dodaje podana liczbę do szesciany wielkości.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddToPower(BaseNumber value)
        {
            // The first call stores value + 1, so AddToPower(2) on a number with no stored power
            // gives a power of 3; later calls add value unchanged.
            if (_power == null)
            {
                // Cloned so later changes to the stored power do not reach the caller's object.
                _power = value.Clone();
                _power.Add(1);
            }
            else
            {
                _power.Add(value);
            }
        }

        /// <summary>
        /// Dodaje podana wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void Add(BaseNumber value);

        /// <summary>
        /// Odejmuje podana wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void Subtract(BaseNumber value);

        /// <summary>
        /// Mnoży przez podaną wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void Multiply(BaseNumber value);

        /// <summary>
        /// Dzieli przez podaną wartość liczbową.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void Divide(BaseNumber value);

        /// <summary>
        /// Dzieli przez podaną wartość symboliczną.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns></returns>
        public bool Divide(string symbol)
        {
            // If the symbol appears more than once, the last match is removed; only one occurrence
            // goes per call.
            int index = -1;
            // _symbols must not be null here, because its length is read before IsSymbol is
            // checked.
            for (int i = 0; i < _symbols.Length; i++)
                if (_symbols[i] == symbol)
                    index = i;

            if (IsSymbol && index != -1)
            {
                // Builds a copy one shorter, shifting entries after index down by one; for {x,y,z}
                // with index = 1 the result is {x,z}.
                string[] sym = new string[_symbols.Length - 1];
                for (int i = 0; i < _symbols.Length - 1; i++)
                    if (i >= index)
                        sym[i] = _symbols[i + 1];
                    else
                        sym[i] = _symbols[i];
                _symbols = sym;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dzieli przez wszysktie wystapienia podanych wielkości tablicy.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <returns></returns>
        public bool Divide(string[] symbols)
        {
            List<string> new_sym = new List<string>();
            // Each stored symbol can be marked once; a symbol repeated in the argument removes one
            // more stored copy per repeat.
            bool[] removed = new bool[_symbols.Length];
            for (int k = 0; k < symbols.Length; k++)
                for (int i = 0; i < _symbols.Length; i++)
                    if (symbols[k] == _symbols[i] && !removed[i])
                    {
                        removed[i] = true;
                        break;
                    }

            for (int i = 0; i < _symbols.Length; i++)
                if (!removed[i])
                    new_sym.Add(_symbols[i]);

            int count = _symbols.Length;
            _symbols = new_sym.ToArray();
            // True only when every requested symbol matched a stored one; {x,x} against {x}
            // returns false but still removes that x.
            return count - new_sym.Count == symbols.Length;
        }

        /// <summary>
        /// Zwraca ciag wielkości przekazany w postaci MathMl.
        /// </summary>
        /// <returns></returns>
        public string GetSymbolsString()
        {
            if (_symbols == null || _symbols.Length == 0)
                return "";

            string rtn = "";
            for (int i = 0; i < _symbols.Length; i++)
            {
                // A symbol is written once, at its first entry, with the count of its copies:
                // {x,x} gives x².
                if (Array.IndexOf(_symbols, _symbols[i]) < i)
                    continue;
                int ile = 1;
                for (int k = i + 1; k < _symbols.Length; k++)
                    if (_symbols[i] == _symbols[k])
                        ile++;
                if (ile > 1)
                    rtn += "<msup><mrow><mi>" + _symbols[i] + " </mi><malignmark edge=\"right\"/></mrow><mn>" + ile + "</mn></msup> ";
                else
                    rtn += "<mi>" + _symbols[i] + " </mi>";
            }
            return rtn;
        }

        /// <summary>
        /// Przekazuje wynik sprawdzenia czy zadane dwie wielkości mają taki sam zestawi symboli.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns></returns>
        public static bool EqualsSymbols(BaseNumber a, BaseNumber b)
        {
            // a.Symbols and b.Symbols must both be non-null, because their lengths are read even
            // when IsSymbol is false.
            if (a.IsSymbol != b.IsSymbol || a.Symbols.Length != b.Symbols.Length)
                return false;

            bool theSame;
            // Marks matched entries of b so that {x,x} does not equal {x,y}: each symbol in b
            // pairs with one symbol in a at most.
            bool[] matched = new bool[b.Symbols.Length];
            for (int i = 0; i < a.Symbols.Length; i++)
            {
                theSame = false;
                for (int k = 0; k < b.Symbols.Length; k++)
                    if (a.Symbols[i] == b.Symbols[k] && !matched[k])
                    {
                        theSame = true;
                        matched[k] = true;
                        break;
                    }
                if (!theSame)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the nwd.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="nwd">The nwd.</param>
        /// <returns></returns>
        public static bool GetNWD(BaseNumber a, BaseNumber b, out decimal nwd)
        {
            // Scans both lists from the end and returns the first equal pair. This is the greatest
            // common divisor only if Divisors is sorted ascending.
            for (int ia = a.Divisors.Length - 1; ia >= 0; ia--)
                for (int ib = b.Divisors.Length - 1; ib >= 0; ib--)
                    if (a.Divisors[ia] == b.Divisors[ib])
                    {
                        nwd = b.Divisors[ib];
                        return true;
                    }
            // With no common divisor the result is 1 and false, so callers can still divide by it
            // harmlessly.
            nwd = 1;
            return false;
        }

        /// <summary>
        /// Pobiera nwd.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="nwd">The nwd.</param>
        /// <returns></returns>
        public static bool GetComplexNWD(BaseNumber a, BaseNumber b, out BaseNumber nwd)
        {
            if (a.ComplexDivisors == null || b.ComplexDivisors == null)
            {
                nwd = null;
                return false;
            }

            for (int ia = a.ComplexDivisors.Length - 1; ia >= 0; ia--)
                for (int ib = b.ComplexDivisors.Length - 1; ib >= 0; ib--)
                    if (a.ComplexDivisors[ia] == b.ComplexDivisors[ib])
                    {
                        nwd = b.ComplexDivisors[ib].Clone();
                        return true;
                    }

            nwd = null;
            return false;
        }

        /// <summary>
        /// Redukuje wielkości jeżeli to możliwe.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns></returns>
        public static bool TryReduce(BaseNumber a, BaseNumber b)
        {
            // Non-short-circuit |, so all three reductions always run, in this order, and the
            // result is true if any of them changed something.
            return BaseNumber.TryReduceBySymbol(a, b)
                   | BaseNumber.TryReduceByComplexNWD(a, b)
                   | BaseNumber.TryReduceByNWD(a, b);
        }

        /// <summary>
        /// Redukuje wielkości przez symbole jeżeli to możliwe.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns></returns>
        public static bool TryReduceBySymbol(BaseNumber a, BaseNumber b)
        {
            bool aCanCompleteCut, bCanCompleteCut;
            string[] nwd;

            // Runs both cut checks through their out parameters before anything is modified.
            if (BaseNumber.CanSymbolCut(a, b, out aCanCompleteCut, out bCanCompleteCut, out nwd))
            {
                // A full cut clears the symbol list instead of dividing.
                if (aCanCompleteCut)
                    a._symbols = new string[0];
                else
                    a.Divide(nwd);
                if (bCanCompleteCut)
                    b._symbols = new string[0];
                else
                    b.Divide(nwd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Redukuje wielkości jeżeli to możliwe.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns></returns>
        public static bool TryReduceByNWD(BaseNumber a, BaseNumber b)
        {
            decimal nwd;
            if (BaseNumber.GetNWD(a, b, out nwd))
            {
                a.Divide(new Number(nwd));
                b.Divide(new Number(nwd));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Redukuje wielkości jeżeli to możliwe.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <returns></returns>
        public static bool TryReduceByComplexNWD(BaseNumber a, BaseNumber b)
        {
            BaseNumber nwd;
            if (BaseNumber.GetComplexNWD(a, b, out nwd))
            {
                a.Divide(nwd);
                b.Divide(nwd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sprawdza czy istnieje jakiś wspólny symbol pomiedzy podanymi wyrażeniami.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="aCanCompleteCut">if set to <c>true</c> [a can complete cut].</param>
        /// <param name="bCanCompleteCut">if set to <c>true</c> [b can complete cut].</param>
        /// <param name="commonDivisor">The common divisor.</param>
        /// <returns></returns>
        public static bool CanSymbolCut(BaseNumber a, BaseNumber b, out bool aCanCompleteCut, out bool bCanCompleteCut, out string[] commonDivisor)
        {
            List<string> com = new List<string>();
            bool[] matched = new bool[b.SymbolDivisors.Length];
            for (int ia = 0; ia < a.SymbolDivisors.Length; ia++)
                for (int ib = 0; ib < b.SymbolDivisors.Length; ib++)
                if (a.SymbolDivisors[ia] == b.SymbolDivisors[ib] && !matched[ib])
                    {
                        com.Add(a.SymbolDivisors[ia]);
                        matched[ib] = true;
                        break;
                    }
            // Counted with the same once-per-entry matching as EqualsSymbols; when both lists are
            // equal, both flags are true.
            aCanCompleteCut = com.Count >= a.SymbolDivisors.Length;
            bCanCompleteCut = com.Count >= b.SymbolDivisors.Length;
            commonDivisor = com.ToArray();
            return com.Count > 0;
        }

        /// <summary>
        /// Sprawdza czy istnieje jakiś wspólny dzielnik pomiedzy podanymi wyrażeniami.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="aCanCompleteCut">if set to <c>true</c> [a can complete cut].</param>
        /// <param name="bCanCompleteCut">if set to <c>true</c> [b can complete cut].</param>
        /// <param name="commonDivisor">The common divisor.</param>
        /// <returns></returns>
        public static bool CanBaseNumberCut(BaseNumber a, BaseNumber b, out bool aCanCompleteCut, out bool bCanCompleteCut, out BaseNumber commonDivisor)
        {
            for (int ia = 0; ia < a.ComplexDivisors.Length; ia++)
                for (int ib = 0; ib < b.ComplexDivisors.Length; ib++)
                    if (a.ComplexDivisors[ia] == b.ComplexDivisors[ib])
                    {
                        commonDivisor = a.ComplexDivisors[ia];
                        // A full cut is reported only when the match is at index 0 of that side's
                        // list.
                        aCanCompleteCut = ia == 0;
                        bCanCompleteCut = ib == 0;
                        return true;
                    }

            commonDivisor = null;
            aCanCompleteCut = false;
            bCanCompleteCut = false;
            return false;
        }

        /// <summary>
        /// Sprawdza czy istnieje jakiś wspólny dzielnik liczbowy pomiedzy podanymi wyrażeniami.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">b.</param>
        /// <param name="aCanCompleteCut">if set to <c>true</c> [a can complete cut].</param>
        /// <param name="bCanCompleteCut">if set to <c>true</c> [b can complete cut].</param>
        /// <param name="commonDivisor">The common divisor.</param>
        /// <returns></returns>
        public static bool CanDecimalCut(BaseNumber a, BaseNumber b, out bool aCanCompleteCut, out bool bCanCompleteCut, out decimal commonDivisor)
        {
            for (int ia = 0; ia < a.Divisors.Length; ia++)
                for (int ib = 0; ib < b.Divisors.Length; ib++)
                    if (a.Divisors[ia] == b.Divisors[ib])
                    {
                        commonDivisor = a.Divisors[ia];
                        aCanCompleteCut = ia == 0;
                        bCanCompleteCut = ib == 0;
                        return true;
                    }

            commonDivisor = 1;
            aCanCompleteCut = false;
            bCanCompleteCut = false;
            return false;
        }

        /// <summary>
        /// Zwraca wartość liczbową jako tekst bez końcowych zer.
        /// </summary>
        /// <returns></returns>
        public string ValueToString(bool showMinus)
        {
            // Uses the current culture's decimal separator, while the trim loop below looks only
            // for '.'.
            string str = Value.ToString();
            int delete = 0;

            if (!showMinus && str[0] == '-')
                str = str.Remove(0, 1);

            // Trims only after a '.', so "10" stays "10" and "2.500" becomes "2.5".
            for (int i = str.Length - 1; i >= 1 && str.Contains("."); i--)
            {
                if (str[i] == '0')
                    delete++;
                else if (str[i] == '.')
                {
                    delete++;
                    break;
                }
                else break;
            }

            return str.Remove(str.Length - delete, delete);
        }

        protected bool _isMinus;
        protected bool _isFinallyValue = true;
        protected bool _isComplexFinallyValue;
        protected bool _knowDivisors;
        protected string[] _symbols;
        protected BaseNumber _power;
        protected bool _hasUnknown;
        protected bool _isUnknown;
    }
}
#pragma warning restore 1591
