/*
 * Draws a small order-book panel for one security, with an ask band on top, a bid band below it,
 * and a circled icon for each marking. Setting Security subscribes to that security's bid and ask
 * update events. Each of those events, and a click, only invalidates the control, so the paint
 * handler redraws from the current offers and markings. Pens and brushes are created in the load
 * handler, so painting relies on load having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
    public class UcSimulationBook : UserControl
	{
		/// <summary>
		/// Pixel sizes shared by painting and UpdateSize.
		/// </summary>
		private int _markingHeight = 12;
		private int _bookLineHeight = 17;
		private int _circleDiameter = 24;
		/// <summary>
		/// Book rows drawn on each side; the ask loop reads up to this many sell offers.
		/// </summary>
		private int _bidLines = 1;
		private int _askLines = 1;
		private Pen _designBorderPen = null;
		private IUiSecurity _security = null;
		/// <summary>
		/// Markings are compared with ask prices to push the bid band down, and each marking draws
		/// a circle for its side.
		/// </summary>
		private List<BookMarking> _markings = new List<BookMarking>(1);
		private Color _askBgColor = Color.FromArgb(255, 214, 170);
		private Color _bidBgColor = Color.FromArgb(187, 210, 255);
		private Color _bidMarkingColor = Color.FromArgb(12, 102, 168);
		private Color _askMarkingColor = Color.FromArgb(239, 106, 70);
		private Pen _bidCirclePen = null;
		private Pen _askCirclePen = null;
		private Brush _bidCircleBrush = null;
		private Brush _askCircleBrush = null;
		private Brush _backColorBrush = null;
		private LinearGradientBrush _asksBrush = null;
		private LinearGradientBrush _bidsBrush = null;
		private IContainer components = null;

		public UcSimulationBook()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Disposes only the design pen and the two gradient brushes; the circle pens and solid
		/// brushes are not disposed here.
		/// </summary>
		~UcSimulationBook() 
		{
			if (_designBorderPen != null) _designBorderPen.Dispose();
			if (_asksBrush != null) _asksBrush.Dispose();
			if (_bidsBrush != null) _bidsBrush.Dispose();
		}

		internal IUiSecurity Security
		{
			set
			{
				// Reassigning the same object returns early, so handlers are never attached twice
				// to one security.
				if (_security == value) return;

				// Detaching from the old security stops its updates from repainting this control.
				if (_security != null) 
				{
					_security.BidsUpdated -= OnBidsUpdated;
					_security.AsksUpdated -= OnAsksUpdated;
				}

				_security = value;

				if (value != null) 
				{
					value.BidsUpdated += OnBidsUpdated;
					value.AsksUpdated += OnAsksUpdated;
				}
			
				Invalidate();
			}
			get
			{
				return _security;
			}
		}

		/// <summary>
		/// The setter stores the caller's list reference, so later changes to that list show up at
		/// the next paint.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<BookMarking> Markings
		{
			set
			{
				_markings = value;
			}
			get
			{
				return _markings;
			}
		}
		
		private void UcSimulationBook_Load(object sender, EventArgs e)
		{	
			// In design mode only the dashed pen is made, and the designed height is kept.
			if (DesignMode) 
			{
				_designBorderPen = new Pen(Color.Black);
				_designBorderPen.DashPattern = new float[] {2, 3};
			}
			else UpdateSize();

			_bidCirclePen = new Pen(_bidMarkingColor);
			_bidCirclePen.Width = 3;

			_askCirclePen = new Pen(_askMarkingColor);
			_askCirclePen.Width = 3;

			_bidCircleBrush = new SolidBrush(_bidMarkingColor);
			_askCircleBrush = new SolidBrush(_askMarkingColor);
			// BackColor is read once here, so circle interiors keep this colour if BackColor
			// changes later.
			_backColorBrush = new SolidBrush(BackColor);
		}

		private void UcSimulationBook_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			{
				if (DesignMode) DrawDashedBorder(g);

				IUiSecurity sec = _security;

				// Gradients are created on the first paint and then reused, so their height stays
				// tied to the line counts at that moment.
				_asksBrush = _asksBrush ?? new LinearGradientBrush(new Point(0, 0), new Point(0, _bookLineHeight * _askLines), ColorUtils.Interp(0.25, BackColor, _askBgColor), _askBgColor);
				_bidsBrush = _bidsBrush ?? new LinearGradientBrush(new Point(0, 0), new Point(0, _bookLineHeight * _bidLines), _bidBgColor, ColorUtils.Interp(0.25, BackColor, _bidBgColor));

				int left = Margin.Left;
				int width = Width - Margin.Horizontal;

				g.FillRectangle(_asksBrush, left, 0, width, _bookLineHeight * _askLines);

				// y ends at the top of the bid band. It adds one line height per ask row, plus one
				// marking height for each marking priced above that row's ask less a small
				// tolerance. For example, one ask at 10.00 with markings at 10.00 and 9.50 gives y
				// = 17 + 12 = 29.
				int y = 0;
				int askCount = 0;
				if (sec != null && sec.SellOffers != null) askCount = sec.SellOffers.Count;

				for (int i = 0; i < _askLines; i++)
				{
					y += _bookLineHeight;

					if (askCount > i && sec != null)
					{
						// Rows count down through the offers: with two lines, row 0 reads offer 1
						// and row 1 reads offer 0.
						UiOffer offer = sec.SellOffers[_askLines - i - 1];

						for (int j = 0; j < _markings.Count; j++)
						{
							if (_markings[j].Px > offer.Price - 0.00001) y += _markingHeight;
						}
					}
				}

				g.FillRectangle(_bidsBrush, left, y, width, _bookLineHeight * _bidLines);

				foreach (BookMarking marking in _markings)
				{
					switch (marking.Side)
					{
					case Side.Buy:
						{
							// A buy marking draws a bar centred on the first line boundary, a
							// right half disc at the bar's end, and a ring with the icon 20 pixels
							// left of the margin.
							int circleX = left - 20;
							int lineY = _bookLineHeight;
							width = Width - Margin.Horizontal;
							g.FillRectangle(_bidCircleBrush, circleX + 20, lineY - _markingHeight / 2, width, _markingHeight);
							int circleY = lineY - _circleDiameter / 2;
							g.FillEllipse(_backColorBrush, circleX + 1, circleY + 1, _circleDiameter - 2, _circleDiameter - 2);
							// High-quality smoothing applies only to the curved shapes; it is
							// reset before the icon is drawn.
							g.SmoothingMode = SmoothingMode.HighQuality;
							g.FillPie(_bidCircleBrush, Width - Margin.Right - _markingHeight / 2 - 1, lineY - _markingHeight / 2 - 0.5f, _markingHeight, _markingHeight, -90f, 180f);
							g.DrawEllipse(_bidCirclePen, circleX, circleY, _circleDiameter, _circleDiameter);
							g.SmoothingMode = SmoothingMode.HighSpeed;
							Image icon = Resources.robo_icone_16;
							g.DrawImageUnscaled(icon, circleX + 4, circleY + 4, icon.Width, icon.Height);
							break;
						}
					case Side.Sell:
						{
							// A sell marking draws its ring starting 4 pixels left of the right
							// margin, but its icon at the same left position as buy markings.
							int circleX = left - 20;
							int circleY = _bookLineHeight - _circleDiameter / 2;
							g.DrawEllipse(_askCirclePen, Width - Margin.Right - 4, _bookLineHeight - _circleDiameter / 2, _circleDiameter, _circleDiameter);
							Image icon = Resources.robo_icone_16;
							g.DrawImageUnscaled(icon, circleX + 4, circleY + 4, icon.Width, icon.Height);
							break;
						}
					}
				}
			}
		}

		private void UcSimulationBook_Click(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnBidsUpdated(IUiSecurity sec, BindingList<UiOffer> bids)
		{
			Invalidate();
		}

		private void OnAsksUpdated(IUiSecurity sec, BindingList<UiOffer> asks)
		{
			Invalidate();
		}

		private void DrawDashedBorder(Graphics g)
		{
			// Falls back to a stock red pen if painting runs before load has created the dashed
			// pen.
			Pen pen = _designBorderPen ?? Pens.Red;
			
			g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}

		private void UpdateSize()
		{
			// With the defaults and three markings, this gives 17 + 17 + 3 × 12 = 70.
			Height = _bidLines * _bookLineHeight + _askLines * _bookLineHeight + _markings.Count * _markingHeight;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Name = "UcSimulationBook";
			Size = new System.Drawing.Size(228, 60);
			Load += new System.EventHandler(UcSimulationBook_Load);
			Paint += new System.Windows.Forms.PaintEventHandler(UcSimulationBook_Paint);
			Click += new System.EventHandler(UcSimulationBook_Click);
			ResumeLayout(false);
		}


		/// <summary>
		/// The painter reads only Side and Px; Px and Qty start at double.MinValue.
		/// </summary>
		public class BookMarking
		{
			private Image _icon = null;
			public Image Icon
			{
				set { _icon = value; }
				get { return _icon; }
			}

			private Side _side = new Side();
			public Side Side
			{
				set { _side = value; }
				get { return _side; }
			}


			private double _qty = double.MinValue;
			public double Qty
			{
				set { _qty = value; }
				get { return _qty; }
			}


			private double _px = double.MinValue;
			public double Px
			{
				set { _px = value; }
				get { return _px; }
			}
		}
	}
}
