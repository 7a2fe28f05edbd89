using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Криввая
    /// </summary>
    public class Curve : ICartesianAxesItem
    {
        private PointF[] _points;
        private Pen _drawPen;

        #region Event

        /// <summary>
        /// Событие: изменён диапазон рисования
        /// </summary>
        public event CartesianAxesItemHandler ChangedRangeOfDraw;

        #endregion Event

        #region Property


        /// <summary>
        /// Набор точек
        /// </summary>
        public PointF[] Points
        {
            get { return _points; }
            // The range is recalculated before the events are raised, so handlers see the new
            // bounds.
            set { _points = value;  CalculateRange(); Invalidate(); if (ChangedRangeOfDraw != null) ChangedRangeOfDraw(this); }
        }

        /// <summary>
        /// Объект пера, используемого при рисовании кривой
        /// </summary>
        public Pen DrawPen
        {
            get { return _drawPen; }
            set { _drawPen = value; }
        }

        #endregion Property

        /// <summary>
        /// Создаёт кривую по заданому набору точек и пером по умолчанию
        /// </summary>
        /// <param name="points">Набор точек кривой</param>
        public Curve(params PointF[] points)
        {
            _points = points;
            _drawPen = Pens.Green;
            CalculateRange();
        }

        /// <summary>
        /// Создаёт кривую по заданому набору точек и пером
        /// </summary>
        /// <param name="points">Набор точек кривой</param>
        /// <param name="drawPen">Перо для рисования кривой</param>
        public Curve(PointF[] points, Pen drawPen)
        {
            _points = points;
            _drawPen = drawPen;
            CalculateRange();
        }

        public override void Draw(Graphics grap, CartesianAxesControl owner)
        {
            // Points are stored in axis units and converted to control pixels on every draw, so
            // the curve follows scale changes.
            PointF[] drawItem = new PointF[_points.Length];

            for (int i = 0; i < _points.Length; i++)
                drawItem[i] = owner.UnitPointToDrawPoint(_points[i]);

            // Graphics.DrawCurve draws a smooth cardinal spline through the points and needs at
            // least two of them, so a curve of fewer points draws nothing.
            if (drawItem.Length > 1)
                grap.DrawCurve(_drawPen, drawItem);
        }

        /// <summary>
        /// Подсчитывает область рисования
        /// </summary>
        public void CalculateRange()
        {
            // Starting from the first point means every later point only widens the bounds. For
            // example, points (1,5), (-2,3), (4,7) give X from -2 to 4 and Y from 3 to 7. With no
            // points the range is the empty region.
            if (_points.Length == 0)
            {
                _drawRegion = new DrawRegion();
                return;
            }
            float minX = _points[0].X;
            float maxX = _points[0].X;
            float minY = _points[0].Y;
            float maxY = _points[0].Y;

            for (int i = 1; i < _points.Length; i++)
            {
                if (_points[i].X < minX)
                    minX = _points[i].X;
                else if (_points[i].X > maxX)
                    maxX = _points[i].X;

                if (_points[i].Y < minY)
                    minY = _points[i].Y;
                else if (_points[i].Y > maxY)
                    maxY = _points[i].Y;
            }

            _drawRegion = new DrawRegion(minX, maxX, maxY, minY);
        }
    }
}
