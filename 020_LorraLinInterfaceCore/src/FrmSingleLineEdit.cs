using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Asks one line of text (a reason sent with a rejection, a cancel, a trade bust), offering the
	/// values typed before. After OK, UpdatedRecentValues holds the recent values with the one
	/// typed first, or null when they did not change.
	/// </summary>
	internal class FrmSingleLineEdit : Form
	{
		private readonly PictureBox _picture = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(48, 48), Location = new Point(12, 12) };
		private readonly Label _lblDescription = new Label { Location = new Point(72, 12), Size = new Size(340, 48) };
		private readonly Label _lblCaption = new Label { Location = new Point(12, 72), AutoSize = true };
		private readonly ComboBox _cmbValue = new ComboBox { Location = new Point(72, 68), Size = new Size(340, 21), DropDownStyle = ComboBoxStyle.DropDown };
		private readonly Button _btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 104), Size = new Size(75, 23) };
		private readonly Button _btnCancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(337, 104), Size = new Size(75, 23) };
		private IList<string> _recentValues;

		public FrmSingleLineEdit()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(424, 139);
			Controls.AddRange(new Control[] { _picture, _lblDescription, _lblCaption, _cmbValue, _btnOk, _btnCancel });
			AcceptButton = _btnOk;
			CancelButton = _btnCancel;
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Caption
		{
			get { return _lblCaption.Text; }
			set { _lblCaption.Text = value; }
		}

		public string Description
		{
			get { return _lblDescription.Text; }
			set { _lblDescription.Text = value; }
		}

		public Image Image
		{
			get { return _picture.Image; }
			set { _picture.Image = value; }
		}

		public IList<string> RecentValues
		{
			get { return _recentValues; }
			set
			{
				_recentValues = value;
				_cmbValue.Items.Clear();
				if (value != null)
				{
					foreach (string recent in value)
						_cmbValue.Items.Add(recent);
				}
			}
		}

		public string Value
		{
			get { return _cmbValue.Text; }
		}

		public IList<string> UpdatedRecentValues
		{
			get
			{
				string value = Value;
				if (DialogResult != DialogResult.OK || string.IsNullOrEmpty(value))
					return null;
				if (_recentValues != null && _recentValues.Count != 0 && _recentValues[0] == value)
					return null;
				var updated = new List<string> { value };
				if (_recentValues != null)
					updated.AddRange(_recentValues.Where(recent => recent != value));
				return updated;
			}
		}
	}
}
