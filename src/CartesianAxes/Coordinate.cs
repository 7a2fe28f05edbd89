using System;
using System.Drawing;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Класс, представляющий точку на осях координат
    /// </summary>
    public class Coordinate : ICartesianAxesItem
    {
        private float _x;
        private float _y;
        private Pen _drawPen;

        #region Property

        /// <summary>
        /// Координата x
        /// </summary>
        public float X
        {
            get { return _x; }
            // The range is recomputed, and the item redrawn, only when the value actually changes.
            set { if (_x != value) { _x = value; CalculateRange(); Invalidate(); } }
        }

        /// <summary>
        /// Координата y
        /// </summary>
        public float Y
        {
            get { return _y; }
            set { if (_y != value) { _y = value; CalculateRange(); Invalidate(); } }
        }

        /// <summary>
        /// Объект пера, используемого при рисовании координаты
        /// </summary>
        public Pen DrawPen
        {
            get { return _drawPen; }
            // The pen has no effect on the draw region, so no range update is needed here.
            set
            {
                if (_drawPen != value)
                {
                    _drawPen = value;
                }
            }
        }

        #endregion Property

        #region Constructors

        /// <summary>
        /// Создаёт координату с координатами X,Y 0 и пером по умолчанию
        /// </summary>
        public Coordinate()
        {
            _x = 0;
            _y = 0;
            _drawPen = Pens.Green;
            CalculateRange();
        }
        /// <summary>
        /// Создаёт координату с указанными координатами и пером по умолчанию
        /// </summary>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public Coordinate(float x, float y)
        {
            _x = x;
            _y = y;
            _drawPen = Pens.Green;
            CalculateRange();
        }

        /// <summary>
        /// Создаёт координату с указанными координатами и пером
        /// </summary>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        /// <param name="drawPen">Перо для рисования координаты</param>
        public Coordinate(float x, float y, Pen drawPen)
        {
            _x = x;
            _y = y;
            _drawPen = drawPen;
            CalculateRange();
        }

        #endregion Constructors

        #region Method

        public override void Draw(Graphics grap, CartesianAxesControl owner)
        {
            // Only the centre is converted from axis units. The marker size below is in pixels, so
            // it stays the same at any scale.
            PointF point = owner.UnitPointToDrawPoint(_x, _y);
            // A 2×2 pixel square with a cross reaching 2 pixels out from the centre on each axis.
            grap.DrawRectangle(_drawPen, point.X - 1, point.Y - 1, 2, 2);
            grap.DrawLine(_drawPen, point.X, point.Y + 2, point.X, point.Y - 2);
            grap.DrawLine(_drawPen, point.X - 2, point.Y, point.X + 2, point.Y);
        }

        public void CalculateRange()
        {
            // A point covers a zero-size region whose corners are both (x, y).
            _drawRegion = new DrawRegion(_x, _x, _y, _y);
        }

        #endregion Method
    }
}
