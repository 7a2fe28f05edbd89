/*
 * Checks conversion between a metre and a kilometre defined by coefficients, and refusal to
 * convert between different UnitTypes. It also covers the base unit for each type and equality of
 * units built separately with the same values.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class UnitTests
    {
        static readonly Unit M = new Unit("m", UnitType.Length, 1);
        static readonly Unit Km = new Unit("km", UnitType.Length, 0.001m);

        [Fact]
        public void ConvertsThroughTheBaseUnit()
        {
            // The results fit dividing by the source coefficient and multiplying by the target's,
            // 2 / 0.001 × 1 = 2000 m, and the float overload gives 2500 for 2.5.
            Assert.Equal(2000m, Km.ConvertTo(M, 2m));
            Assert.Equal(2m, M.ConvertTo(Km, 2000m));
            Assert.Equal(2500f, Km.ConvertTo(M, 2.5f));
        }

        [Fact]
        public void ConvertingToAnotherTypeThrows()
        {
            Unit kg = new Unit("kg", UnitType.Mass, 1);
            // Converting length to mass throws with the exact message checked here, and
            // GetCoefficient between two different base units returns false.
            Exception e = Assert.Throws<Exception>(() => M.ConvertTo(kg, 1m));
            Assert.Equal("Can't convert to other type unit.", e.Message);
            Assert.Throws<Exception>(() => M.ConvertTo(kg, 1f));
            decimal k;
            Assert.False(Unit.GetBaseUnit(UnitType.Mass).GetCoefficient(Unit.GetBaseUnit(UnitType.Time), out k));
        }

        [Fact]
        public void BaseUnitRelatesToDerivedUnit()
        {
            decimal k;
            // Starting from the base metre, the coefficient for km is its own 0.001.
            Assert.True(Unit.GetBaseUnit(UnitType.Length).GetCoefficient(Km, out k));
            Assert.Equal(0.001m, k);
        }

        [Fact]
        public void EqualUnitsAreEqual()
        {
            Unit other = new Unit("km", UnitType.Length, 0.001m);
            // Units with equal fields count as equal for Equals, list search, dictionary keys and
            // ==, so a fresh km finds the stored one.
            Assert.True(Km.Equals((object)other));
            Assert.Contains(other, new List<Unit> { M, Km });
            Assert.True(new Dictionary<Unit, int> { { Km, 1 } }.ContainsKey(other));
            Assert.True(Km == other);
            Assert.False(Km != other);
            Assert.True(Km != M);

            Unit none = null;
            // The operators accept a null operand: null != null is false and null == Km is false.
            Assert.False(none != null);
            Assert.False(none == Km);
        }

        [Fact]
        public void BaseUnits()
        {
            // Each UnitType maps to one base unit whose Symbol is checked, and that unit's Type
            // matches the type asked for.
            Assert.Equal("m²", Unit.GetBaseUnit(UnitType.Area).Symbol);
            Assert.Equal("B", Unit.GetBaseUnit(UnitType.Bytes).Symbol);
            Assert.Equal("kg/m³", Unit.GetBaseUnit(UnitType.Density).Symbol);
            Assert.Equal("J", Unit.GetBaseUnit(UnitType.Energy).Symbol);
            Assert.Equal("N", Unit.GetBaseUnit(UnitType.Force).Symbol);
            Assert.Equal("W", Unit.GetBaseUnit(UnitType.Power).Symbol);
            Assert.Equal("Pa", Unit.GetBaseUnit(UnitType.Pressure).Symbol);
            Assert.Equal("m³", Unit.GetBaseUnit(UnitType.Volume).Symbol);
            Assert.Equal("m", Unit.GetBaseUnit(UnitType.Length).Symbol);
            Assert.Equal(UnitType.Volume, Unit.GetBaseUnit(UnitType.Volume).Type);
        }
    }
}
