/*
 * Holds one decimal number, optionally tagged with symbol names. Its magnitude and sign are stored
 * apart, so arithmetic and powers work on the magnitude and set the sign afterwards. The
 * arithmetic methods change the instance in place and throw when the other operand is not a final
 * plain value or when symbols would have to mix. Divisors are computed on demand and cached behind
 * _knowDivisors, which the Value setter clears. The static helpers give the greatest common
 * divisor and least common multiple of two values.
 */
using System;
using System.Collections.Generic;

namespace FenlaFen.Math
{
	/// <summary>
	/// A plain decimal number. The magnitude is stored non-negative in _value, and the sign is kept
	/// separately in _isMinus; Value reads and writes the signed number.
	/// </summary>
	[Serializable]
	public sealed class Number : BaseNumber
	{
		/// <summary>
		/// Kept as the magnitude: the setter and constructors negate a negative input here and
		/// record the sign in _isMinus.
		/// </summary>
		private decimal _value;
		private decimal[] _divisors;

		public override bool IsFracton { get { return false; } }

		public override CalculatePrecision Precision{ get { return CalculatePrecision.Number; } }

		public override decimal Value
		{
			get { return _isMinus ? -_value : _value; }
			set
			{
				// Assigning the current value is ignored, so the cached divisors and the symbols
				// survive an unchanged write.
				if (Value != value)
				{
					_value = value;
					_isMinus = _value < 0;
					_knowDivisors = false;
					if (_isMinus)
					{
						_value = -_value;
					}
					// A zero value drops its symbols and unknown flag, so a zero result reads as a
					// plain 0.
					if (_value == 0)
					{
						_symbols = new string[0];
						_hasUnknown = false;
					}
				}
			}
		}

		public override decimal[] Divisors
		{
			get { CalcutaleDivisors(); return _divisors; }
		}

		public override BaseNumber[] ComplexDivisors { get { return null; } }

		public override string[] SymbolDivisors { get { return _symbols; } }

		public Number() : this("", 0) { }

		public Number(decimal value) : this("", value) { }

		public Number(string symbol, decimal value)
		{
			// An empty symbol string means no symbol, giving an empty array rather than a
			// one-element array.
			_symbols = symbol == "" ? new string[0] : new string[] { symbol };
			_value = value;
			_isMinus = value < 0;

			if (_isMinus)
			{
				_value = -_value;
			}
		}

		/// <summary>
		/// Creates a bare unknown with coefficient 1, flagged as unknown, with the requested sign.
		/// </summary>
		public Number(string symbol, bool isMinus)
		{
			_symbols = new string[] { symbol };
			_value = 1;
			_hasUnknown = true;
			_isUnknown = true;
			_isMinus = isMinus;
		}

		public override BaseNumber Clone()
		{
			return (BaseNumber)this.MemberwiseClone();
		}

		public override string ToString()
		{
			// Emits MathML elements: an optional minus operator, the magnitude as a number
			// element, then the symbol text.
			return
				(IsMinus ? "<mo>-</mo>" : "") +
				"<mn>" + ValueToString(false) + "</mn>" +
				GetSymbolsString();
		}

		public override void ChangeSign()
		{
			_isMinus = !_isMinus;
		}

		public override bool CalculateStep()
		{
			return false;
		}

		public override void CalculateValue() { }

		/// <summary>
		/// A fractional exponent p/q takes the q-th root and then raises the result to the power p.
		/// For example, 8^(1/3) gives 2.
		/// </summary>
		public override bool CalcutalePower(BaseNumber number)
		{
			if (number.IsFracton && number.IsFinallyValue)
			{
				decimal topValue, botValue;
				Fraction fraction = (Fraction)number;
				if (fraction.GetNumerator(out topValue) &&
					fraction.GetDenominator(out botValue))
				{
					if (IsMinus && botValue > 1) throw new Exception("Nie istnieje pierwiastek z liczb ujemnych!");
					// The root is taken through double arithmetic, so the result can carry
					// rounding error.
					if (botValue > 1)
						_value = (decimal)System.Math.Pow((double)_value, 1 / (double)botValue);

					decimal baseValue = _value;
					for (decimal t = topValue; t > 1; t--)
						_value *= baseValue;
				}

				if (number.IsMinus && _value != 0)
				{
					_value = 1 / _value;
				}
				_isMinus = _isMinus && topValue % 2 != 0;
				return true;
			}
			else if (number.IsFinallyValue)
			{
				decimal baseValue = _value;
				// Repeated multiplication uses the integer part of the exponent's magnitude; an
				// exponent of 0 gives 1.
				int exponent = System.Math.Abs((int)number.Value);
				// Example: base 2 with exponent 3 runs the loop for a = 3 and 2, giving 8; with
				// exponent -3 the reciprocal below turns it into 0.125.
				if (exponent == 0) _value = 1;
				for (int a = exponent; a > 1; a--)
				{
					_value *= baseValue;
				}

				if (number.IsMinus && _value != 0)
				{
					_value = 1 / _value;
				}
				// A negative base keeps its minus only for an odd exponent, so (-2)^2 gives 4 and
				// (-2)^3 gives -8.
				_isMinus = _isMinus && exponent % 2 != 0;
				return true;
			}
			return false;
		}

		public override bool Reduce()
		{
			return false;
		}

