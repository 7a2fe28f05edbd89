using System;

namespace FenlaFen.Math
{
	/// <summary>
	/// A measurement unit. It can be linked to a base unit of the same type through a decimal
	/// coefficient.
	/// </summary>
	public class Unit
	{
		private readonly string _symbol;
		private readonly UnitType _type;
		private readonly bool _hasBaseUnit;
		private readonly decimal _coefficientToBase;

		public UnitType Type
		{
			get { return _type; }
		}

		public string Symbol
		{
			get { return _symbol; }
		}

		public bool HasBaseUnit
		{
			get { return _hasBaseUnit; }
		}

		/// <summary>
		/// Creates a unit with no base unit, so its coefficient stays 1.
		/// </summary>
		public Unit(string symbol, UnitType type)
		{
			_symbol = symbol;
			_type = type;
			_hasBaseUnit = false;
			_coefficientToBase = 1;
		}

		/// <summary>
		/// Creates unit with base unit.
		/// </summary>
		/// <param name="symbol">A symbol unit</param>
		/// <param name="type">A type unit</param>
		/// <param name="coefficientToBase">A coefficient to base unit.</param>
		public Unit(string symbol, UnitType type, decimal coefficientToBase)
		{
			_symbol = symbol;
			_type = type;
			_hasBaseUnit = true;
			_coefficientToBase = coefficientToBase;
		}

		/// <summary>
		/// Creates unit with base unit.
		/// </summary>
		/// <param name="symbol">A symbol unit</param>
		/// <param name="baseUnit">A base unit.</param>
		/// <param name="coefficientToBase">A coefficient to base unit.</param>
		public Unit(string symbol, Unit baseUnit, decimal coefficientToBase)
		{
			_symbol = symbol;
			_type = baseUnit.Type;
			_hasBaseUnit = true;
			_coefficientToBase = coefficientToBase;
		}

		public override string ToString()
		{
			return _symbol;
		}

		public override int GetHashCode()
		{
			return _symbol.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj != null && obj is Unit && Equals(obj as Unit);
		}

		public bool Equals(Unit obj)
		{
			// Type is not compared: units with the same symbol, flag and coefficient are equal
			// even if their types differ.
			return (object)obj != null && obj._symbol == _symbol && obj._hasBaseUnit == _hasBaseUnit && obj._coefficientToBase == _coefficientToBase;
		}

		/// <summary>
		/// Returns false with coefficient 1 when the two units cannot be related. For two units of
		/// one type, the smaller coefficient is divided by the larger, so the result is
		/// never above 1. For example, coefficients 1000 and 1 give 0.001 in either order.
		/// </summary>
		public bool GetCoefficient(Unit otherUnit, out decimal coefficient)
		{
			// Two units of one type without any base unit are treated as convertible at 1. A unit
			// without a base unit is itself a base, with coefficient 1.
			if (Equals(otherUnit) || (!_hasBaseUnit && !otherUnit._hasBaseUnit && otherUnit._type == _type))
			{
				coefficient = 1;
				return true;
			}
			else if (otherUnit._type == _type)
			{
				if (_coefficientToBase > otherUnit._coefficientToBase)
				{
					coefficient = otherUnit._coefficientToBase / _coefficientToBase;
				}
				else
				{
					coefficient = _coefficientToBase / otherUnit._coefficientToBase;
				}
				return true;
			}
			else
			{
				coefficient = 1;
				return false;
			}
		}

		public decimal ConvertTo(Unit otherUnit, decimal value)
		{
			if (otherUnit._type != _type)
			{
				throw new Exception("Can't convert to other type unit.");
			}
			return otherUnit.ConvertFromBase(ConvertToBase(value));
		}

		public float ConvertTo(Unit otherUnit, float value)
		{
			if (otherUnit._type != _type)
			{
				throw new Exception("Can't convert to other type unit.");
			}
			return (float)ConvertTo(otherUnit, (decimal)value);
		}

		/// <summary>
		/// Divides by the coefficient, so a coefficient of 0 throws a DivideByZeroException.
		/// </summary>
		public decimal ConvertToBase(decimal value)
		{
			return value / _coefficientToBase;
		}

		public decimal ConvertFromBase(decimal value)
		{
			return value * _coefficientToBase;
		}

		public static Unit GetBaseUnit(UnitType type)
		{
			switch (type)
			{
				case UnitType.Area: return new Unit("m²", type); //Pole powierzchni
				case UnitType.Bytes: return new Unit("B", type); //Bajty
				case UnitType.Density: return new Unit("kg/m³", type); //Gęstość
				case UnitType.Energy: return new Unit("J", type); //Energia
				case UnitType.Force: return new Unit("N", type); //Siła
				case UnitType.Length: return new Unit("m", type); //Długość
				case UnitType.Mass: return new Unit("kg", type); //Masa
				case UnitType.Power: return new Unit("W", type); //Moc
				case UnitType.Pressure: return new Unit("Pa", type); //Ciśńnienie
				case UnitType.Speed: return new Unit("m/s", type); //Szybkość
				case UnitType.Temperature: return new Unit("c", type); //Temperatura
				case UnitType.Volume: return new Unit("m³", type); //Objętość
				case UnitType.Time: return new Unit("s", type); //Czas
				default: return new Unit("", UnitType.None);
			}
		}

		public static bool operator !=(Unit left, Unit right)
		{
			return !(left == right);
		}

		public static bool operator ==(Unit left, Unit right)
		{
			return Object.Equals(left, right) || ((object)left != null && left.Equals(right));
		}

		/// <summary>
		/// The comparison uses only the coefficients; the types are not checked.
		/// </summary>
		public static bool operator >(Unit left, Unit right)
		{
			return left._coefficientToBase > right._coefficientToBase;
		}

		public static bool operator <(Unit left, Unit right)
		{
			return left._coefficientToBase < right._coefficientToBase;
		}
	}
}
