/*
 * Tests the two text parsers end to end. TextExpressionAnalyzer evaluates an infix string against
 * a variable dictionary, following operator precedence, parentheses, unary minus, implicit
 * multiplication and comma decimals, and can return the parsed sum rendered as MathML.
 * MathTextAnalyzer reads a line that starts with $, then optional save names and bracketed
 * options, then an expression. It writes the result into the dictionary under each save name, so
 * later lines can read it. Malformed input is expected to throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using FenlaFen.Math.TextAnalyzers;
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class TextAnalyzerTests
    {
        static string MathML(string text)
        {
            // The text is passed by ref, so the analyzer can change it; a local copy keeps each
            // call independent.
            return new TextExpressionAnalyzer(new Dictionary<string, decimal>()).GetExpression(ref text).ToString();
        }

        static decimal Eval(string text, Dictionary<string, decimal> data = null)
        {
            // A null dictionary becomes an empty one, so any name in the text is unknown.
            return new TextExpressionAnalyzer(data ?? new Dictionary<string, decimal>()).GetValue(ref text);
        }

        [Fact]
        public void EvaluatesTextExpressions()
        {
            Assert.Equal(5m, Eval("2+3"));
            // 2+3*4 gives 14, not 20, so multiplication binds tighter than addition.
            Assert.Equal(14m, Eval("2+3*4"));
            Assert.Equal(6m, Eval("10-4"));
            Assert.Equal(1m, Eval("-2+3"));
            Assert.Equal(20m, Eval("(2+3)*4"));
            Assert.Equal(-4m, Eval("1-(2+3)"));
            Assert.Equal(21m, Eval("((1+2)*(3+4))"));
            // #f before a parenthesised group still evaluates the group, while #f with nothing
            // after it throws.
            Assert.Equal(5m, Eval("#f(2+3)"));
            Assert.Throws<ArgumentException>(() => Eval("2+#f"));
        }

        [Fact]
        public void Division()
        {
            Assert.Equal(4m, Eval("8/2"));
            Assert.Equal(0.25m, Eval("1/4"));
            Assert.Equal(5m / 6m, Eval("2/3+1/6"));
            // 8/2*3 is 12, so division and multiplication run left to right; a minus right after
            // an operator, as in 3*-2, negates the next operand.
            Assert.Equal(12m, Eval("8/2*3"));
            Assert.Equal(-6m, Eval("3*-2"));
            Assert.Equal(-3m, Eval("6/-2"));
        }

        [Fact]
        public void Variables()
        {
            var data = new Dictionary<string, decimal> { { "a", 2 }, { "b", 3 }, { "c", 4 }, { "x", 5 } };
            Assert.Equal(10m, Eval("a*b+c", data));
            // With x = 5, 2x is read as 2 times x.
            Assert.Equal(10m, Eval("2x", data));
            Assert.Equal(2.5m, Eval("x*0.5", data));
            // A comma is accepted as the decimal separator: 2,5 + 0,25 is 2.75.
            Assert.Equal(2.75m, Eval("2,5+0,25", data));
            // An unknown name throws, and the message shows it in parentheses.
            ArgumentException e = Assert.Throws<ArgumentException>(() => Eval("2*y", data));
            Assert.Contains("(y)", e.Message);
        }

        [Fact]
        public void GetExpressionReturnsTheParsedSum()
        {
            // The rendering keeps the source tokens in order rather than the computed value; a/b
            // becomes an mfrac and parentheses become mo elements.
            Assert.Equal("<mn>2</mn><mo>+</mo><mn>3</mn><mo>*</mo><mn>4</mn>", MathML("2+3*4"));
            Assert.Equal("<mfrac><mrow><mn>1</mn></mrow><mrow><mn>2</mn></mrow></mfrac><mo>+</mo><mn>3</mn>", MathML("1/2+3"));
            Assert.Equal("<mo>(</mo><mn>2</mn><mo>+</mo><mn>3</mn><mo>)</mo><mo>*</mo><mn>4</mn>", MathML("(2+3)*4"));
        }

        static decimal Run(string text, Dictionary<string, decimal> data, out MathTextParameters parameters)
        {
            return new MathTextAnalyzer().GetValue(text, data, out parameters);
        }

        [Fact]
        public void RunsMathTextAndSavesTheResult()
        {
            var data = new Dictionary<string, decimal>();
            MathTextParameters p;
            // Comma-separated names before the bracket each receive the result, and csbs turns on
            // CalcutaleStepByStep.
            Assert.Equal(5m, Run("$ x,y [csbs] (2+3)", data, out p));
            Assert.Equal(new[] { "x", "y" }, p.SaveNames);
            Assert.True(p.CalcutaleStepByStep);
            Assert.Equal(5m, data["x"]);
            Assert.Equal(5m, data["y"]);
            // This line reads x and y saved by the previous run, so the shared dictionary carries
            // values between lines.
            Assert.Equal(10m, Run("$ (x+y)", data, out p));
        }

        [Fact]
        public void MathTextForms()
        {
            var data = new Dictionary<string, decimal>();
            MathTextParameters p;
            Assert.Equal(5m, Run("$ (2+3)", data, out p));
            // Without names, SaveNames stays null rather than empty.
            Assert.Null(p.SaveNames);

            // save= inside the brackets is another way to name a target, and hide clears Show.
            Assert.Equal(2m, Run("$ [save=z, hide] (1+1)", data, out p));
            Assert.Equal(new[] { "z" }, p.SaveNames);
            Assert.False(p.Show);
            Assert.Equal(2m, data["z"]);

            // onlyresult turns step-by-step calculation off.
            Run("$ [onlyresult] (1)", data, out p);
            Assert.False(p.CalcutaleStepByStep);

            Assert.Equal(5m, Run("$ x #f(2+3)", data, out p));
            Assert.Equal(new[] { "x" }, p.SaveNames);
            Assert.Equal(21m, Run("$ ((1+2)*(3+4))", data, out p));
        }

        [Fact]
        public void MathTextErrors()
        {
            var data = new Dictionary<string, decimal>();
            MathTextParameters p;
            // Each case is rejected: an unknown option, an empty save name, an unclosed bracket,
            // an unbalanced parenthesis, a trailing comma in the name list, and a second $.
            Assert.Throws<ArgumentException>(() => Run("$ [bad] (1)", data, out p));
            Assert.Throws<ArgumentException>(() => Run("$ [save=] (1)", data, out p));
            Assert.Throws<ArgumentException>(() => Run("$ [csbs (1)", data, out p));
            Assert.Throws<ArgumentException>(() => Run("$ ((1+2)", data, out p));
            Assert.Throws<ArgumentException>(() => Run("$ x, [csbs] (1)", data, out p));
            Assert.Throws<ArgumentException>(() => Run("$ $ (1)", data, out p));
        }
    }
}
