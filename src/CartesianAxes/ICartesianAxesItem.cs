/*
 * Base for items drawn on the axes control. Each item keeps a visibility flag and a draw region,
 * and Invalidate raises the internal Redraw event with the item itself as the argument. Setting
 * Visible always calls Invalidate, and subclasses paint themselves in Draw.
 */
#pragma warning disable 1591 // Wyłączenie ostrzeżeń o braku komentarzy xml

using System;
using System.Collections.Generic;
using System.Drawing;

namespace FenlaFen.Math.CartesianAxes
{
    public abstract class ICartesianAxesItem
    {
        bool _visible = true;
        /// <summary>
        /// Starts as a zero-size region with no side limited.
        /// </summary>
        protected DrawRegion _drawRegion = new DrawRegion();

        
        private CartesianAxesItemHandler _redraw; 
   
        internal event CartesianAxesItemHandler Redraw
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls on
            // one item cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _redraw = (CartesianAxesItemHandler)System.Delegate.Combine(_redraw, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _redraw = (CartesianAxesItemHandler)System.Delegate.Remove(_redraw, value);
            }
        }

        /// <summary>
        /// Określa czy Item jest wyświetlany i uwzględniany w obliczeniach.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Invalidate(); }
        }

        /// <summary>
        /// Obszar widoku na którym widaczne są obiekty tego Item'a.
        /// </summary>
        public DrawRegion RangeOfDraw { get { return _drawRegion; } }

        /// <summary>
        /// Does nothing while no handler is attached.
        /// </summary>
        public void Invalidate()
        { if (_redraw != null) _redraw(this); }

        public abstract void Draw(Graphics grap, CartesianAxesControl owner); 
    }
}
#pragma warning restore 1591
