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
		/// The transparent background shows the parents' drawing (the axes); the visible panels
		/// below this one in z-order are painted over it, so every group shows even where the
		/// transparent window style is not honoured.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			if (Parent == null) return;
			for (int i = Parent.Controls.Count - 1; i > Parent.Controls.IndexOf(this); i--)
			{
				ItemPanel below = Parent.Controls[i] as ItemPanel;
				if (below != null && below.Visible) below.OnPaint(pevent);
			}
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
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
				for (int a = 0; _items != null && a < _items.Length; a++)
					_items[a].Redraw -= ItemChangedRangeOfDraw;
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
			// Drawing is skipped when there are no items or the axes turn item drawing off, and
			// hidden items are not drawn.
			if (_items != null && _cartesianAxes.DrawItems)
			{
				for (int a = 0; a < _items.Length; a++)
				{
					if (_items[a].Visible) _items[a].Draw(e.Graphics, _cartesianAxes);
				}
			}
		}

		#endregion

		/// <summary>
		/// Subscribes to Redraw on every item. This throws when the array is null; the Items setter
		/// first unsubscribes the items of the old array.
		/// </summary>
		private void AddEvents()
		{
			for (int a = 0; a < _items.Length; a++)
			{
				_items[a].Redraw += ItemChangedRangeOfDraw;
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
