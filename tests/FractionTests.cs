/*
 * Checks Fraction through xunit facts: building from a decimal, from a whole number and parts, or
 * from a numerator and denominator, then reducing with TryCut, in-place arithmetic and MathML
 * output. Each fact compares the stored Numerator and Denominator values through AssertFraction,
 * or only the decimal Value where the quotient is all that matters.
 */
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class FractionTests
    {
        /// <summary>
        /// Compares the Value of each part, so a fraction equal in value but not reduced, such as
        /// 6/8 against 3/4, fails.
        /// </summary>
        static void AssertFraction(decimal numerator, decimal denominator, Fraction f)
        {
            Assert.Equal(numerator, f.Numerator.Value);
            Assert.Equal(denominator, f.Denominator.Value);
        }

        [Fact]
        public void BuildsFromDecimalsAndParts()
        {
            // 2.5 is expected as 5/2, and -0.75 as -3/4 with the sign on the numerator and a
            // positive denominator.
            AssertFraction(5, 2, new Fraction(2.5m));
            Fraction negative = new Fraction(-0.75m);
            AssertFraction(-3, 4, negative);
            Assert.True(negative.IsMinus);
            Assert.Equal(-0.75m, negative.Value);

            // A whole of 1 plus 1/2 is expected as the improper fraction 3/2.
            Fraction mixed = new Fraction(1, 1, 2);
            AssertFraction(3, 2, mixed);
            Assert.Equal(1.5m, mixed.Value);

            Fraction sevenThirds = new Fraction(7, 3);
            Assert.Equal(7m / 3m, sevenThirds.Value);
            AssertFraction(7, 3, sevenThirds);

            Fraction fiveSixths = new Fraction(5, 6);
            Assert.Equal(5m / 6m, fiveSixths.Value);
            AssertFraction(5, 6, fiveSixths);
        }

        [Fact]
        public void TryCutReduces()
        {
            Fraction f = new Fraction(6, 8);
            // TryCut reports true when it reduced: 6/8 becomes 3/4, and 6/9 becomes 2/3.
            Assert.True(f.TryCut());
            AssertFraction(3, 4, f);
            f = new Fraction(6, 9);
            f.TryCut();
            AssertFraction(2, 3, f);
        }

        [Fact]
        public void Arithmetic()
        {
            Fraction f = new Fraction(1, 2);
            // Add changes f in place: 1/2 + 1/3 is expected as 5/6, and the difference as 1/6.
            f.Add(new Fraction(1, 3));
            AssertFraction(5, 6, f);

            f = new Fraction(1, 2);
            f.Subtract(new Fraction(1, 3));
            AssertFraction(1, 6, f);

            // Only Value is checked here, so the product of 2/3 and 3/4 may be kept unreduced.
            f = new Fraction(2, 3);
            f.Multiply(new Fraction(3, 4));
            Assert.Equal(0.5m, f.Value);

            f = new Fraction(1, 2);
            f.Divide(new Fraction(3, 4));
            Assert.Equal(2m / 3m, f.Value);

            f = new Fraction(1, 2);
            // Dividing 1/2 by the decimal 2 is expected to give 1/4.
            f.Divide(2m);
            AssertFraction(1, 4, f);
        }

        [Fact]
        public void MathML()
        {
            // ToString(true) writes an mfrac with each part in its own mrow.
            Assert.Equal("<mfrac><mrow><mn>5</mn></mrow><mrow><mn>2</mn></mrow></mfrac>", new Fraction(2.5m).ToString(true));
        }
    }
}
