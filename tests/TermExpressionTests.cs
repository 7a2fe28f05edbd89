/*
 * Checks Expression, which adds its items, and Term, which multiplies them, including nesting one
 * inside the other. It also covers stepwise evaluation, sign changes, arithmetic on a whole sum or
 * product, symbol-tagged variants, cloning, MathML output and reordering. N wraps a decimal in a
 * Number so that trees read as nested constructor calls.
 */
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class TermExpressionTests
    {
        static Number N(decimal value) { return new Number(value); }

        [Fact]
        public void ExpressionSums()
        {
            // Items are summed, so a −5 item subtracts: 2 + (−5) = −3.
            Assert.Equal(9m, new Expression(N(2), N(3), N(4)).Value);
            Assert.Equal(-3m, new Expression(N(2), N(-5)).Value);

            Expression e = new Expression(N(2));
            // Add and Subtract with a decimal extend the running sum: 2 + 3 + 4 = 9 and 10 − 3 =
            // 7.
            e.Add(3m);
            e.Add(4m);
            Assert.Equal(9m, e.Value);

            e = new Expression(N(10));
            e.Subtract(3m);
            Assert.Equal(7m, e.Value);
        }

        [Fact]
        public void CalculateStepFoldsOnePairPerCall()
        {
            Expression e = new Expression(N(2), N(3), N(4));
            // With three items, one call folds a pair and reports that work is left; the next call
            // returns false with IsFinallyValue set.
            Assert.True(e.CalculateStep());
            Assert.False(e.IsFinallyValue);
            Assert.False(e.CalculateStep());
            Assert.True(e.IsFinallyValue);
            Assert.Equal(9m, e.Value);
        }

        [Fact]
        public void UnfinishedItemsAreStepped()
        {
            Assert.Equal(10m, new Expression(new Term(N(2), N(3)), N(4)).Value);
            Assert.Equal(10m, new Expression(N(4), new Term(N(2), N(3))).Value);
            Assert.Equal(9m, new Expression(new Expression(N(2), N(3)), N(4)).Value);
            // Nested items are evaluated too: 1 + 2 × (3 + 4) + 5 = 20, and a Term gives 10
            // whether it comes first or last.
            Assert.Equal(20m, new Expression(N(1), new Term(N(2), new Expression(N(3), N(4))), N(5)).Value);
        }

        [Fact]
        public void ChangeSign()
        {
            Expression e = new Expression(N(2), N(3));
            e.ChangeSign();
            Assert.Equal(-5m, e.Value);

            Expression minus = new Expression(N(2), N(3));
            minus.ChangeSign();
            // A sign-changed (2 + 3) inside another sum subtracts: 10 − 5 = 5.
            Assert.Equal(5m, new Expression(N(10), minus).Value);

            Term t = new Term(N(2), N(3));
            t.ChangeSign();
            Assert.Equal(-6m, t.Value);
        }

        [Fact]
        public void TermProducts()
        {
            Assert.Equal(24m, new Term(N(2), N(3), N(4)).Value);
            Assert.Equal(-24m, new Term(N(2), N(-3), N(4)).Value);

            Term t = new Term(N(5));
            // On a one-factor Term, Add and Subtract act on its value: 5 + 3 = 8 and 5 − 3 = 2.
            t.Add(3m);
            Assert.Equal(8m, t.Value);
            t = new Term(N(5));
            t.Subtract(3m);
            Assert.Equal(2m, t.Value);

            t = new Term(N(5));
            Assert.Equal(5m, t.Value);
            t.Multiply(4m);
            Assert.Equal(20m, t.Value);

            t = new Term(N(1));
            // Setting Value replaces the product, so the following Multiply starts from 5.
            t.Value = 5;
            t.Multiply(4m);
            Assert.Equal(20m, t.Value);

            t = new Term(N(6));
            Assert.Equal(new[] { 2m, 3m, 6m }, t.Divisors);
            t.Multiply(5m);
            // Divisors follow the current value: 6 × 5 = 30 includes 5, and 6 + 2 = 8 gives 2, 4,
            // 8.
            Assert.Contains(5m, t.Divisors);
            t = new Term(N(6));
            Assert.Equal(new[] { 2m, 3m, 6m }, t.Divisors);
            t.Add(2m);
            Assert.Equal(new[] { 2m, 4m, 8m }, t.Divisors);
        }

        [Fact]
        public void TermDivideAndPower()
        {
            Term t = new Term(N(12), N(2));
            // Divide scales the whole product: 12 × 2 / 4 = 6 and 2 × 3 / 4 = 1.5.
            t.Divide(4m);
            Assert.Equal(6m, t.Value);
            t = new Term(N(2), N(3));
            t.Divide(4m);
            Assert.Equal(1.5m, t.Value);

            t = new Term(N(2), N(3));
            // AddToPower(1) squares the product: (2 × 3)² = 36.
            t.AddToPower(1m);
            Assert.Equal(36m, t.Value);

            // The merged factors leave empty slots behind.
            t = new Term(N(2), N(3));
            Assert.Equal(6m, t.Value);
            Assert.True(t.CalcutalePower(N(1)));
        }

        [Fact]
        public void EqualSymbolBranches()
        {
            // Equal x-tagged terms combine like plain numbers, 3 + 3 = 6 and 3 × 3 = 9, and an
            // x-tagged sum divided by an equal one gives 1.
            Term t = new Term("x", new BaseNumber[] { N(3) });
            t.Add(new Term("x", new BaseNumber[] { N(3) }));
            Assert.Equal(6m, t.Value);

            t = new Term("x", new BaseNumber[] { N(3) });
            t.Multiply(new Term("x", new BaseNumber[] { N(3) }));
            Assert.Equal(9m, t.Value);

            Expression e = new Expression("x", N(4), N(2));
            e.Divide(new Expression("x", N(4), N(2)));
            Assert.Equal(1m, e.Value);
        }

        [Fact]
        public void ExpressionMultiplyAndDivide()
        {
            Expression e = new Expression(N(2), N(3));
            // Multiplying two sums multiplies their values, (2 + 3)(4 + 1) = 25 and (2 + 3)(4 − 1)
            // = 15, while a decimal factor gives (2 + 3) × 4 = 20.
            e.Multiply(new Expression(N(4), N(1)));
            Assert.Equal(25m, e.Value);

            e = new Expression(N(2), N(3));
            e.Multiply(new Expression(N(4), N(-1)));
            Assert.Equal(15m, e.Value);

            e = new Expression(N(2), N(3));
            e.Multiply(4m);
            Assert.Equal(20m, e.Value);

            e = new Expression(N(6), N(4));
            // Division applies to the whole sum: (6 + 4) / 2 = 5 and (3 + 4) / 2 = 3.5.
            e.Divide(2m);
            Assert.Equal(5m, e.Value);
            e = new Expression(N(3), N(4));
            e.Divide(2m);
            Assert.Equal(3.5m, e.Value);

            // The divisors of an Expression are the ones every item shares, so 6, 12 and 18 give
            // 2, 3 and 6.
            Assert.Equal(new[] { 2m, 3m, 6m }, new Expression(N(6), N(12), N(18)).Divisors);
        }

        [Fact]
        public void ClonesAreIndependent()
        {
            Expression e = new Expression(N(2), N(3));
            Expression copy = (Expression)e.Clone();
            // A clone changes on its own: the copy becomes 15 while the source stays 5.
            copy.Add(10m);
            Assert.Equal(15m, copy.Value);
            Assert.Equal(5m, e.Value);

            Term t = new Term(N(2), N(3));
            Term tc = (Term)t.Clone();
            tc.Multiply(4m);
            Assert.Equal(24m, tc.Value);
            Assert.Equal(6m, t.Value);

            Expression product = new Expression(new Term(N(2), N(3)), N(1));
            product.Multiply(new Expression(N(4), N(5)));
            // (2 × 3 + 1) × (4 + 5) = 63.
            Assert.Equal(63m, product.Value);
        }

        [Fact]
        public void MathML()
        {
            Assert.Equal("<mn>2</mn><mo>+</mo><mn>3</mn><mo>+</mo><mn>4</mn>", new Expression(N(2), N(3), N(4)).ToString());
            // A negative item is shown with a minus in place of the plus, and in a Term the minus
            // follows the times sign.
            Assert.Equal("<mn>2</mn><mo>-</mo><mn>5</mn>", new Expression(N(2), N(-5)).ToString());
            Assert.Equal("<mn>2</mn><mo>*</mo><mn>3</mn>", new Term(N(2), N(3)).ToString());
            Assert.Equal("<mn>2</mn><mo>*</mo><mo>-</mo><mn>3</mn>", new Term(N(2), N(-3)).ToString());
        }

        [Fact]
        public void SortItemsOrdersByPrecision()
        {
            Expression e = new Expression(new Term(N(2), N(3)), N(4), new Expression(N(1), N(1)), N(5));
            // Plain numbers move first, then the Term, then the nested sum, and the value stays 4
            // + 5 + 6 + 2 = 17.
            e.SortItems();
            Assert.Equal("<mn>4</mn><mo>+</mo><mn>5</mn><mo>+</mo><mn>2</mn><mo>*</mo><mn>3</mn><mo>+</mo><mn>1</mn><mo>+</mo><mn>1</mn>", e.ToString());
            Assert.Equal(17m, e.Value);
        }
    }
}
