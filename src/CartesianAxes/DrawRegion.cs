using System;
using System.Drawing;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Obszar plaszczyzny
    /// </summary>
    public class DrawRegion
    {
        /// <summary>
        /// The limit flags are stored only. Contains and ContainsLine never read them and always
        /// test all four bounds.
        /// </summary>
        bool _limitedAtLeft;
        bool _limitedAtRight;
        bool _limitedAtTop;
        bool _limitedAtBottom;
        float _left;
        float _right;
        float _top;
        float _bottom;

        /// <summary>
        /// Dolny boczny limit.
        /// </summary>
        public float Left { get { return _left; } set { _left = value; } }

        /// <summary>
        /// Górny boczny limit.
        /// </summary>
        public float Right { get { return _right; } set { _right = value; } }

        /// <summary>
        /// Górny limit.
        /// </summary>
        public float Top { get { return _top; } set { _top = value; } }

        /// <summary>
        /// Dolny limit.
        /// </summary>
        public float Bottom { get { return _bottom; } set { _bottom = value; } }

        /// <summary>
        /// Lewy limit.
        /// </summary>
        public bool LimitedAtLeft { get { return _limitedAtLeft; } set { _limitedAtLeft = value; } }

        /// <summary>
        /// Prawy limit.
        /// </summary>
        public bool LimitedAtRight { get { return _limitedAtRight; } set { _limitedAtRight = value; } }

        /// <summary>
        /// Górny limit.
        /// </summary>
        public bool LimitedAtTop { get { return _limitedAtTop; } set { _limitedAtTop = value; } }

        /// <summary>
        /// Dolny limit.
        /// </summary>
        public bool LimitedAtBottom { get { return _limitedAtBottom; } set { _limitedAtBottom = value; } }

        /// <summary>
        /// Inicjuje pusty odcinek.
        /// </summary>
        public DrawRegion()
            : this(0, 0, 0, 0, false, false, false, false)
        { }

        /// <summary>
        /// Inicjuje obszar o podanych granicach.
        /// </summary>
        public DrawRegion(float left, float right, float top, float bottom)
            : this(left, right, top, bottom, true, true, true, true)
        { }

        /// <summary>
        /// Inicjuje pusty obszar o podanych granicach z zmienną każdej granicy.
        /// </summary>
        public DrawRegion(float left, float right, float top, float bottom, bool limitedAtLeft, bool limitedAtRight, bool limitedAtTop, bool limitedAtBottom)
        {
            _limitedAtLeft = limitedAtLeft;
            _limitedAtRight = limitedAtRight;
            _limitedAtTop = limitedAtTop;
            _limitedAtBottom = limitedAtBottom;

            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;
        }

        /// <summary>
        /// Metoda sprawdza czy przekazany punkt znajduje się w granicach obszaru.
        /// </summary>
        public bool Contains(PointF point)
        {
            return Contains(point.X, point.Y);
        }

        /// <summary>
        /// Metoda sprawdza czy przekazany punkt znajduje się w granicach obszaru.
        /// </summary>
        public bool Contains(SpecialPointF point)
        {
            return Contains(point.X, point.Y);
        }

        /// <summary>
        /// Metoda sprawdza czy przekazany punkt znajduje się w granicach obszaru.
        /// </summary>
        public bool Contains(float x, float y)
        {
            // Top is the upper value, as in ContainsLine and the control's regions.
            return x >= _left && x <= _right && y <= _top && y >= _bottom;
        }

        /// <summary>
        /// Metoda sprawdza czy przekazany odcinek(lub lina) przecina granice tego obszaru.
        /// </summary>
        public bool ContainsLine(float x0, float y0, float xE, float yE)
        {
            // A segment is rejected only when both ends lie beyond the same bound. A segment
            // passing diagonally outside a corner still returns true.
            if (x0 < _left && xE < _left)
                return false;
            if (x0 > _right && xE > _right)
                return false;
            // Top is treated as the upper value.
            if (y0 > _top && yE > _top)
                return false;
            if (y0 < _bottom && yE < _bottom)
                return false;
            return true;
        }
    }
}
