/*
 * Represents a product of factors held in _items, of which only the first _itemsCount are live and
 * the rest are null spare slots. The product's sign starts as the exclusive-or of the factor
 * signs. CalculateStep reduces the product one move at a time, either advancing an unfinished
 * factor or multiplying the last two final factors together, until one final factor remains and
 * any stored power is applied. CalculateValue and the Value getter drive this to the end, so
 * reading Value collapses the term in place. Divisor lists are the union of the factors' lists,
 * cached until a change clears _knowDivisors.
 */
using System;
using System.Collections.Generic;

namespace FenlaFen.Math
{
	[Serializable]
	public class Term : BaseNumber
	{
		private decimal[] _divisors;
		private BaseNumber[] _complexDivisors;
		private string[] _symbolDivisors; 

		private BaseNumber[] _items;
		private int _itemsCount;

		public override bool IsFracton { get { return false; } }

		public override CalculatePrecision Precision { get { return CalculatePrecision.Term; } }

		public override decimal Value
		{
			get
			{
				// Reading the value changes the term, leaving a single factor whose value is
				// returned.
				CalculateValue();
				return _items[0].Value;
			}
			set
			{
				// Assigning a value replaces every factor with a single Number.
				_isMinus = value < 0;
				this._items = new BaseNumber[] { new Number(value) };
				this._itemsCount = 1;

				_isFinallyValue = true;

				_knowDivisors = false;
				_hasUnknown = false;
				_isUnknown = false;
			}
		}

		public override decimal[] Divisors
		{
			get { CalcutaleDivisors(); return _divisors; }
		}

		public override BaseNumber[] ComplexDivisors
		{
			get { CalcutaleDivisors(); return _complexDivisors; }
		}

		public override string[] SymbolDivisors
		{
			get { CalcutaleDivisors(); return _symbolDivisors; }
		}

		public Term(params BaseNumber[] numbers)
			: this("", numbers, 0, numbers.Length)
		{
		}

		public Term(string symbol, BaseNumber[] numbers)
			: this(symbol, numbers, 0, numbers.Length)
		{
		}

		public Term(string symbol, BaseNumber[] numbers, int startIndex, int count)
		{
			if (numbers == null || numbers.Length == 0) { throw new ArgumentException("Argument can't be null or empty.", "numbers"); }
			if (count <= 0) { throw new ArgumentException("Term have to consist of at last one item.", "count"); }
			if (startIndex < 0 || startIndex + count > numbers.Length) { throw new ArgumentException("startIndex"); }

			this._symbols = symbol == "" ? new string[0] : new string[1] { symbol };
			this._isMinus = false;

			_itemsCount = 0;
			_items = new BaseNumber[count];
			for (int a = startIndex; a < count + startIndex; a++)
			{
				_items[_itemsCount] = numbers[a];
				_itemsCount++;
				// Exclusive-or of the signs: each negative factor flips the running sign, so
				// (-2)*(-3) starts positive.
				_isMinus = ((_isMinus && !numbers[a].IsMinus) || (!_isMinus && numbers[a].IsMinus));
			}

			// Only a lone final factor counts as final; a product of two or more needs
			// CalculateStep.
			_isFinallyValue = _items.Length == 0 || (_items.Length == 1 && _items[0].IsFinallyValue);
		}

		public override BaseNumber Clone()
		{
			// The factors and the stored power are copied, so the clone shares nothing that steps
			// change in place.
			Term copy = (Term)this.MemberwiseClone();
			// The copy's array keeps the original length, so its spare slots stay available to
			// Multiply.
			copy._items = new BaseNumber[_items.Length];
			for (int a = 0; a < _itemsCount; a++)
			{
				copy._items[a] = _items[a].Clone();
			}
			if (_power != null)
			{
				copy._power = _power.Clone();
			}
			return copy;
		}

