using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Grid column of an order's progress, bound to a tuple&lt;float, float&gt; of the executed
	/// (First) and the sent (Second) percent of the quantity: the sent part is drawn as
	/// a light bar, the executed part as a dark bar over it, with the executed percentage as text.
	/// </summary>
	internal class ProgressBarColumn : DataGridViewColumn
	{
		public ProgressBarColumn()
			: base(new ProgressBarCell())
		{
		}

		/// <summary>Pixels the percentage text is moved down from the cell's centre.</summary>
		public int TextOffsetY { get; set; }

		private class ProgressBarCell : DataGridViewTextBoxCell
		{
			private static readonly Brush SentBrush = new SolidBrush(Color.FromArgb(190, 215, 245));
			private static readonly Brush ExecutedBrush = new SolidBrush(Color.FromArgb(90, 150, 220));

			public override Type ValueType
			{
				get { return typeof(tuple<float, float>); }
			}

			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				var progress = value as tuple<float, float>;
				return progress == null ? string.Empty : string.Format("{0:0}%", progress.First);
			}

			protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
			{
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
					paintParts & ~(DataGridViewPaintParts.ContentForeground));
				var progress = value as tuple<float, float>;
				if (progress == null)
					return;

				Rectangle bar = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 5);
				graphics.FillRectangle(SentBrush, bar.X, bar.Y, bar.Width * Clamp(progress.Second), bar.Height);
				graphics.FillRectangle(ExecutedBrush, bar.X, bar.Y, bar.Width * Clamp(progress.First), bar.Height);
				graphics.DrawRectangle(Pens.Gray, bar);

				int offsetY = OwningColumn is ProgressBarColumn column ? column.TextOffsetY : 0;
				Rectangle textBounds = new Rectangle(cellBounds.X, cellBounds.Y + offsetY, cellBounds.Width, cellBounds.Height);
				TextRenderer.DrawText(graphics, (string)formattedValue, cellStyle.Font, textBounds, Color.Black,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}

			private static float Clamp(float part)
			{
				return Math.Max(0, Math.Min(1, part / 100));
			}
		}
	}
}
