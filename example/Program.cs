using System;
using System.Drawing;
using System.Windows.Forms;
using FenlaFen.Math;
using FenlaFen.Math.CartesianAxes;

namespace FenlaFen.Math.Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // (2 + 3) * 4 built from Numbers.
            Expression sum = new Expression(new Number(2), new Number(3));
            Term product = new Term(sum, new Number(4));
            Console.WriteLine("(2+3)*4 = " + product.Value);

            PointF[] points = new PointF[17];
            for (int i = 0; i < points.Length; i++)
            {
                float x = -4 + i * 0.5f;
                points[i] = new PointF(x, x * x / 4);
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
            Application.Run(form);
        }
    }
}
