using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenlaFen.Math.CartesianAxes
{
	public class ItemPanel : Control
	{
		private EventHandler itemsDrawRegionChanged;
		public event EventHandler ItemsDrawRegionChanged
		{
			add { itemsDrawRegionChanged += value; }
			remove { itemsDrawRegionChanged -= value; }
		}

		#region Override

		/// <summary>
		/// Background painting is skipped so the parent's drawing stays visible under the items.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) { }

		protected override void OnMove(EventArgs e)
		{
			// Moving the control recreates its window handle so the transparent extended style is
			// applied again and the parent shows through at the new place.
			this.RecreateHandle();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Adds the transparent extended window style so sibling windows underneath are
				// painted first.
				cp.ExStyle |= 0x00000020; //WS_EX_TRANSPARENT
				return cp;
			}
		}

		/// <summary>
		/// Docking is always forced to None; any assigned value is ignored.
		/// </summary>
		public override DockStyle Dock
		{
			get { return DockStyle.None; }
			set { base.Dock = DockStyle.None; }
		}

		/// <summary>
		/// The back colour always stays transparent, whatever value is assigned.
		/// </summary>
		public override Color BackColor
		{
			get { return Color.Transparent; }
			set { base.BackColor = Color.Transparent; }
		}

		#endregion

		private CartesianAxesControl _cartesianAxes;
		/// <summary>
		/// Przekazuje system kardynalny.
		/// </summary>
		/// <remarks>Nie można do zmiany slużącej przypisanie wartości null.</remarks>
		/// <exception cref="ArgumentNullException">Wartość przypisania jest nullem.</exception>
		public CartesianAxesControl CartesianAxes
		{
			get { return _cartesianAxes; }
			set
			{
				if (value == null) throw new ArgumentNullException("CartesianAxes");
				else
				{
					_cartesianAxes = value;
					Invalidate();
				}
			}
		}

		private ICartesianAxesItem[] _items;
		/// <summary>
		/// Lista elementów
		/// </summary>
		public ICartesianAxesItem[] Items
		{
			get { return _items; }
			set
			{
				_items = value;
				AddEvents();
				Invalidate();
			}
		}

		/// <summary>
		/// Tworzy nowe obiekty ItemPanel.
		/// </summary>
		/// <param name="cartesianAxes">Udostępnia metody systemu wspulrzędnych kartezjańskich.</param>
		/// <param name="items">Przechowuje listę elementów</param>
		public ItemPanel(CartesianAxesControl cartesianAxes, params ICartesianAxesItem[] items)
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			if (cartesianAxes == null) throw new ArgumentNullException("cartesianAxes");
			else _cartesianAxes = cartesianAxes;
			_items = items;
			AddEvents();
		}

		#region OnPaint

		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawing is skipped when there are no items or the axes turn item drawing off.
			if (_items != null && _cartesianAxes.DrawItems)
			{
				for (int a = 0; a < _items.Length; a++)
				{
					_items[a].Draw(e.Graphics, _cartesianAxes);
				}
			}
		}

		#endregion

		/// <summary>
		/// Subscribes to Redraw on every item. This throws when the array is null, and it
		/// subscribes again for items that were already in the old array.
		/// </summary>
		private void AddEvents()
		{
			for (int a = 0; a < _items.Length; a++)
			{
				_items[a].Redraw += new CartesianAxesItemHandler(ItemChangedRangeOfDraw);
			}
		}

		/// <summary>
		/// Raises ItemsDrawRegionChanged for every item redraw, but repaints only while the panel
		/// is visible.
		/// </summary>
		private void ItemChangedRangeOfDraw(ICartesianAxesItem item)
		{
			if (itemsDrawRegionChanged != null)
			{
				itemsDrawRegionChanged(this, new EventArgs());
			}

			if (this.Visible) this.Invalidate();
		}
	}
}
