using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A formula item with a main text and, below it, a smaller details text (e.g. the price and
	/// where it comes from).
	/// </summary>
	internal class DetailsStringFormulaItem
	{
		private readonly FlowLayoutPanel _panel;
		private readonly Label _label;
		private readonly Label _detailsLabel;

		public DetailsStringFormulaItem(string text, string detailsText)
		{
			_panel = new FlowLayoutPanel();
			_panel.FlowDirection = FlowDirection.TopDown;
			_panel.AutoSize = true;
			_panel.WrapContents = false;
			_panel.Margin = new Padding(0);
			_label = new Label { AutoSize = true, Text = text, Margin = new Padding(0, 3, 0, 0) };
			_detailsLabel = new Label { AutoSize = true, Text = detailsText, Margin = new Padding(0) };
			_panel.Controls.Add(_label);
			_panel.Controls.Add(_detailsLabel);
		}

		public Control Control
		{
			get { return _panel; }
		}

		public Label DetailsLabel
		{
			get { return _detailsLabel; }
		}

		public string Text
		{
			get { return _label.Text; }
			set { _label.Text = value; }
		}

		public string DetailsText
		{
			get { return _detailsLabel.Text; }
			set { _detailsLabel.Text = value; }
		}

		public bool Visible
		{
			get { return _panel.Visible; }
			set { _panel.Visible = value; }
		}
	}
}
