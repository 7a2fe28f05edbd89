/*
 * Draws a pair of Cartesian axes with tick marks, numbers, arrows and unit labels, and hosts one
 * child panel per group of plotted items on a transparent filler panel. Each paint first runs
 * ActualizeMembers, which turns the control size, padding, pixels per tick, zoom, visible
 * quadrants and current pan into three shared values: a unit region, a pixel region and the pixel
 * position of the origin. The axis painters, the point conversions and the child panel layout all
 * read these. Panning follows the pointer: a 30-pixel band along each edge picks a direction, and
 * a button press takes one step and starts a 150 ms timer that keeps stepping. ShowAll gathers the
 * visible items' ranges and raises the zoom so they fit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Unit coordinates grow to the right and upward, while pixel coordinates grow to the right and
    /// downward, so every conversion below flips the sign of Y. One tick spans XAxisPixelInUnit or
    /// YAxisPixelInUnit pixels and stands for XZoomOut or YZoomOut units.
    /// </summary>
    public class CartesianAxesControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Holds the value read and written through Cursor while changeCursor is set, so the pan
        /// bands' cursors are stored here and base.Cursor is left as it was.
        /// </summary>
        private Cursor _cursor = Cursors.Default;

        /// <summary>
        /// Fires every 150 ms, as set in the constructor, while a button is held in a pan band;
        /// each firing calls MoveTick.
        /// </summary>
        private Timer moveTimer = new Timer();
        /// <summary>
        /// Direction picked by the last MouseMove from the edge band under the pointer, or None in
        /// the central area; MouseDown, MoveTick, CanMoveX/Y and MoveRegionX/Y all branch on it.
        /// </summary>
        private MouseMoveTo moveCourse;
        /// <summary>
        /// While true, the Cursor property is redirected to _cursor; MouseMove sets it on entering
        /// a band and clears it in the centre.
        /// </summary>
        private bool changeCursor;
        /// <summary>
        /// Conversion factors refreshed by ActualizeMembers: PixelToUnit is the zoom divided by
        /// pixels per tick, and UnitToPixel is its reciprocal. With 40 pixels per tick and zoom 2,
        /// one pixel is 0.05 units.
        /// </summary>
        private float eXPixelToUnit = 1, eXUnitToPixel = 1;
        private float eYPixelToUnit = 1, eYUnitToPixel = 1;
        /// <summary>
        /// Space reserved beside a side that VisiblePart clips at 0, taken off in SetDrawRegions;
        /// it shrinks as the pan moves away from that side.
        /// </summary>
        private Padding axisMargin = new Padding(25, 20, 25, 20);
        /// <summary>
        /// Current pan counted in ticks, not units: ActualizeMembers multiplies it by pixels per
        /// tick for the pixel shift and by the zoom for the unit shift. Positive X reveals more of
        /// the right, positive Y more of the top.
        /// </summary>
        private float moveVectorX = 0, moveVectorY = 0;
        /// <summary>
        /// Client-coordinate pixel position of unit (0, 0); it may lie outside the control when
        /// panned, and both axis lines are drawn through it.
        /// </summary>
        private SpecialPointF startPoint;
        private bool _autoZoom;
        /// <summary>
        /// Unit range shown, already shifted by the pan; its Limited flags mark the sides clipped
        /// at 0 by VisiblePart.
        /// </summary>
        private DrawRegion _drawRegion;
        /// <summary>
        /// Pixel rectangle in control client coordinates onto which the unit region maps: the
        /// padded client area minus whatever axisMargin is in use.
        /// </summary>
        private DrawRegion _drawRegionInPixel;
        /// <summary>
        /// Union of the visible items' ranges, written only by SetMaxDrawRegion and read by
        /// ShowAll.
        /// </summary>
        private DrawRegion _itemsDrawRegion;
        /// <summary>
        /// Pan applied by the last ActualizeMembers, in pixels and in units; the axis painters use
        /// them to anchor ticks at the unpanned origin.
        /// </summary>
        private Vector _currentMoveVectorInPixel;
        private Vector _currentMoveVector;
        private ItemsCollection _items;
        /// <summary>
        /// Transparent panel docked to fill the padded client area; every ItemPanel is its child,
        /// so panel locations are relative to it.
        /// </summary>
        private Panel P_Items;
        #endregion

        #region Properties

        #region Overrides
        [Browsable(false)]
        public override Point AutoScrollOffset
        {
            get { return base.AutoScrollOffset; }
            set { base.AutoScrollOffset = value; }
        }

        [Browsable(false)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }

        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [DefaultValue(typeof(Font), "Verdana; 6,75pt")]
        [Browsable(true)]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                // A font whose Size is 10 or more is ignored without error and the previous font
                // stays.
                if (value.Size < 10)
                    base.Font = value;
            }
        }

        [DefaultValue(typeof(Color), "160; 160; 160")]
        [Browsable(true)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [DefaultValue(typeof(Cursor), "Default")]
        public override Cursor Cursor
        {
            get
            {
                // Outside the pan bands the base control's cursor is used.
                if (changeCursor)
                    return _cursor;
                return base.Cursor;
            }
            set
            {
                if (changeCursor)
                    _cursor = value;
                else
                    base.Cursor = value;
            }
        }
        #endregion

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool DrawItems
        {
            get { return _drawItems; }
            set
            {
                if (_drawItems != value)
                {
                    _drawItems = value;
                    P_Items.Invalidate();
                }
            }
        }

        [DefaultValue("")]
        [Category("Appearance")]
        public string YAxisUnit
        {
            get { return _yAxisUnit; }
            set
            {
                if (_yAxisUnit != value)
                {
                    _yAxisUnit = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue("")]
        [Category("Appearance")]
        public string XAxisUnit
        {
            get { return _xAxisUnit; }
            set
            {
                if (_xAxisUnit != value)
                {
                    _xAxisUnit = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowYAxis
        {
            get { return _showYAxis; }
            set
            {
                if (_showYAxis != value)
                {
                    _showYAxis = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowXAxisNumbers
        {
            get { return _showXAxisNumbers; }
            set
            {
                if (_showXAxisNumbers != value)
                {
                    _showXAxisNumbers = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowYAxisNumbers
        {
            get { return _showYAxisNumbers; }
            set
            {
                if (_showYAxisNumbers != value)
                {
                    _showYAxisNumbers = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowXAxis
        {
            get { return _showXAxis; }
            set
            {
                if (_showXAxis != value)
                {
                    _showXAxis = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        [Category("Appearance")]
        public bool AutoZoom
        {
            get { return _autoZoom; }
            set
            {
                if (_autoZoom != value)
                {
                    _autoZoom = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(1)]
        [Category("Appearance")]
        public int XAxisNumbersSpace
        {
            get { return _xAxisNumbersSpace; }
            set
            {
                if (_xAxisNumbersSpace != value)
                {
                    _xAxisNumbersSpace = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(1)]
        [Category("Appearance")]
        public int YAxisNumbersSpace
        {
            get { return _yAxisNumbersSpace; }
            set
            {
                if (_yAxisNumbersSpace != value)
                {
                    _yAxisNumbersSpace = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Pixels between neighbouring X ticks; it also divides the zoom in the pixel-to-unit
        /// factor, so zero and negative values are refused.
        /// </summary>
        [DefaultValue(40)]
        [Category("Appearance")]
        public int XAxisPixelInUnit
        {
            get { return _xAxisPixelInUnit; }
            set
            {
                if (_xAxisPixelInUnit != value)
                {
                    if (value <= 0)
                        throw new Exception("Wartość XAxisPixelInUnit musi byc większa od zera.");
                    _xAxisPixelInUnit = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(20)]
        [Category("Appearance")]
        public int YAxisPixelInUnit
        {
            get { return _yAxisPixelInUnit; }
            set
            {
                if (_yAxisPixelInUnit != value)
                {
                    if (value <= 0)
                        throw new Exception("Wartość YAxisPixelInUnit musi byc większa od zera.");
                    _yAxisPixelInUnit = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Units per X tick: with 40 pixels per tick and XZoomOut 2, the tick 40 pixels right of
        /// the origin is labelled 2. ShowAll writes the field directly and rounds it up to a whole
        /// number.
        /// </summary>
        [DefaultValue(1)]
        [Category("Appearance")]
        public float XZoomOut
        {
            get { return _xZoomOut; }
            set
            {
                if (_xZoomOut != value)
                {
                    if (value <= 0)
                        throw new Exception("Wartość YAxisPixelInUnit musi byc większa od zera.");
                    _xZoomOut = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(1)]
        [Category("Appearance")]
        public float YZoomOut
        {
            get { return _yZoomOut; }
            set
            {
                if (_yZoomOut != value)
                {
                    if (value <= 0)
                        throw new Exception("Wartość YAxisPixelInUnit musi byc większa od zera.");
                    _yZoomOut = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Pan step in ticks, applied once on a press and then at each timer tick. The setter does
        /// not repaint; the new step applies from the next step on.
        /// </summary>
        [DefaultValue(5)]
        [Category("Appearance")]
        public float XMove
        {
            get { return _xMove; }
            set
            {
                if (value <= 0)
                    throw new Exception("Wartość XMove musi byc większa od zera.");
                _xMove = value;
            }
        }

        [DefaultValue(5)]
        [Category("Appearance")]
        public float YMove
        {
            get { return _yMove; }
            set
            {
                if (value <= 0)
                    throw new Exception("Wartość YMove musi byc większa od zera.");
                _yMove = value;
            }
        }

        /// <summary>
        /// ActualizeMembers turns the chosen quadrants into sides fixed at 0; for example, First
        /// puts the origin at the bottom-left corner of the pixel region.
        /// </summary>
        [DefaultValue(CartesianAxesPart.All)]
        [Category("Appearance")]
        public CartesianAxesPart VisiblePart
        {
            get { return _visiblePart; }
            set
            {
                if (_visiblePart != value)
                {
                    _visiblePart = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// OnlyOnPositiveArrows draws an arrow only at the right end of X and the top end of Y.
        /// </summary>
        [DefaultValue(ArrowsStyle.OnlyOnPositiveArrows)]
        [Category("Appearance")]
        public ArrowsStyle ArrowsDrawStyle
        {
            get { return _arrowsDrawStyle; }
            set
            {
                if (_arrowsDrawStyle != value)
                {
                    _arrowsDrawStyle = value;
                    this.Invalidate();
                }
            }
        }

        [Browsable(false)]
        public bool AllItemsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Valid as of the last ActualizeMembers, which runs on paint, on resize and in the
        /// constructor.
        /// </summary>
        [Browsable(false)]
        public DrawRegion DrawRegion
        {
            get { return _drawRegion; }
        }

        [Browsable(false)]
        private DrawRegion DrawRegionInPixel
        {
            get { return _drawRegionInPixel; }
        }

        [Browsable(false)]
        public DrawRegion ItemsDrawRegion
        {
            get { return _itemsDrawRegion; }
        }

        [Browsable(false)]
        public Vector CurrentMoveVectorInPixel
        {
            get { return _currentMoveVectorInPixel; }
        }

        [Browsable(false)]
        public Vector CurrentMoveVector
        {
            get { return _currentMoveVector; }
        }

        public ItemsCollection Items
        {
            get { return _items; }
        }

        [DefaultValue(typeof(Color), "30; 30; 30")]
        [Category("Appearance")]
        public Color XAxisFontColor
        {
            get { return _xAxisFontColor; }
            set
            {
                if (_xAxisFontColor != value)
                {
                    _xAxisFontColor = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(typeof(Color), "30; 30; 30")]
        [Category("Appearance")]
        public Color YAxisFontColor
        {
            get { return _yAxisFontColor; }
            set
            {
                if (_yAxisFontColor != value)
                {
                    _yAxisFontColor = value;
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region Fields
        private bool _drawItems = true;
        private string _yAxisUnit = "";
        private string _xAxisUnit = "";
        private bool _showXAxis = true;
        private bool _showYAxis = true;
        private bool _showXAxisNumbers = true;
        private bool _showYAxisNumbers = true;
        private int _xAxisNumbersSpace = 1;
        private int _yAxisNumbersSpace = 1;
        private int _yAxisPixelInUnit = 20;
        private int _xAxisPixelInUnit = 40;
        private float _xZoomOut = 1;
        private float _yZoomOut = 1;
        private float _xMove = 5;
        private float _yMove = 5;
        private ArrowsStyle _arrowsDrawStyle = ArrowsStyle.OnlyOnPositiveArrows;
        private CartesianAxesPart _visiblePart = CartesianAxesPart.All;
        private Color _xAxisFontColor = Color.FromArgb(30, 30, 30);
        private Color _yAxisFontColor = Color.FromArgb(30, 30, 30);
        #endregion

        #region Constructors
        /// <summary>
        /// _items is created after InitializeComponent. ActualizeMembers runs last so that the
        /// regions and startPoint are set before the first paint or the first AddPanel reads them.
        /// </summary>
        public CartesianAxesControl()
        {
            InitializeComponent();
            _items = new ItemsCollection(this);
            DoubleBuffered = true;
            moveTimer.Interval = 150;
            moveTimer.Tick += MoveTick;

            this.ActualizeMembers();
        }

        /// <summary>
        /// The mouse handlers are attached to both the control and P_Items, because P_Items covers
        /// the padded area and receives the pointer there. With the 100-pixel minimum size, a
        /// central area outside the 30-pixel bands always remains.
        /// </summary>
        private void InitializeComponent()
        {
            P_Items = new Panel();
            this.SuspendLayout();
            P_Items.BackColor = Color.Transparent;
            P_Items.Dock = DockStyle.Fill;
            P_Items.Location = new Point(0, 0);
            P_Items.Name = "P_Items";
            P_Items.Size = new Size(200, 200);
            P_Items.TabIndex = 0;
            P_Items.MouseMove += CartesianAxesControl_MouseMove;
            P_Items.MouseDown += CartesianAxesControl_MouseDown;
            P_Items.MouseUp += CartesianAxesControl_MouseUp;
            this.AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            this.Controls.Add(P_Items);
            Cursor = Cursors.Default;
            Font = new Font("Verdana", 6.75f);
            ForeColor = Color.FromArgb(160, 160, 160);
            this.MinimumSize = new Size(100, 100);
            this.Name = "CartesianAxes";
            this.Size = new Size(200, 200);
            this.MouseMove += CartesianAxesControl_MouseMove;
            this.MouseDown += CartesianAxesControl_MouseDown;
            this.MouseUp += CartesianAxesControl_MouseUp;
            this.SizeChanged += CartesianAxes_SizeChanged;
            this.ResumeLayout(false);
        }
        #endregion

        #region Methods

        public PointF UnitPointToDrawPoint(PointF point) { return this.UnitPointToDrawPoint(point.X, point.Y); }
        public PointF UnitPointToDrawPoint(Coordinate point) { return this.UnitPointToDrawPoint(point.X, point.Y); }

        /// <summary>
        /// The result is relative to the pixel region's top-left, where the item panels sit.
        /// Example: 40 pixels per tick, zoom 1, startPoint.X 125 and region left 25 give x = 2 → 80
        /// + 125 − 25 = 180; Y is negated so larger values go up.
        /// </summary>
        public PointF UnitPointToDrawPoint(float x, float y)
        {
            return new PointF(x * _xAxisPixelInUnit / _xZoomOut + startPoint.X - _drawRegionInPixel.Left,
                -y * _yAxisPixelInUnit / _yZoomOut + startPoint.Y - _drawRegionInPixel.Top);
        }

        public SpecialPointF DrawPointToUnitPoint(PointF point) { return this.DrawPointToUnitPoint(point.X, point.Y); }

        /// <summary>
        /// Uses the factors cached by ActualizeMembers, so it matches UnitPointToDrawPoint only
        /// while zoom and pixels per tick are unchanged since that run.
        /// </summary>
        public SpecialPointF DrawPointToUnitPoint(float x, float y)
        {
            // The inverse of UnitPointToDrawPoint: panel pixels measured from the origin, Y flipped.
            return new SpecialPointF((x + _drawRegionInPixel.Left - startPoint.X) * eXPixelToUnit,
                (startPoint.Y - _drawRegionInPixel.Top - y) * eYPixelToUnit);
        }

        /// <summary>
        /// Collects the union of the RangeOfDraw regions of all visible items, using only sides an
        /// item marks as limited. The union then starts from a default
        /// DrawRegion, and the visible part forces its bounding sides to 0.
        /// </summary>
        void SetMaxDrawRegion()
        {
            // Sides are only pushed outward from their start values: Left and Bottom toward
            // smaller values, Right and Top toward larger ones. A side the item does not mark as
            // limited leaves the union unchanged.
            DrawRegion max = new DrawRegion();
            for (int i = 0; i < _items.Count; i++)
            {
                // The items' own Visible counts (ShowHide sets it with the panel's), since a panel
                // is not Visible before the form is shown.
                for (int j = 0; j < _items[i].Length; j++)
                        if (_items[i][j].Visible)
                        {
                            DrawRegion region = _items[i][j].RangeOfDraw;
                            if (region.Left < max.Left && region.LimitedAtLeft)
                                max.Left = region.Left;
                            if (region.Right > max.Right && region.LimitedAtRight)
                                max.Right = region.Right;
                            if (region.Top > max.Top && region.LimitedAtTop)
                                max.Top = region.Top;
                            if (region.Bottom < max.Bottom && region.LimitedAtBottom)
                                max.Bottom = region.Bottom;
                        }
            }

            // The visible part overrides its clipped sides with 0 and marks them limited, even if
            // items reach past them, so hidden quadrants never drive ShowAll's zoom.
            switch (_visiblePart)
            {
                case CartesianAxesPart.First:
                    max.LimitedAtLeft = true;
                    max.LimitedAtBottom = true;
                    max.Left = 0;
                    max.Bottom = 0;
                    break;
                case CartesianAxesPart.Second:
                    max.LimitedAtRight = true;
                    max.LimitedAtBottom = true;
                    max.Right = 0;
                    max.Bottom = 0;
                    break;
                case CartesianAxesPart.Third:
                    max.LimitedAtRight = true;
                    max.LimitedAtTop = true;
                    max.Right = 0;
                    max.Top = 0;
                    break;
                case CartesianAxesPart.Fourth:
                    max.LimitedAtLeft = true;
                    max.LimitedAtTop = true;
                    max.Left = 0;
                    max.Top = 0;
                    break;
                case CartesianAxesPart.FirstSecond:
                    max.LimitedAtBottom = true;
                    max.Bottom = 0;
                    break;
                case CartesianAxesPart.FirstFourth:
                    max.LimitedAtLeft = true;
                    max.Left = 0;
                    break;
                case CartesianAxesPart.SecondThird:
                    max.LimitedAtRight = true;
                    max.Right = 0;
                    break;
                case CartesianAxesPart.ThirdFourth:
                    max.LimitedAtTop = true;
                    max.Top = 0;
                    break;
            }
            _itemsDrawRegion = max;
        }

        /// <summary>
        /// The zoom fields are written directly, bypassing the property checks. DrawRegion and the
        /// conversion methods keep the old zoom until the next paint runs ActualizeMembers.
        /// </summary>
        public void ShowAll()
        {
            SetMaxDrawRegion();
            moveVectorX = 0;
            moveVectorY = 0;
            // The zoom is chosen so that every side of the items' region fits into the same side
            // of the view, laid out with no pan at the current zoom. It is rounded up to a whole
            // number and never left at 0, because a zero zoom would make every unit-to-pixel
            // division fail or collapse.
            ActualizeMembers();
            // Example: view top 5 and bottom −5, items top 12 and bottom −3 give ratios 2.4 and
            // 0.6. With YZoomOut 1, the larger value 2.4 is taken and later rounded up to 3. Both
            // bottoms are negative, so their ratio is positive.
            _yZoomOut *= System.Math.Max(GetZoomRatio(ItemsDrawRegion.Top, _drawRegion.Top), GetZoomRatio(ItemsDrawRegion.Bottom, _drawRegion.Bottom));
            _xZoomOut *= System.Math.Max(GetZoomRatio(ItemsDrawRegion.Right, _drawRegion.Right), GetZoomRatio(ItemsDrawRegion.Left, _drawRegion.Left));

            _xZoomOut = (float)System.Math.Ceiling(_xZoomOut);
            _yZoomOut = (float)System.Math.Ceiling(_yZoomOut);
            if (_xZoomOut == 0) _xZoomOut = 1;
            if (_yZoomOut == 0) _yZoomOut = 1;
            // Passing true repaints the item panels as well as the axes.
            Invalidate(true);
        }

        /// <summary>
        /// How many times the view's side must grow to hold the items' side; 0 for a side at 0.
        /// </summary>
        private static float GetZoomRatio(float items, float view)
        {
            // Example: items 12 over view 5 gives 2.4; a side pinned at 0 by VisiblePart has view
            // 0 and yields 0, so it never raises the zoom.
            return view == 0 ? 0 : items / view;
        }

        /// <summary>
        /// The panel gets the same mouse handlers as the control, so the pan bands still work while
        /// the pointer is over an item; CartesianAxesControl_MouseMove converts the panel's
        /// coordinates. PanelsLocationAndSize repositions the panel on each later ActualizeMembers.
        /// </summary>
        internal void AddPanel(ItemPanel panel)
        {
            P_Items.Controls.Add(panel);
            // The new panel takes the pixel region's position and size.
            panel.Location = new Point((int)_drawRegionInPixel.Left, (int)_drawRegionInPixel.Top);
            panel.Size = new Size((int)(_drawRegionInPixel.Right - _drawRegionInPixel.Left), (int)(_drawRegionInPixel.Bottom - _drawRegionInPixel.Top));
            panel.MouseMove += CartesianAxesControl_MouseMove;
            panel.MouseDown += CartesianAxesControl_MouseDown;
            panel.MouseUp += CartesianAxesControl_MouseUp;
        }

        /// <summary>
        /// Handlers are unhooked first so that a removed panel no longer drives panning.
        /// </summary>
        internal void RemovePanel(ItemPanel panel)
        {
            panel.MouseMove -= CartesianAxesControl_MouseMove;
            panel.MouseDown -= CartesianAxesControl_MouseDown;
            panel.MouseUp -= CartesianAxesControl_MouseUp;
            P_Items.Controls.Remove(panel);
        }

        /// <summary>
        /// index counts in P_Items.Controls, which holds the panels in the order
        /// ItemsCollection.Add created them.
        /// </summary>
        internal void RemovePanel(int index)
        {
            P_Items.Controls[index].MouseMove -= CartesianAxesControl_MouseMove;
            P_Items.Controls[index].MouseDown -= CartesianAxesControl_MouseDown;
            P_Items.Controls[index].MouseUp -= CartesianAxesControl_MouseUp;
            P_Items.Controls.RemoveAt(index);
        }

        /// <summary>
        /// Goes from the end because each Dispose shrinks the collection; walking forward would
        /// skip every other panel.
        /// </summary>
        internal void ClearPanels()
        {
            // Disposing a panel also takes it out of P_Items and frees its window handle.
            for (int i = P_Items.Controls.Count - 1; i >= 0; i--)
                P_Items.Controls[i].Dispose();
        }

        #region Move

        /// <summary>
        /// Reads _drawRegion from the last ActualizeMembers. An unlimited side can always move. A
        /// limited left side may move left only while Left is above 0, that is while the origin
        /// lies left of the view. The float.MinValue test bounds the step.
        /// </summary>
        private bool CanMoveX()
        {
            switch (moveCourse)
            {
                case MouseMoveTo.Left:
                case MouseMoveTo.LeftTop:
                case MouseMoveTo.LeftBottom:
                    return !_drawRegion.LimitedAtLeft || (_drawRegion.Left > 0 && _drawRegion.Left - _xMove > float.MinValue);
                case MouseMoveTo.Right:
                case MouseMoveTo.RightTop:
                case MouseMoveTo.RightBottom:
                    return !_drawRegion.LimitedAtRight || (_drawRegion.Right < 0 && _drawRegion.Right + _xMove < float.MaxValue);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Mirrors CanMoveX with Y growing upward: a limited top may move up only while Top is
        /// below 0, and a limited bottom may move down only while Bottom is above 0.
        /// </summary>
        private bool CanMoveY()
        {
            switch (moveCourse)
            {
                case MouseMoveTo.Top:
                case MouseMoveTo.LeftTop:
                case MouseMoveTo.RightTop:
                    return !_drawRegion.LimitedAtTop || (_drawRegion.Top < 0 && _drawRegion.Top - _yMove > float.MinValue);
                case MouseMoveTo.Bottom:
                case MouseMoveTo.LeftBottom:
                case MouseMoveTo.RightBottom:
                    return !_drawRegion.LimitedAtBottom || (_drawRegion.Bottom > 0 && _drawRegion.Bottom + _yMove < float.MaxValue);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The single | runs both helpers, so a diagonal course moves X and Y in the same step;
        /// with || the Y step would be skipped whenever X moved. If neither axis has a course, the
        /// timer stops.
        /// </summary>
        private void MoveRegion()
        {
            if (MoveRegionX() | MoveRegionY())
                Invalidate();
            else if (moveTimer.Enabled) moveTimer.Stop();
        }

        /// <summary>
        /// Steps the pan by XMove ticks: with XMove 5 and nothing limited, the pan goes 0, −5, −10
        /// leftward. If the step would carry a limited side across the origin, the pan resets to 0,
        /// which puts that side back at 0. It still returns true, so the view repaints.
        /// </summary>
        private bool MoveRegionX()
        {
            switch (moveCourse)
            {
                case MouseMoveTo.Left:
                case MouseMoveTo.LeftTop:
                case MouseMoveTo.LeftBottom:
                    moveVectorX -= XMove;
                    if (_drawRegion.LimitedAtLeft && _drawRegion.Left + moveVectorX < 0)
                        moveVectorX = 0;
                    return true;
                case MouseMoveTo.Right:
                case MouseMoveTo.RightTop:
                case MouseMoveTo.RightBottom:
                    moveVectorX += XMove;
                    if (_drawRegion.LimitedAtRight && _drawRegion.Right + moveVectorX > 0)
                        moveVectorX = 0;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Top raises the pan and Bottom lowers it, matching Y growing upward in units.
        /// </summary>
        private bool MoveRegionY()
        {
            switch (moveCourse)
            {
                case MouseMoveTo.Top:
                case MouseMoveTo.LeftTop:
                case MouseMoveTo.RightTop:
                    moveVectorY += YMove;
                    if (_drawRegion.LimitedAtTop && _drawRegion.Top + moveVectorY > 0)
                        moveVectorY = 0;
                    return true;
                case MouseMoveTo.Bottom:
                case MouseMoveTo.LeftBottom:
                case MouseMoveTo.RightBottom:
                    moveVectorY -= YMove;
                    if (_drawRegion.LimitedAtBottom && _drawRegion.Bottom + moveVectorY < 0)
                        moveVectorY = 0;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Does nothing under AutoZoom, which ignores the pan anyway. Bands are 30 pixels wide on
        /// each edge, and where two bands meet a diagonal is chosen. Moving while the button is
        /// held redirects the running timer, and returning to the centre sets None, so the next
        /// MoveTick stops it.
        /// </summary>
        private void CartesianAxesControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (AutoZoom)
                return;
            // Over an item panel the pointer comes in the panel's coordinates; the bands are
            // measured in the control's.
            Point p = PointToClient(((Control)sender).PointToScreen(e.Location));
            // Rebuilt in control coordinates so the band tests can compare directly against Width
            // and Height.
            e = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
            // Set before the Cursor assignments so they land in _cursor; only the centre branch
            // clears it, after first writing Default.
            changeCursor = true;
            if (e.X <= 30)
                if (e.Y <= 30)
                {
                    moveCourse = MouseMoveTo.LeftTop;
                    Cursor = Cursors.PanNW;
                }
                else if (e.Y >= Height - 30)
                {
                    moveCourse = MouseMoveTo.LeftBottom;
                    Cursor = Cursors.PanSW;
                }
                else
                {
                    moveCourse = MouseMoveTo.Left;
                    Cursor = Cursors.PanWest;
                }
            else if (e.X >= Width - 30)
                if (e.Y <= 30)
                {
                    moveCourse = MouseMoveTo.RightTop;
                    Cursor = Cursors.PanNE;
                }
                else if (e.Y >= Height - 30)
                {
                    moveCourse = MouseMoveTo.RightBottom;
                    Cursor = Cursors.PanSE;
                }
                else
                {
                    moveCourse = MouseMoveTo.Right;
                    Cursor = Cursors.PanEast;
                }
            else if (e.Y <= 30)
            {
                moveCourse = MouseMoveTo.Top;
                Cursor = Cursors.PanNorth;
            }
            else if (e.Y >= Height - 30)
            {
                moveCourse = MouseMoveTo.Bottom;
                Cursor = Cursors.PanSouth;
            }
            else
            {
                moveCourse = MouseMoveTo.None;
                Cursor = Cursors.Default;
                changeCursor = false;
            }


        }

        /// <summary>
        /// Takes one step at once and then lets the timer repeat it. In a band where neither axis
        /// can move, for example a limited side already at 0, the cursor value becomes No instead.
        /// In the centre, with the cursor at Default, nothing happens.
        /// </summary>
        private void CartesianAxesControl_MouseDown(object sender, MouseEventArgs e)
        {
            if ((CanMoveX() || CanMoveY()) && moveCourse != MouseMoveTo.None)
            {
                MoveRegion();
                moveTimer.Start();
            }
            else if (Cursor != Cursors.Default)
                Cursor = Cursors.No;
        }

        /// <summary>
        /// Releasing any button ends panning.
        /// </summary>
        private void CartesianAxesControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (moveTimer.Enabled)
                moveTimer.Stop();
        }

        /// <summary>
        /// Rechecks the limits on each tick, so panning stops once a limited side reaches the
        /// origin or the pointer has left the bands.
        /// </summary>
        private void MoveTick(object sender, EventArgs args)
        {
            if ((CanMoveX() || CanMoveY()) && moveCourse != MouseMoveTo.None)
                MoveRegion();
            else moveTimer.Stop();
        }

        /// <summary>
        /// Sets the pan directly in ticks, replacing with 0 any value that would move a limited
        /// side past the origin. It does not repaint.
        /// </summary>
        private void GoTo(float x, float y)
        {
            if (_drawRegion.LimitedAtLeft && x < 0) x = 0;
            if (_drawRegion.LimitedAtRight && x > 0) x = 0;
            if (_drawRegion.LimitedAtTop && y > 0) y = 0;
            if (_drawRegion.LimitedAtBottom && y < 0) y = 0;
            moveVectorX = x;
            moveVectorY = y;
        }
        #endregion

        #region Draw
        /// <summary>
        /// All regions are recomputed first, so changes to size, zoom, pan and VisiblePart made
        /// since the last paint take effect before drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ActualizeMembers();
            DrawXAxis(e.Graphics);
            DrawYAxis(e.Graphics);
        }

        /// <summary>
        /// Draws only when the origin row lies within the pixel region, with one extra pixel
        /// allowed at the bottom. Ticks are anchored at the unpanned origin (startPoint.X plus the
        /// pixel pan) and labelled from the pan in units. The first loop walks left, including the
        /// anchor, and the second walks right from the next tick. Example: pan 5 ticks, zoom 2 and
        /// 40 pixels per tick label the anchor 10 and its neighbours 8 and 12.
        /// </summary>
        private void DrawXAxis(Graphics grap)
        {
            if (this.ShowXAxis && startPoint.Y - 1 <= _drawRegionInPixel.Bottom && startPoint.Y >= _drawRegionInPixel.Top)
            {
                Pen pen = new Pen(ForeColor);
                bool leftArrow = (_arrowsDrawStyle == ArrowsStyle.All || _arrowsDrawStyle == ArrowsStyle.Left) && startPoint.X > _drawRegionInPixel.Left + 5;
                bool rightArrow =
                    (_arrowsDrawStyle == ArrowsStyle.All || _arrowsDrawStyle == ArrowsStyle.Right || _arrowsDrawStyle == ArrowsStyle.OnlyOnPositiveArrows) &&
                    startPoint.X < _drawRegionInPixel.Right - 5;
                // True for Third, Fourth and ThirdFourth, where the axis lies at the top edge;
                // numbers and the unit text then go above the line.
                bool napisyNaGorze = _visiblePart == CartesianAxesPart.Third || _visiblePart == CartesianAxesPart.Fourth || _visiblePart == CartesianAxesPart.ThirdFourth;
                string textUnit = "[" + this.XAxisUnit + "]";
                SizeF sizeText = grap.MeasureString(textUnit, Font);

                grap.DrawLine(pen, _drawRegionInPixel.Left, startPoint.Y, _drawRegionInPixel.Right, startPoint.Y);


                float i = startPoint.X + _currentMoveVectorInPixel.X;
                float j = _currentMoveVector.X;
                // On a side with an arrow, the margin widens by the unit text's width so numbers
                // stay clear of the unit label. This applies even for an empty unit, which
                // measures as "[]".
                float marginLeft = _drawRegionInPixel.Left + (leftArrow ? sizeText.Width : 0);
                float marginRigth = _drawRegionInPixel.Right - (rightArrow ? sizeText.Width : 0);
                int index = 0;
                while (i > marginLeft)
                {
                    DrawXAxisNumber(grap, j, i, startPoint.Y, napisyNaGorze, marginLeft, marginRigth, index++);
                    j -= 1 * _xZoomOut;
                    i -= this.XAxisPixelInUnit;
                }
                i = startPoint.X + _currentMoveVectorInPixel.X + XAxisPixelInUnit;
                j = _currentMoveVector.X + 1 * _xZoomOut;
                index = 1;
                while (i < marginRigth)
                {
                    DrawXAxisNumber(grap, j, i, startPoint.Y, napisyNaGorze, marginLeft, marginRigth, index++);
                    j += 1 * _xZoomOut;
                    i += this.XAxisPixelInUnit;
                }

                if (rightArrow)
                {
                    grap.DrawLine(pen,
                        _drawRegionInPixel.Right, startPoint.Y,
                        _drawRegionInPixel.Right - 6, startPoint.Y - 2.5f);
                    grap.DrawLine(pen,
                        _drawRegionInPixel.Right, startPoint.Y,
                        _drawRegionInPixel.Right - 6, startPoint.Y + 2.5f);

                    if (!string.IsNullOrEmpty(XAxisUnit))
                        if (napisyNaGorze)
                            grap.DrawString(textUnit, Font, new SolidBrush(XAxisFontColor),
                                _drawRegionInPixel.Right - sizeText.Width,
                                startPoint.Y - 5 - sizeText.Height);
                        else
                            grap.DrawString(textUnit, Font, new SolidBrush(XAxisFontColor),
                                _drawRegionInPixel.Right - sizeText.Width,
                                startPoint.Y + 5);
                }
                if (leftArrow)
                {
                    grap.DrawLine(pen,
                        _drawRegionInPixel.Left, startPoint.Y,
                        _drawRegionInPixel.Left + 6, startPoint.Y - 2.5f);
                    grap.DrawLine(pen,
                        _drawRegionInPixel.Left, startPoint.Y,
                        _drawRegionInPixel.Left + 6, startPoint.Y + 2.5f);
                    if (!string.IsNullOrEmpty(XAxisUnit))
                        if (napisyNaGorze)
                            grap.DrawString(textUnit, Font, new SolidBrush(XAxisFontColor),
                                _drawRegionInPixel.Left,
                                startPoint.Y - 5 - sizeText.Height);
                        else
                            grap.DrawString(textUnit, Font, new SolidBrush(XAxisFontColor),
                                _drawRegionInPixel.Left,
                                startPoint.Y + 5);
                }
            }
        }

        /// <summary>
        /// Draws when the origin column is within 30 pixels of the pixel region, so the line still
        /// appears when the origin is just outside it. Tick anchoring mirrors DrawXAxis with pixels
        /// growing downward: the first loop walks down from the anchor, subtracting the zoom from
        /// the label, and the second walks up.
        /// </summary>
        private void DrawYAxis(Graphics grap)
        {
            if (this.ShowYAxis && startPoint.X + 30 > _drawRegionInPixel.Left && startPoint.X - 30 < _drawRegionInPixel.Right)
            {
                Pen pen = new Pen(ForeColor);
                bool topArrow =
                    (_arrowsDrawStyle == ArrowsStyle.All || _arrowsDrawStyle == ArrowsStyle.Top || _arrowsDrawStyle == ArrowsStyle.OnlyOnPositiveArrows) &&
                    startPoint.Y > _drawRegionInPixel.Top + 5;
                bool bottomArrow =
                    (_arrowsDrawStyle == ArrowsStyle.All || _arrowsDrawStyle == ArrowsStyle.Bottom) &&
                    startPoint.Y < _drawRegionInPixel.Bottom - 5;
                // False for Second, Third and SecondThird, where the axis lies at the right edge;
                // numbers and the unit text then go to its right.
                bool napisyPoLewej = _visiblePart != CartesianAxesPart.Second && _visiblePart != CartesianAxesPart.Third && _visiblePart != CartesianAxesPart.SecondThird;
                string textUnit = "[" + this.YAxisUnit + "]";
                SizeF sizeText = grap.MeasureString(textUnit, Font);

                grap.DrawLine(pen, startPoint.X, _drawRegionInPixel.Top, startPoint.X, _drawRegionInPixel.Bottom);

                float i = startPoint.Y - _currentMoveVectorInPixel.Y;
                float j = _currentMoveVector.Y;
                // Vertical counterpart of the X margins, using the height of the unit text.
                float marginTop = _drawRegionInPixel.Top + (topArrow ? sizeText.Height : 0);
                float marginBottom = _drawRegionInPixel.Bottom - (bottomArrow ? sizeText.Height : 0);
                int index = 0;
                while (i < marginBottom)
                {
                    DrawYAxisNumber(grap, j, startPoint.X, i, napisyPoLewej, marginTop, marginBottom, index++);
                    j -= 1 * _yZoomOut;
                    i += _yAxisPixelInUnit;
                }
                i = startPoint.Y - _currentMoveVectorInPixel.Y - _yAxisPixelInUnit;
                j = _currentMoveVector.Y + 1 * _yZoomOut;
                index = 1;
                while (i > marginTop)
                {
                    DrawYAxisNumber(grap, j, startPoint.X, i, napisyPoLewej, marginTop, marginBottom, index++);
                    j += 1 * _yZoomOut;
                    i -= _yAxisPixelInUnit;
                }

                if (topArrow)
                {
                    grap.DrawLine(pen,
                        startPoint.X, _drawRegionInPixel.Top,
                        startPoint.X - 2.5f, _drawRegionInPixel.Top + 6);
                    grap.DrawLine(pen,
                        startPoint.X, _drawRegionInPixel.Top,
                        startPoint.X + 2.5f, _drawRegionInPixel.Top + 6);
                    if (!string.IsNullOrEmpty(YAxisUnit))
                        if (napisyPoLewej)
                            grap.DrawString(textUnit, Font, new SolidBrush(YAxisFontColor),
                                startPoint.X - 5 - sizeText.Width,
                                _drawRegionInPixel.Top);
                        else
                            grap.DrawString(textUnit, Font, new SolidBrush(YAxisFontColor),
                                startPoint.X + 5,
                                _drawRegionInPixel.Top);
                }
                if (bottomArrow)
                {
                    grap.DrawLine(pen,
                        startPoint.X, _drawRegionInPixel.Bottom,
                        startPoint.X - 2.5f, _drawRegionInPixel.Bottom - 6);
                    grap.DrawLine(pen,
                        startPoint.X, _drawRegionInPixel.Bottom,
                        startPoint.X + 2.5f, _drawRegionInPixel.Bottom - 6);
                    if (!string.IsNullOrEmpty(YAxisUnit))
                        if (napisyPoLewej)
                            grap.DrawString(textUnit, Font, new SolidBrush(YAxisFontColor),
                                startPoint.X - 5 - sizeText.Width,
                                _drawRegionInPixel.Bottom - sizeText.Height);
                        else
                            grap.DrawString(textUnit, Font, new SolidBrush(YAxisFontColor),
                                startPoint.X + 5,
                                _drawRegionInPixel.Bottom - sizeText.Height);
                }
            }
        }

        private void DrawPossition(float x, float y)
        {
        }

        /// <summary>
        /// Rounding to 4 decimals removes drift from repeatedly adding the zoom, since ten steps of
        /// 0.1 may not land exactly on 1. Zero is never labelled. The tick is always drawn: in
        /// ForeColor, or in XAxisFontColor when a label goes with it.
        /// </summary>
        private void DrawXAxisNumber(Graphics grap, float nr, float xPos, float yPos, bool napisyNaGorze, float marginLeft, float marginRigth, int i)
        {
            Pen pen = new Pen(ForeColor);
            nr = (float)System.Math.Round(nr, 4);
            if (this.ShowXAxisNumbers && nr != 0)
            {
                string text = nr.ToString();
                SizeF sizeText = grap.MeasureString(text, Font);
                // A label needs all of these: it stays inside the control vertically, it lies
                // between the margins, it is no wider than pixels per tick times
                // XAxisNumbersSpace, and its index is a multiple of that space. Index 0 is the
                // anchor and counting runs outward both ways, so a space of 2 labels every second
                // tick from the anchor. A space of 0 or less fails the width test first, so the
                // modulo is never reached.
                if ((!napisyNaGorze || yPos - 3 - sizeText.Height >= 0) && (napisyNaGorze || yPos + 3 + sizeText.Height <= Height) &&
                    xPos - sizeText.Width / 2 >= marginLeft && xPos + sizeText.Width / 2 <= marginRigth &&
                    sizeText.Width <= XAxisPixelInUnit * XAxisNumbersSpace && i % XAxisNumbersSpace == 0)
                {
                    pen = new Pen(XAxisFontColor);
                    if (napisyNaGorze)
                        grap.DrawString(text, Font, new SolidBrush(XAxisFontColor),
                            xPos - sizeText.Width / 2, yPos - 3 - sizeText.Height);
                    else
                        grap.DrawString(text, Font, new SolidBrush(XAxisFontColor),
                            xPos - sizeText.Width / 2, yPos + 3);
                }
            }
            grap.DrawLine(pen, xPos, yPos + 3, xPos, yPos - 3);
        }

        /// <summary>
        /// Same rules as DrawXAxisNumber, except the label must fit vertically between the margins
        /// and within YAxisPixelInUnit × YAxisNumbersSpace of height; its horizontal fit is not
        /// checked.
        /// </summary>
        private void DrawYAxisNumber(Graphics grap, float nr, float xPos, float yPos, bool napisyPoLewej, float marginTop, float marginBottom, int i)
        {
            Pen pen = new Pen(ForeColor);
            nr = (float)System.Math.Round(nr, 4);
            if (this.ShowYAxisNumbers && nr != 0)
            {
                string text = nr.ToString();
                SizeF sizeText = grap.MeasureString(text, Font);
                if (yPos - sizeText.Height / 2 >= marginTop && yPos + sizeText.Height / 2 <= marginBottom &&
                    sizeText.Height <= YAxisPixelInUnit * YAxisNumbersSpace && i % YAxisNumbersSpace == 0)
                {
                    pen = new Pen(YAxisFontColor);
                    if (napisyPoLewej)
                        grap.DrawString(text, Font, new SolidBrush(YAxisFontColor),
                            xPos - 5 - sizeText.Width, yPos - sizeText.Height / 2);
                    else
                        grap.DrawString(text, Font, new SolidBrush(YAxisFontColor),
                            xPos + 5, yPos - sizeText.Height / 2);
                }
            }
            grap.DrawLine(pen, xPos + 3, yPos, xPos - 3, yPos);
        }

        #region ActualizeMembers

        /// <summary>
        /// Updates _drawRegion, _drawRegionInPixel, points
        /// </summary>
        private void ActualizeMembers()
        {
            // Under AutoZoom the stored pan is passed as 0 but kept in moveVectorX/Y.
            if (AutoZoom)
                ActualizeMembers(0, 0);
            else
                ActualizeMembers(moveVectorX, moveVectorY);
        }

        /// <summary>
        /// Updates _drawRegion, _drawRegionInPixel, points
        /// </summary>
        /// <param name="vectorX">change of Draw Region on X axis</param>
        /// <param name="vectorY">change of Draw Region on Y axis</param>
        private void ActualizeMembers(float vectorX, float vectorY)
        {
            // These sizes exclude Padding; SetDrawRegions later takes axisMargin off the limited
            // sides.
            float width = Width - this.Padding.Left - this.Padding.Right;
            float heigth = Height - this.Padding.Top - this.Padding.Bottom;
            // The pan arrives in ticks: pixels = ticks × pixels per tick, and units = ticks ×
            // zoom. Example: pan −5 with 40 pixels per tick and zoom 2 gives −200 pixels and −10
            // units.
            float vectorXInPixel = vectorX * this.XAxisPixelInUnit;
            float vectorYInPixel = vectorY * this.YAxisPixelInUnit;
            vectorX *= XZoomOut;
            vectorY *= YZoomOut;

            eXPixelToUnit = _xZoomOut / _xAxisPixelInUnit;
            eXUnitToPixel = _xAxisPixelInUnit / _xZoomOut;
            eYPixelToUnit = _yZoomOut / _yAxisPixelInUnit;
            eYUnitToPixel = _yAxisPixelInUnit / _yZoomOut;

            // Each flag is true where VisiblePart puts the origin on that side: First, Fourth and
            // FirstFourth fix the left; the left quadrants fix the right; the lower ones the top;
            // and the upper ones the bottom.
            SetDrawRegions(vectorXInPixel, vectorYInPixel, width, heigth,
                _visiblePart == CartesianAxesPart.First || _visiblePart == CartesianAxesPart.Fourth || _visiblePart == CartesianAxesPart.FirstFourth,
                _visiblePart == CartesianAxesPart.Second || _visiblePart == CartesianAxesPart.Third || _visiblePart == CartesianAxesPart.SecondThird,
                _visiblePart == CartesianAxesPart.Third || _visiblePart == CartesianAxesPart.Fourth || _visiblePart == CartesianAxesPart.ThirdFourth,
                _visiblePart == CartesianAxesPart.First || _visiblePart == CartesianAxesPart.Second || _visiblePart == CartesianAxesPart.FirstSecond);

            // The unit region is built as if there were no pan and is then shifted by the pan in
            // units.
            _drawRegion.Left += vectorX;
            _drawRegion.Right += vectorX;
            _drawRegion.Top += vectorY;
            _drawRegion.Bottom += vectorY;

            _currentMoveVectorInPixel = new Vector(vectorXInPixel, vectorYInPixel);
            _currentMoveVector = new Vector(vectorX, vectorY);

            // Example: 200×200, no padding, VisiblePart First, 40 and 20 pixels per tick, zoom 1.
            // This gives region left 25 and top 0, unit Left 0 and Top 9, so the origin lands at
            // (25, 180).
            startPoint = new SpecialPointF(-_drawRegion.Left * XAxisPixelInUnit / XZoomOut + _drawRegionInPixel.Left,
                _drawRegion.Top * YAxisPixelInUnit / YZoomOut + _drawRegionInPixel.Top);
            // Must run after the regions are updated, because the panels take the new pixel
            // region.
            PanelsLocationAndSize();
        }

        /// <summary>
        /// A limited side gives up axisMargin minus the pan away from that side, clamped between 0
        /// and the margin. Only the left and top amounts shift the region; the right and bottom
        /// amounts only shrink it. Two unlimited sides are centred on the origin, half the span
        /// each way, while a limited side puts 0 at its edge and the whole span opposite.
        /// </summary>
        private void SetDrawRegions(float vectorXInPixel, float vectorYInPixel, float width, float heigth, bool limLeft, bool limRight, bool limTop, bool limBottom)
        {
            float xOfset = limLeft ? GetSubtractionTo0(axisMargin.Left, vectorXInPixel, ref width) : 0;
            float yOfset = limTop ? GetSubtractionTo0(axisMargin.Top, -vectorYInPixel, ref heigth) : 0;
            if (limRight) GetSubtractionTo0(axisMargin.Right, -vectorXInPixel, ref width);
            if (limBottom) GetSubtractionTo0(axisMargin.Bottom, vectorYInPixel, ref heigth);


            _drawRegionInPixel = new DrawRegion(
                xOfset + this.Padding.Left,
                xOfset + this.Padding.Left + width,
                yOfset + this.Padding.Top,
                yOfset + this.Padding.Top + heigth);
            // Example: with width 175 after the margin, 40 pixels per tick, zoom 1 and only the
            // left limited, Left is 0 and Right is 4.375. With no side limited and width 200, the
            // range is −2.5 to 2.5.
            _drawRegion = new DrawRegion(
                limLeft ? 0 : (limRight ? -width / XAxisPixelInUnit * XZoomOut : -width / 2f / XAxisPixelInUnit * XZoomOut),
                limRight ? 0 : (limLeft ? width / XAxisPixelInUnit * XZoomOut : width / 2f / XAxisPixelInUnit * XZoomOut),
                limTop ? 0 : (limBottom ? heigth / YAxisPixelInUnit * YZoomOut : heigth / 2 / YAxisPixelInUnit * YZoomOut),
                limBottom ? 0 : (limTop ? -heigth / YAxisPixelInUnit * YZoomOut : -heigth / 2f / YAxisPixelInUnit * YZoomOut),
                limLeft, limRight, limTop, limBottom);
        }

        /// <summary>
        /// Example: margin 25 with pan 0 takes all 25 pixels; a pan of 200 pixels away from the
        /// side gives −175, clamped to 0 so the margin vanishes; a negative pan is capped at 25.
        /// </summary>
        private float GetSubtractionTo0(float a, float b, ref float toSub)
        {
            float temp = a - b;
            if (temp < 0)
                temp = 0;
            else if (temp > a)
                temp = a;
            toSub -= temp;
            return temp;
        }

        #endregion

        /// <summary>
        /// Recomputes now so the item panels resize with the control, not only at the next paint.
        /// </summary>
        private void CartesianAxes_SizeChanged(object sender, EventArgs e)
        {
            ActualizeMembers();
            Invalidate();
        }

        /// <summary>
        /// Padding is subtracted because P_Items, docked to fill, already starts at the padding
        /// offset; each panel then lands on _drawRegionInPixel in control coordinates. All children
        /// receive the same bounds.
        /// </summary>
        private void PanelsLocationAndSize()
        {
            for (int i = 0; i < P_Items.Controls.Count; i++)
            {
                P_Items.Controls[i].Location = new Point((int)_drawRegionInPixel.Left - this.Padding.Left, (int)_drawRegionInPixel.Top - this.Padding.Top);
                P_Items.Controls[i].Size = new Size((int)(_drawRegionInPixel.Right - _drawRegionInPixel.Left), (int)(_drawRegionInPixel.Bottom - _drawRegionInPixel.Top));
            }
        }

        #endregion

        #endregion

        #region Nested classes
        /// <summary>
        /// Each group of items added together is stored as one array with one ItemPanel. _items,
        /// _panels and P_Items.Controls grow in step, so a group's index is also its panel's index
        /// in P_Items, which ShowHide relies on.
        /// </summary>
        public class ItemsCollection
        {
            private CartesianAxesControl owner;
            private List<ItemPanel> _panels = new List<ItemPanel>();
            private List<ICartesianAxesItem[]> _items = new List<ICartesianAxesItem[]>();

            public ItemsCollection(CartesianAxesControl owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get
                {
                    return _items.Count;
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public virtual ICartesianAxesItem[] this[int index]
            {
                get
                {
                    if (index < 0 || index >= Count)
                        throw new ArgumentOutOfRangeException("index");
                    return _items[index];
                }
            }

            public virtual ICartesianAxesItem this[int index, int index2]
            {
                get
                {
                    if (index < 0 || index >= Count)
                        throw new ArgumentOutOfRangeException("index");
                    if (index2 < 0 || index2 >= _items[index].Length)
                        throw new ArgumentOutOfRangeException("index2");
                    return _items[index][index2];
                }
            }

            /// <summary>
            /// The params array becomes one group, and even a call with no items adds a group and a
            /// panel. An array passed in is stored as is, so the caller's later changes to it show
            /// through.
            /// </summary>
            public void Add(params ICartesianAxesItem[] items)
            {
                if (items == null)
                    throw new ArgumentNullException("items");
                _items.Add(items);

                var panel = new ItemPanel(owner, items);
                _panels.Add(panel);
                owner.AddPanel(panel);
            }

            /// <summary>
            /// Drops every group, then disposes every child of P_Items through ClearPanels.
            /// </summary>
            public void Clear()
            {
                _items.Clear();
                _panels.Clear();
                owner.ClearPanels();
            }

            /// <summary>
            /// Returns the group index rather than the position within the group, comparing by
            /// reference; returns -1 when no group holds the item.
            /// </summary>
            private int IndexOf(ICartesianAxesItem item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");
                for (int i = 0; i < Count; i++)
                    for (int j = 0; j < this[i].Length; j++)
                        if (this[i, j] == item)
                            return i;
                return -1;
            }

            public bool Contains(ICartesianAxesItem item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");
                return IndexOf(item) != -1;
            }

            /// <summary>
            /// Sets both the panel's Visible and each item's Visible; SetMaxDrawRegion reads the
            /// items' flags. index is not range-checked here, so an invalid value throws from the
            /// Controls indexer.
            /// </summary>
            public void ShowHide(int index, bool show)
            {
                owner.P_Items.Controls[index].Visible = show;
                for (int i = 0; i < _items[index].Length; i++)
                    _items[index][i].Visible = show;
            }

            public void Show(int index)
            {
                ShowHide(index, true);
            }

            public void Hide(int index)
            {
                ShowHide(index, false);
            }
        }

        /// <summary>
        /// None marks the central area; each combined value moves both axes in one step.
        /// </summary>
        private enum MouseMoveTo { None, Left, Right, Top, Bottom, LeftTop, LeftBottom, RightTop, RightBottom }
        #endregion
    }
}
