#pragma warning disable 1591 // Wyłączenie ostrzeżeń o braku komentarzy xml

using System;

namespace FenlaFen.Math.CartesianAxes
{
    /// <summary>
    /// Punkt na płaszczyźnie.
    /// </summary>
    public class SpecialPointF
    {
        /// <summary>
        /// Immutable point: the coordinates are set only in the constructor.
        /// </summary>
        float _x;
        float _y;

        /// <summary>
        /// Pobiera wartość X.
        /// </summary>
        public float X { get { return _x; } }

        /// <summary>
        /// Pobiera wartość Y.
        /// </summary>
        public float Y { get { return _y; } }

        /// <summary>
        /// Inicjuje punkt na płąszczyźnie o przekazane wartości.
        /// </summary>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        public SpecialPointF(float x, float y)
        {
            _x = x;
            _y = y;
        }
    }
}
#pragma warning restore 1591