		public override string ToString()
		{
			// Each factor shows its own sign; a sum of more than one item stands in brackets.
			string text = "";
			for (int a = 0; a < _itemsCount; a++)
			{
				string item = _items[a].ToString();
				if (_items[a] is Expression && ((Expression)_items[a]).ItemsCount > 1)
					item = "<mo>(</mo>" + item + "<mo>)</mo>";
				text += (a > 0 ? "<mo>*</mo>" : "") + item;
			}

			return text + GetSymbolsString();
		}

		public override void ChangeSign()
		{
			_isMinus = !_isMinus;
			// The first factor is flipped too, since the term's value is read from its factors.
			_items[0].ChangeSign();
		}

		/// <summary>
		/// Returns false once the term is final. Each call either advances one unfinished factor
		/// among the last two, or multiplies pairs of final factors down to one and then applies
		/// the stored power to it.
		/// </summary>
		public override bool CalculateStep()
		{
			if (_isFinallyValue)
			{
				return false;
			}

			// Trace for final factors 2, 3, 4: 3 * 4 leaves 2, 12, then 2 * 12 leaves 24, which
			// ends the loop.
			while (_itemsCount > 1 || !_items[0].IsFinallyValue)
			{
				// After an unfinished factor advances, the loop breaks, so one call makes one step
				// of that factor.
				if (_items[_itemsCount - 1].IsFinallyValue == false)
				{
					_items[_itemsCount - 1].CalculateStep();
					break;
				}
				else if (_items[_itemsCount - 2].IsFinallyValue == false)
				{
					_items[_itemsCount - 2].CalculateStep();
					break;
				}
				else
				{
					// The factor with the higher or equal precision performs the multiplication,
					// so the result keeps its richer type; in the other branch the product moves
					// down into the last live slot.
					if (_items[_itemsCount - 2].Precision >= _items[_itemsCount - 1].Precision)
					{
						_items[_itemsCount - 2].Multiply(_items[_itemsCount - 1]);
						_itemsCount--;
						_items[_itemsCount] = null;
					}
					else
					{
						_items[_itemsCount - 1].Multiply(_items[_itemsCount - 2]);
						_itemsCount--;
						_items[_itemsCount - 1] = _items[_itemsCount];
						_items[_itemsCount] = null;
					}
				}
			}
			if (_itemsCount == 1 && _items[0].IsFinallyValue)
			{
				// The stored power is cleared after use, so it is applied once.
				if (_power != null)
				{
					_items[0].CalcutalePower(_power);
					_power = null;
				}
				_isFinallyValue = true;
				return false;
			}
			return true;
		}

		/// <summary>
		/// This loops until the term is final.
		/// </summary>
		public override void CalculateValue()
		{
			while (!_isFinallyValue)
			{
				CalculateStep();
			}
		}

		public override bool CalcutalePower(BaseNumber number)
		{
			// Only a final term can be raised; each live factor gets the exponent through
			// AddToPower and then its parameterless CalcutalePower.
			if (!IsFinallyValue) { return false; }

			for (int a = 0; a < _itemsCount; a++)
			{
				_items[a].AddToPower(number);
				_items[a].CalcutalePower();
			}

			return true;
		}

		public override bool Reduce()
		{
			return false;
		}

		public override void Add(BaseNumber value)
		{
			// Equal symbols turn x + x into 2 * x by prepending a Number 2 factor; the count is
			// raised first so the new array has room for it.
			if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
			{
				_itemsCount++;
				BaseNumber[] newItems = new BaseNumber[_itemsCount];
				newItems[0] = new Number(2);
				for (int a = 1; a < _itemsCount; a++)
				{
					newItems[a] = _items[a - 1];
				}
				this._items = newItems;
				_isFinallyValue = false;
			}
			else if (IsFinallyValue && !IsComplexFinallyValue && this._items[0].IsFinallyValue && !this._items[0].IsComplexFinallyValue &&
				this._items[0].Symbols.Length == 0 && value.Symbols.Length == 0 && value.IsFinallyValue && !value.IsComplexFinallyValue)
			{
				// The sum lands in the first factor, and the term is final only if that factor
				// still is.
				this._items[0].Add(value);
				_isFinallyValue = _items[0].IsFinallyValue;
				_knowDivisors = false;
			}
			else
			{
				throw new Exception("Try add to no finally value.");
			}
		}