		public override void Add(BaseNumber value)
		{
			bool equalSymbols = EqualsSymbols(this, value);
			if (value.IsFinallyValue == false || value.IsComplexFinallyValue || (equalSymbols == false && _value != 0))
				throw new Exception("Try add no support value to Nummber.");

			// Zero takes over the operand's value and symbols, so 0 + 3x becomes 3x without a
			// symbol match.
			if (_value == 0)
			{
				this.Value = value.Value;
				this._symbols = value.Symbols;
				return;
			}
			this.Value += value.Value;
		}

		public override void Subtract(BaseNumber value)
		{
			bool equalSymbols = EqualsSymbols(this, value);
			if (value.IsFinallyValue == false || value.IsComplexFinallyValue || (equalSymbols == false && _value != 0))
				throw new Exception("Try add no support value to Nummber.");

			if (_value == 0)
			{
				this.Value = value.Value;
				this._symbols = value.Symbols;
				// The setter copied the operand's sign, so it is flipped here: 0 - 5 gives -5.
				this._isMinus = !value.IsMinus;
				return;
			}
			this.Value -= value.Value;
		}

		public override void Multiply(BaseNumber value)
		{
			if (value.IsFinallyValue == false || value.IsComplexFinallyValue)
				throw new Exception("Try add no support value to Nummber.");

			// A zero factor short-circuits, and the setter then clears the symbols.
			if (_value == 0 || value.Value == 0)
			{
				this.Value = 0;
				return;
			}

			// Signed values are multiplied, so the setter gets the sign of the product.
			this.Value *= value.Value;
			
			// This number's symbols fill the front of the merged array and the operand's fill it
			// from the end.
			string[] nsym = new string[Symbols.Length + value.Symbols.Length];
			for (int a = 0; a < _symbols.Length; a++)
			{
				nsym[a] = _symbols[a];
			}

			for (int a = 0; a < value.Symbols.Length; a++)
			{
				nsym[nsym.Length - a - 1] = value.Symbols[a];
			}
			_symbols = nsym;
		}

		public override void Divide(BaseNumber value)
		{
			bool equalSymbols = EqualsSymbols(this, value);
			if (value.IsFinallyValue == false || value.IsComplexFinallyValue || (value.IsSymbol && !equalSymbols))
				throw new Exception("Try add no support value to Nummber.");

			if (value.Value == 0)
			{
				throw new Exception("Nie można dzielić przez 0.");
			}

			if (_value == 0)
			{
				this.Value = 0;
			}
			else
			{
				this.Value /= value.Value;
			}
			// Equal symbols cancel out.
			if (equalSymbols)
				_symbols = new string[0];
		}

		/// <summary>
		/// Divisors are cached until Value changes. The list is ascending: the factors from 2 up to
		/// the square root, then their cofactors, then the value itself. For example, 12 gives 2,
		/// 3, 4, 6, 12 and 9 gives 3, 9.
		/// </summary>
		private void CalcutaleDivisors()
		{
			if (!_knowDivisors)
			{
				List<decimal> div = new List<decimal>();

				// Trial division runs only up to the square root. The second loop walks those
				// factors backwards to add their cofactors in ascending order, skipping a cofactor
				// equal to its factor, so 9 lists 3 once. A value of 0 or 1 yields just itself.
				decimal sqrt = (decimal)System.Math.Sqrt((double)_value);
				for (int a = 2; a <= sqrt; a++)
				{
					if (_value % a == 0)
					{
						div.Add(a);
					}
				}
				int count = div.Count;
				for (int a = count - 1; a >= 0; a--)
				{
					if (_value / div[a] != div[a])
						div.Add(_value / div[a]);
				}
				div.Add(_value);

				_divisors = div.ToArray();
				_knowDivisors = true;
			}
		}

		#region Static

		public static implicit operator Number(decimal value) { return new Number(value); }

		public static explicit operator decimal(Number value) { return value.Value; }

		/// <summary>
		/// Euclid's algorithm: the gcd is the last nonzero remainder. A zero input returns false and
		/// sets -1. For example, (12, 8) gives 4.
		/// </summary>
		internal static bool NWD(decimal a, decimal b, out decimal nwd)
		{
			if (a == 0 || b == 0)
			{
				nwd = -1;
				return false;
			}

			// Trace for (12, 8): 12 % 8 = 4 moves the pair to (8, 4), then 8 % 4 = 0 leaves (4,
			// 0), so x is 4.
			decimal x = a;
			decimal y = b;

			while (y != 0)
			{
				decimal remainder = x % y;
				x = y;
				y = remainder;
			}

			nwd = System.Math.Abs(x);
			return true;
		}

		internal static bool NWD(Number a, Number b, out decimal nwd)
		{
			return NWD(a.Value, b.Value, out nwd);
		}

		/// <summary>
		/// Least common multiple: steps through multiples of the larger value until the smaller
		/// divides one. For 4 and 6, 6 fails and 12 is returned; a zero operand returns 0.
		/// </summary>
		internal static decimal NWW(Number a, Number b)
		{
			decimal at = a.Value;
			decimal bt = b.Value;
			if (at == 0 || bt == 0) return 0;

			decimal s, k;

			if (at < bt)
			{
				s = at;
				k = bt;
			}
			else
			{
				s = bt;
				k = at;
			}
			at = k;
			while (at % s != 0)
			{
				at += k;
			}
			return at;
		}
		#endregion
	}
}
