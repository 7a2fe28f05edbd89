/*
 * Drives CartesianAxesControl through its public API and, where a window is needed, through a real
 * Form. It covers ranges of single items, designer serialization, change notifications, item
 * groups, fitting, unit-to-pixel conversion, panning and painted pixels. Helpers build a parabola
 * and a control holding a curve group and a two-point red group. They then show it in a 480×360
 * form and pump messages so layout and painting happen before any assert. Mouse handlers are
 * called through reflection in place of real input, and the paint test reads pixels back from the
 * screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenlaFen.Math.CartesianAxes;
using Xunit;

namespace FenlaFen.Math.Tests
{
    public class CartesianAxesTests
    {
        /// <summary>
        /// Points run from x = −4 to 4 in steps of 0.5 with y = x² / divisor, so divisor 1 tops out
        /// at 16 and divisor 4 at 4.
        /// </summary>
        static PointF[] Parabola(float divisor)
        {
            PointF[] points = new PointF[17];
            for (int i = 0; i < points.Length; i++)
            {
                float x = -4 + i * 0.5f;
                points[i] = new PointF(x, x * x / divisor);
            }
            return points;
        }

        /// <summary>
        /// The tests read each Items.Add call back as its own panel, so the curve lands in panel 0
        /// and both red points share panel 1.
        /// </summary>
        static CartesianAxesControl Axes(CartesianAxesPart part, Curve curve)
        {
            CartesianAxesControl axes = new CartesianAxesControl();
            axes.Dock = DockStyle.Fill;
            axes.VisiblePart = part;
            axes.Items.Add(curve);
            axes.Items.Add(new Coordinate(2, 1, Pens.Red), new Coordinate(-2, 1, Pens.Red));
            return axes;
        }

        static Form Show(CartesianAxesControl axes)
        {
            Form form = new Form();
            form.ClientSize = new Size(480, 360);
            form.Controls.Add(axes);
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Ten rounds of DoEvents with 30 ms pauses, about 300 ms in all, give the shown form time
        /// to lay out and paint.
        /// </summary>
        static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(30);
            }
        }

        static ItemPanel Panel(CartesianAxesControl axes, int index)
        {
            // The control's first child holds the item panels, indexed in the order they were
            // added.
            return (ItemPanel)axes.Controls[0].Controls[index];
        }

        static void Mouse(Control target, string handler, int x, int y)
        {
            // The protected OnMouse… handlers are reached by reflection, each called with a single
            // left-button click at the given panel coordinates.
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static void AssertRegion(float left, float right, float top, float bottom, DrawRegion region)
        {
            // Comparing arrays reports all four edges at once when any of them differs.
            Assert.Equal(new[] { left, right, top, bottom }, new[] { region.Left, region.Right, region.Top, region.Bottom });
        }

        [Fact]
        public void ItemRanges()
        {
            // Left and Right are the smallest and largest x, Top the largest y and Bottom the
            // smallest, so (−4,4),(0,0),(4,4) gives −4, 4, 4, 0; a single point gives a region of
            // zero size.
            ICartesianAxesItem curve = new Curve(new PointF(-4, 4), new PointF(0, 0), new PointF(4, 4));
            AssertRegion(-4, 4, 4, 0, curve.RangeOfDraw);
            AssertRegion(2, 2, 1, 1, new Coordinate(2, 1).RangeOfDraw);
        }

        [Fact]
        public void SinglePointCurveDraws()
        {
            // Passes when Draw with a lone point does not throw.
            using (Bitmap picture = new Bitmap(50, 50))
            using (Graphics g = Graphics.FromImage(picture))
                new Curve(new PointF(1, 1)).Draw(g, new CartesianAxesControl());
        }

        [Fact]
        public void DesignerKeepsAutoZoomAndVisiblePart()
        {
            CartesianAxesControl axes = new CartesianAxesControl();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(axes);
            // Both properties report nothing to serialize at their defaults and something once
            // they have been changed.
            Assert.False(properties["AutoZoom"].ShouldSerializeValue(axes));
            Assert.False(properties["VisiblePart"].ShouldSerializeValue(axes));
            axes.AutoZoom = true;
            axes.VisiblePart = CartesianAxesPart.Fourth;
            Assert.True(properties["AutoZoom"].ShouldSerializeValue(axes));
            Assert.True(properties["VisiblePart"].ShouldSerializeValue(axes));
        }

        [Fact]
        public void ChangedItemsRedrawTheirPanel()
        {
            Curve curve = new Curve(Parabola(4));
            Coordinate point = new Coordinate(1, 1);
            CartesianAxesControl axes = new CartesianAxesControl();
            axes.Items.Add(curve);
            axes.Items.Add(point);
            int redraws = 0;
            Panel(axes, 0).ItemsDrawRegionChanged += delegate { redraws++; };
            Panel(axes, 1).ItemsDrawRegionChanged += delegate { redraws++; };
            // One change to Points and one each to X and Y are expected to raise three
            // ItemsDrawRegionChanged events in total across the two panels.
            curve.Points = Parabola(1);
            point.X = 3;
            point.Y = 2;
            Assert.Equal(3, redraws);
            AssertRegion(-4, 4, 16, 0, curve.RangeOfDraw);
            // ShowAll refits the control, so ItemsDrawRegion now covers the y = x² range up to 16.
            axes.ShowAll();
            AssertRegion(-4, 4, 16, 0, axes.ItemsDrawRegion);
        }

        [Fact]
        public void ItemsCollection()
        {
            Curve curve = new Curve(Parabola(1));
            // (−6, −2) lies outside the parabola, so it stretches the fitted region left to −6 and
            // down to −2.
            Coordinate far = new Coordinate(-6, -2);
            CartesianAxesControl axes = new CartesianAxesControl();
            axes.Items.Add(curve);
            axes.Items.Add(far);
            Assert.True(axes.Items.Contains(far));
            axes.ShowAll();
            AssertRegion(-6, 4, 16, -2, axes.ItemsDrawRegion);

            // Hiding group 1 drops it from the fit, and showing it again restores it.
            axes.Items.Hide(1);
            axes.ShowAll();
            AssertRegion(-4, 4, 16, 0, axes.ItemsDrawRegion);
            axes.Items.Show(1);
            axes.ShowAll();
            AssertRegion(-6, 4, 16, -2, axes.ItemsDrawRegion);

            axes.Items.Clear();
            Assert.False(axes.Items.Contains(far));
            axes.Items.Add(new Coordinate(3, 5));
            axes.ShowAll();
            // With only (3, 5) present, the asserted region still starts at 0 on both axes.
            AssertRegion(0, 3, 5, 0, axes.ItemsDrawRegion);
        }

        [Fact]
        public void ShowAllFitsEveryItem()
        {
            foreach (CartesianAxesPart part in new[] { CartesianAxesPart.All, CartesianAxesPart.First })
            {
                PointF[] points = Parabola(1);
                CartesianAxesControl axes = Axes(part, new Curve(points));
                using (Form form = Show(axes))
                {
                    axes.ShowAll();
                    axes.Refresh();
                    // The full view is expected to zoom y out by 2 and the first-quadrant view by
                    // 1, with x at 1 in both.
                    Assert.Equal(part == CartesianAxesPart.All ? 2 : 1, axes.YZoomOut);
                    Assert.Equal(1, axes.XZoomOut);
                    foreach (PointF p in points)
                        if (part == CartesianAxesPart.All || p.X >= 0)
                            Assert.True(axes.DrawRegion.Contains(p), part + " " + p);
                }
            }
        }

        [Fact]
        public void CoordinatesAndPanelSizes()
        {
            CartesianAxesControl axes = Axes(CartesianAxesPart.First, new Curve(Parabola(4)));
            axes.Padding = new Padding(10);
            using (Form form = Show(axes))
            {
                // A unit point converted to drawing coordinates and back must come out the same
                // within three decimals.
                SpecialPointF back = axes.DrawPointToUnitPoint(axes.UnitPointToDrawPoint(2, 1));
                Assert.Equal(2f, back.X, 3);
                Assert.Equal(1f, back.Y, 3);
                // The first quadrant includes the origin but not x = −1.
                Assert.True(axes.DrawRegion.Contains(0, 0));
                Assert.False(axes.DrawRegion.Contains(-1, 0));

                Control items = axes.Controls[0];
                ItemPanel panel = Panel(axes, 0);
                // First: margins of 25 at the left and 20 at the bottom, none at the right and top.
                Assert.Equal(axes.Width - 10, items.Left + panel.Right);
                Assert.Equal(axes.Height - 10 - 20, items.Top + panel.Bottom);
            }
        }

        [Fact]
        public void PansFromTheEdgeBands()
        {
            CartesianAxesControl axes = Axes(CartesianAxesPart.First, new Curve(Parabola(4)));
            using (Form form = Show(axes))
            {
                ItemPanel panel = Panel(axes, 0);
                // Gives the panel's top-left in control coordinates, which is used to turn control
                // points into panel points.
                Point origin = axes.PointToClient(panel.PointToScreen(Point.Empty));
                Action<int> press = x =>
                {
                    // Events go in move, down, up order at y = 150, and the control repaints and
                    // pumps before each assert.
                    Mouse(panel, "OnMouseMove", x - origin.X, 150 - origin.Y);
                    Mouse(panel, "OnMouseDown", x - origin.X, 150 - origin.Y);
                    Mouse(panel, "OnMouseUp", x - origin.X, 150 - origin.Y);
                    axes.Refresh();
                    Pump();
                };

                // A press 10 px from the left edge while already at 0 leaves Left at 0.
                press(10);
                Assert.Equal(0, axes.DrawRegion.Left);
                // A press 10 px from the right edge moves Left to 5; the next left press brings it
                // back to 0, and a further one keeps it there.
                press(axes.Width - 10);
                Assert.Equal(5, axes.DrawRegion.Left);
                press(10);
                Assert.Equal(0, axes.DrawRegion.Left);
                press(10);
                Assert.Equal(0, axes.DrawRegion.Left);
            }
        }

        [Fact]
        public void PaintsAxesAndEveryGroup()
        {
            CartesianAxesControl axes = Axes(CartesianAxesPart.All, new Curve(Parabola(4), Pens.Blue));
            using (Form form = Show(axes))
            {
                // The control is captured from the screen, so the form must be visible and
                // uncovered while this runs.
                Bitmap picture = new Bitmap(axes.Width, axes.Height);
                using (Graphics g = Graphics.FromImage(picture))
                    g.CopyFromScreen(axes.PointToScreen(Point.Empty), Point.Empty, picture.Size);

                Point panel = axes.PointToClient(Panel(axes, 0).PointToScreen(Point.Empty));
                // Looks for the color in the 3×3 pixels around a unit point, offset by the panel's
                // position inside the control.
                Func<float, float, Color, bool> near = (x, y, color) =>
                {
                    PointF p = axes.UnitPointToDrawPoint(x, y);
                    for (int dx = -1; dx <= 1; dx++)
                        for (int dy = -1; dy <= 1; dy++)
                            if (picture.GetPixel((int)p.X + panel.X + dx, (int)p.Y + panel.Y + dy).ToArgb() == color.ToArgb())
                                return true;
                    return false;
                };
                Assert.True(near(3.5f, 0, axes.ForeColor), "x axis");
                Assert.True(near(0, -3.5f, axes.ForeColor), "y axis");
                // 3² / 4 = 2.25, which puts this point on the blue curve.
                Assert.True(near(3, 2.25f, Color.Blue), "curve");
                Assert.True(near(-2, 1, Color.Red), "second group");
                // (3, −2) is off every item and axis, so no black pixel is expected there.
                Assert.False(near(3, -2, Color.Black), "background");
            }
        }
    }
}
