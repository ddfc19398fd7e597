// Stand-in for the simple controls of Telerik UI for WinForms that part 020 uses (Telerik.WinControls.UI:
// RadForm, RadLabel, RadTitleBar, RadButton, RadButtonTextBox, RadSpinEditor, RadPictureBox, RadWaitingBar,
// RadToggleSwitch, RadToggleSwitchElement), written from its callers, each on the nearest Windows Forms control.
// ThemeName is held; themes are not applied.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	public class RadForm : Form, ISupportInitialize
	{
		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>A label; a text that starts with "&lt;html&gt;" is shown without its tags, "&lt;br&gt;" as a new line.</summary>
	public class RadLabel : Label, ISupportInitialize
	{
		public string ThemeName { get; set; }

		public ContentAlignment TextAlignment
		{
			get { return TextAlign; }
			set { TextAlign = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Text == null || !Text.StartsWith("<html>", StringComparison.OrdinalIgnoreCase))
			{
				base.OnPaint(e);
				return;
			}
			var plain = Regex.Replace(Regex.Replace(Text, "<br>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "");
			TextRenderer.DrawText(e.Graphics, plain, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
		}
	}

	/// <summary>The title bar of a form: a label docked by the caller that shows the title.</summary>
	public class RadTitleBar : Label, ISupportInitialize
	{
		public string ThemeName { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RadButton : Button
	{
	}

	public class RadButtonTextBox : TextBox
	{
	}

	public class RadSpinEditor : NumericUpDown
	{
	}

	public class RadPictureBox : PictureBox
	{
		public Image DefaultImage { get; set; }
	}

	/// <summary>A progress bar that runs a marquee while waiting.</summary>
	public class RadWaitingBar : ProgressBar
	{
		public bool IsWaiting { get; private set; }

		public void StartWaiting()
		{
			IsWaiting = true;
			Style = ProgressBarStyle.Marquee;
		}

		public void StopWaiting()
		{
			IsWaiting = false;
			Style = ProgressBarStyle.Blocks;
		}
	}

	public class RadToggleSwitchElement : BorderedElement
	{
		public int ThumbTickness { get; set; }
		public int ThumbOffset { get; set; }
	}

	/// <summary>An on/off switch: a check box shown as a button; Value is its check, ValueChanged follows it.</summary>
	public class RadToggleSwitch : CheckBox, ISupportInitialize
	{
		private readonly RadToggleSwitchElement _element = new RadToggleSwitchElement();

		public RadToggleSwitch()
		{
			Appearance = Appearance.Button;
			RootElement = new RootRadElement();
			RootElement.Children.Add(_element);
		}

		public event EventHandler ValueChanged;

		public RootRadElement RootElement { get; }
		public string ThemeName { get; set; }
		public int AnimationFrames { get; set; }
		public int AnimationInterval { get; set; }

		public int ThumbTickness
		{
			get { return _element.ThumbTickness; }
			set { _element.ThumbTickness = value; }
		}

		public bool Value
		{
			get { return Checked; }
			set { Checked = value; }
		}

		public RadElement GetChildAt(int index)
		{
			return RootElement.GetChildAt(index);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			ValueChanged?.Invoke(this, e);
		}
	}
}
