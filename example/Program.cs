/*
 * Builds a small arithmetic tree and prints its value, then evaluates a MathText whose result is
 * also written into a shared dictionary. It then feeds the same dictionary to the text parser to
 * sample a parabola and plots the curve and two red points in a window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenlaFen.Math;
using FenlaFen.Math.CartesianAxes;
using FenlaFen.Math.TextAnalyzers;

namespace FenlaFen.Math.Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // (2 + 3) * 4 built from Numbers.
            Expression sum = new Expression(new Number(2), new Number(3));
            // Term multiplies its items, so this tree gives (2 + 3) × 4 = 20.
            Term product = new Term(sum, new Number(4));
            Console.WriteLine("(2+3)*4 = " + product.Value);

            // A MathText that saves its result under r.
            Dictionary<string, decimal> data = new Dictionary<string, decimal>();
            MathTextParameters parameters;
            // GetValue writes the result under every save name the parse reports, so the data["r"]
            // read below exists only when r is among them.
            decimal r = new MathTextAnalyzer().GetValue("$ r [onlyresult] ((1+2)*(3+4))", data, out parameters);
            Console.WriteLine("$ r ((1+2)*(3+4)) = " + r + ", saved r = " + data["r"]);

            // y = x*x/4 for x from -4 to 4, computed by the text parser.
            PointF[] points = new PointF[17];
            for (int i = 0; i < points.Length; i++)
            {
                // i = 0 gives −4 and i = 16 gives 4, so the 17 points cover the range in steps of
                // 0.5.
                decimal x = -4 + i * 0.5m;
                // A new analyzer is built from data on each pass, so the current x must be stored
                // before it is made.
                data["x"] = x;
                // The formula goes in by ref, so it is set again on every pass and nothing the
                // call does to it carries over.
                string formula = "x*x/4";
                decimal y = new TextExpressionAnalyzer(data).GetValue(ref formula);
                points[i] = new PointF((float)x, (float)y);
            }

            CartesianAxesControl axes = new CartesianAxesControl();
            axes.Dock = DockStyle.Fill;
            axes.XAxisUnit = "x";
            axes.YAxisUnit = "y";
            axes.Items.Add(new Curve(points, Pens.Blue));
            axes.Items.Add(new Coordinate(2, 1, Pens.Red), new Coordinate(-2, 1, Pens.Red));

            Form form = new Form();
            form.Text = "FenlaFen.Math";
            form.ClientSize = new Size(480, 360);
            form.Controls.Add(axes);
            // Application.Run blocks until the form closes, and the STAThread attribute on Main
            // gives Windows Forms the single-threaded apartment it needs.
            Application.Run(form);
        }
    }
}