		public override void Subtract(BaseNumber value)
		{
			if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
			{
				// Equal symbols cancel, so x - x becomes a single 0 factor.
				this._items = new BaseNumber[] { new Number(0) };
				_itemsCount = 1;
			}
			else if (IsFinallyValue && !IsComplexFinallyValue && this._items[0].IsFinallyValue && !this._items[0].IsComplexFinallyValue &&
				this._items[0].Symbols.Length == 0 && value.Symbols.Length == 0 && value.IsFinallyValue && !value.IsComplexFinallyValue)
			{
				this._items[0].Subtract(value);
				_knowDivisors = false;
			}
			else
			{
				throw new Exception("Try subtract to no finally value.");
			}
		}

		public override void Multiply(BaseNumber value)
		{
			if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
			{
				// Equal symbols raise the power by one instead of adding a factor, so x * x
				// becomes x squared.
				this.AddToPower(1);
			}
			else
			{
				// A spare slot left by earlier merges is reused, otherwise the array grows by one.
				// The operand is cloned, so later steps work on the copy.
				if (_items.Length > _itemsCount)
				{
					this._items[_itemsCount] = value.Clone();
					_itemsCount++;
				}
				else
				{
					BaseNumber[] newItems = new BaseNumber[_itemsCount + 1];
					for (int a = 0; a < _itemsCount; a++)
					{
						newItems[a] = _items[a];
					}
					newItems[_itemsCount] = value.Clone();
					_items = newItems;
					_itemsCount++;
				}
			}
			_isFinallyValue = false;
			_knowDivisors = false;
		}

		public override void Divide(BaseNumber value)
		{
			if (IsSymbol && value.IsSymbol && EqualsSymbols(this, value))
			{
				// Equal symbols give a single 1 factor, so x / x is 1.
				this._items = new BaseNumber[] { new Number(1) };
				_itemsCount = 1;
				return;
			}

			// A product is divided through its first factor.
			_items[0].Divide(value);
			_knowDivisors = false;

			// The term is fully evaluated after dividing.
			CalculateValue();
		}

		private void CalcutaleDivisors()
		{
			if (!_knowDivisors)
			{
				// Each list keeps a value once; a factor whose ComplexDivisors is null, as a
				// Number's is, adds nothing to that list.
				List<decimal> div = new List<decimal>();
				List<BaseNumber> ComplDiv = new List<BaseNumber>();
				List<string> SymbolDiv = new List<string>();

				for (int a = 0; a < _itemsCount; a++)
				{
					for (int b = 0; b < _items[a].Divisors.Length; b++)
					{
						if (!div.Contains(_items[a].Divisors[b]))
						{
							div.Add(_items[a].Divisors[b]);
						}
					}
				}

				for (int a = 0; a < _itemsCount; a++)
				{
					for (int b = 0; b < _items[a].SymbolDivisors.Length; b++)
					{
						if (!SymbolDiv.Contains(_items[a].SymbolDivisors[b]))
						{
							SymbolDiv.Add(_items[a].SymbolDivisors[b]);
						}
					}
				}

				for (int a = 0; a < _itemsCount; a++)
				{
					if (_items[a].ComplexDivisors == null) continue;
					for (int b = 0; b < _items[a].ComplexDivisors.Length; b++)
					{
						if (!ComplDiv.Contains(_items[a].ComplexDivisors[b]))
						{
							ComplDiv.Add(_items[a].ComplexDivisors[b]);
						}
					}
				}

				_divisors = div.ToArray();
				_complexDivisors = ComplDiv.ToArray();
				_symbolDivisors = SymbolDiv.ToArray();
				_knowDivisors = true;
			}
		}
	}
}
