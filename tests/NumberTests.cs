/*
 * Checks Number arithmetic with signs, division, symbols such as x and y, MathML output, powers
 * and roots, and divisors. It also checks the greatest-common-divisor and least-common-multiple
 * helpers on BaseNumber and Number. Each test builds fresh numbers and changes them in place
 * through Add, Subtract, Multiply, Divide or CalcutalePower. It then reads Value, Symbols or
 * ToString.
 */
using System;
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class NumberTests
    {
        [Fact]
        public void AddsTwoNumbers()
        {
            Number n = new Number(2);
            n.Add(new Number(3));
            Assert.Equal(5m, n.Value);
        }

        [Fact]
        public void SignedArithmetic()
        {
            // Each case starts from a new Number, so no sign carries over; for example 7 − 10
            // gives −3 with IsMinus set, and 3 − (−7) gives 10.
            Number n = new Number(2);
            n.Add(2.5m);
            Assert.Equal(4.5m, n.Value);

            n = new Number(7);
            n.Subtract(10m);
            Assert.Equal(-3m, n.Value);
            Assert.True(n.IsMinus);

            n = new Number(-7);
            n.Add(3m);
            Assert.Equal(-4m, n.Value);

            n = new Number(3);
            n.Subtract(new Number(-7));
            Assert.Equal(10m, n.Value);

            n = new Number(-2);
            n.Multiply(3m);
            Assert.Equal(-6m, n.Value);
            n.Multiply(-1m);
            Assert.Equal(6m, n.Value);

            n = new Number(-5);
            n.Subtract(3m);
            Assert.Equal(-8m, n.Value);

            n = new Number(0);
            n.Add(-3m);
            Assert.Equal(-3m, n.Value);

            n = new Number(-3);
            // Setting Value to a positive number clears an earlier minus.
            n.Value = 3;
            Assert.Equal(3m, n.Value);
        }

        [Fact]
        public void DivideAndKeepGoing()
        {
            Number n = new Number(12);
            // 12 / 4 = 3, then + 2 = 5, and 5 − 5 = 0, then + 3 = 3, so each later operation
            // starts from the updated value.
            n.Divide(4m);
            n.Add(2m);
            Assert.Equal(5m, n.Value);

            n = new Number(5);
            n.Subtract(5m);
            n.Add(3m);
            Assert.Equal(3m, n.Value);

            // Division by zero throws a plain Exception, and its Polish message is matched
            // exactly.
            Exception e = Assert.Throws<Exception>(() => new Number(12).Divide(0m));
            Assert.Equal("Nie można dzielić przez 0.", e.Message);
        }

        [Fact]
        public void Symbols()
        {
            // Adding two x-terms sums their coefficients, multiplying x by y keeps both symbols in
            // order, and dividing x by x leaves a plain number.
            Number n = new Number("x", 2);
            n.Add(new Number("x", 3));
            Assert.Equal(5m, n.Value);
            Assert.Equal(new[] { "x" }, n.Symbols);

            n = new Number("x", 2);
            n.Multiply(new Number("y", 3));
            Assert.Equal(6m, n.Value);
            Assert.Equal(new[] { "x", "y" }, n.Symbols);

            n = new Number("x", 6);
            n.Divide(new Number("x", 2));
            Assert.Equal(3m, n.Value);
            Assert.False(n.IsSymbol);

            n = new Number("x", 6);
            n.Divide(2m);
            Assert.Equal(3m, n.Value);
            Assert.Equal(new[] { "x" }, n.Symbols);

            // x squared: {x,x}
            Number a = new Number("x", 2);
            // Multiplying by a second x gives {x, x}; adding 3x² to 2x² then yields 5x², written
            // as MathML with an msup of power 2.
            a.Multiply(new Number("x", 1));
            Number b = new Number("x", 3);
            b.Multiply(new Number("x", 1));
            a.Add(b);
            Assert.Equal(5m, a.Value);
            Assert.Equal("<mn>5</mn><msup><mrow><mi>x </mi><malignmark edge=\"right\"/></mrow><mn>2</mn></msup> ", a.ToString());
        }

        [Fact]
        public void UnsupportedSymbolMixThrows()
        {
            // A sum of different symbols and the quotient x / y are both expected to throw.
            Assert.Throws<Exception>(() => new Number("x", 2).Add(new Number("y", 3)));
            Assert.Throws<Exception>(() => new Number("x", 6).Divide(new Number("y", 2)));
        }

        [Fact]
        public void PlainNumberMathML()
        {
            Assert.Equal("<mn>5</mn>", new Number(5).ToString());
            Assert.Equal("<mn>10</mn>", new Number(10).ToString());
            // Negative values print the minus as a separate mo and drop trailing zeros, so −2.50
            // becomes 2.5 after the sign.
            Assert.Equal("<mo>-</mo><mn>2.5</mn>", new Number(-2.50m).ToString());
        }

        [Fact]
        public void Powers()
        {
            // Negative exponents give reciprocals, 2^−2 = 0.25 and (−2)^−3 = −0.125, and exponent
            // 0 gives 1.
            Assert.Equal(81m, Power(3, 4));
            Assert.Equal(0.25m, Power(2, -2));
            Assert.Equal(-0.125m, Power(-2, -3));
            Assert.Equal(1m, Power(5, 0));

            Number n = new Number(2);
            // AddToPower raises the stored exponent, and the asserted 8 means 2 ends up cubed once
            // CalcutalePower runs.
            n.AddToPower(2m);
            n.CalcutalePower();
            Assert.Equal(8m, n.Value);

            n = new Number(16);
            // A Fraction exponent takes a root: 16^(1/2) = 4 and 8^(1/3) = 2, while an even root
            // of −4 throws.
            n.CalcutalePower(new Fraction(1, 2));
            Assert.Equal(4m, n.Value);
            n = new Number(8);
            n.CalcutalePower(new Fraction(1, 3));
            Assert.Equal(2m, n.Value);

            Assert.Throws<Exception>(() => new Number(-4).CalcutalePower(new Fraction(1, 2)));
        }

        static decimal Power(decimal value, decimal exponent)
        {
            Number n = new Number(value);
            n.CalcutalePower(new Number(exponent));
            return n.Value;
        }

        [Fact]
        public void DivisorsAndReduction()
        {
            Number twelve = new Number(12);
            // Divisors leave out 1 and include the number itself; after halving, 12 becomes 6 and
            // its list shrinks to 2, 3, 6.
            Assert.Equal(new[] { 2m, 3m, 4m, 6m, 12m }, twelve.Divisors);
            twelve.Divide(2m);
            Assert.Equal(new[] { 2m, 3m, 6m }, twelve.Divisors);
            Assert.Contains(3m, new Number(9).Divisors);

            decimal nwd;
            // GetNWD returns whether a common divisor was found, giving 3 for 6 and 9 and 10 for
            // 20 and 30.
            Assert.True(BaseNumber.GetNWD(new Number(6), new Number(9), out nwd));
            Assert.Equal(3m, nwd);
            BaseNumber.GetNWD(new Number(20), new Number(30), out nwd);
            Assert.Equal(10m, nwd);

            Number a = new Number(6), b = new Number(9);
            // TryReduce divides both numbers in place by their common divisor, so 6/9 becomes 2/3.
            Assert.True(BaseNumber.TryReduce(a, b));
            Assert.Equal(2m, a.Value);
            Assert.Equal(3m, b.Value);

            Number xy = new Number("x", 2);
            xy.Multiply(new Number("y", 1));
            Number x = new Number("x", 3);
            // 2xy against 3x cancels the shared x on both sides, while the coefficients 2 and 3,
            // which share no divisor, stay.
            Assert.True(BaseNumber.TryReduce(xy, x));
            Assert.Equal(new[] { "y" }, xy.Symbols);
            Assert.Empty(x.Symbols);
            Assert.Equal(2m, xy.Value);
            Assert.Equal(3m, x.Value);

            // x against x squared, in both orders: only one x is cut from each side.
            Number square = new Number("x", 2);
            square.Multiply(new Number("x", 1));
            x = new Number("x", 3);
            Assert.True(BaseNumber.TryReduce(x, square));
            Assert.Empty(x.Symbols);
            Assert.Equal(new[] { "x" }, square.Symbols);
            square.Multiply(new Number("x", 1));
            x = new Number("x", 3);
            Assert.True(BaseNumber.TryReduce(square, x));
            Assert.Equal(new[] { "x" }, square.Symbols);
            Assert.Empty(x.Symbols);

            Assert.True(Number.NWD(12, 8, out nwd));
            Assert.Equal(4m, nwd);
            // A negative input still gives a positive NWD, 2 for −4 and 6; NWD(0, 8) returns
            // false, and NWW of 4 and 6 is 12.
            Number.NWD(new Number(-4), new Number(6), out nwd);
            Assert.Equal(2m, nwd);
            Assert.False(Number.NWD(0, 8, out nwd));
            Assert.Equal(12m, Number.NWW(new Number(4), new Number(6)));
        }
    }
}
