using System;
using System.Drawing;

namespace FenlaFen.Math.CartesianAxes
{	
	/// <summary>
	/// Punkt na płaszyźnie cartesianAxes.
	/// </summary>
	public class Vector
	{
		#region MemberFields

		private float _x;
		/// <summary>
		/// Przekazuje wartość x, gdzie x jest współrzędną na osi x.
		/// </summary>
		public float X
		{
			get { return _x; }
		}

		private float _y;
		/// <summary>
		/// Przekazuje wartość y, gdzie y jest współrzędną na osi y.
		/// </summary>
		public float Y
		{
			get { return _y; }
		}

		#endregion

		/// <summary>
		/// Tworzy obiekt Vector.
		/// </summary>
		/// <param name="x">Wartość x współrzędnej punktu na płaszczyźnie.</param>
		/// <param name="y">Wartość y współrzędnej punktu na płaszczyźnie.</param>
		public Vector(float x, float y)
		{
			_x = x;
			_y = y;
		}

		/// <summary>
		/// The difference to minus from, as a displacement between two points. For example, (1,2)
		/// to (4,6) gives (3,4).
		/// </summary>
		public Vector(PointF from, PointF to)
		{
			this._x = to.X - from.X;
			this._y = to.Y - from.Y;
		}
	}
}
