using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// User control holding a symbol combo (Cmb, filling it). Its Text is the combo's text; a change
	/// of the combo's text raises TextChanged and TextChabged.
	/// </summary>
	public class UcCmbSymbol : UserControl
	{
		private readonly CmbSymbol2 _cmb = new CmbSymbol2();

		/// <summary>Raised with TextChanged (the name the ticket designers subscribe).</summary>
		public event EventHandler TextChabged;

		public UcCmbSymbol()
		{
			_cmb.Dock = DockStyle.Fill;
			_cmb.TextChanged += (s, e) => OnTextChanged(e);
			Controls.Add(_cmb);
			Height = _cmb.Height;
		}

		public CmbSymbol2 Cmb
		{
			get { return _cmb; }
		}

		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return _cmb.Text; }
			set { _cmb.Text = value; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (TextChabged != null)
				TextChabged(this, e);
		}
	}
}
