using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// ComboBox whose drop-down shows a control of its own (DropDownControl) in a popup instead of
	/// the item list; without one it drops its list as usual. The popup takes the combo's width
	/// (UseComboSize) or DropSize (UseDropDownSize).
	/// </summary>
	public class CustomComboBox : ComboBox, IPopupControlHost
	{
		public enum SizeMode
		{
			UseComboSize,
			UseDropDownSize
		}

		ToolStripDropDown _popup;
		Control _dropDownControl;

		public CustomComboBox()
		{
			DropSize = new Size(121, 106);
			DropDownSizeMode = SizeMode.UseComboSize;
		}

		public Control DropDownControl
		{
			get { return _dropDownControl; }
			set
			{
				if (_dropDownControl == value)
					return;
				HideDropDown();
				_dropDownControl = value;
				if (_popup != null)
				{
					_popup.Dispose();
					_popup = null;
				}
			}
		}

		public SizeMode DropDownSizeMode { get; set; }

		/// <summary>
		/// Size of the popup with UseDropDownSize (its height in both modes).
		/// </summary>
		public Size DropSize { get; set; }

		/// <summary>
		/// Designer-set size of the drop-down control (kept as set; the popup follows DropSize).
		/// </summary>
		public Size ControlSize { get; set; }

		/// <summary>
		/// Designer setting whether the popup may be resized (kept as set; the popup has a fixed
		/// size).
		/// </summary>
		public bool AllowResizeDropDown { get; set; }

		/// <summary>
		/// Whether showing the popup moves the focus into it (a subclass that keeps typing in the box turns it off).
		/// </summary>
		protected bool _autoFocusOnDropdown = true;

		public bool IsDroppedDown
		{
			get { return _popup != null && _popup.Visible; }
		}

		public void ShowDropDown()
		{
			if (_dropDownControl == null)
			{
				DroppedDown = true;
				return;
			}
			if (_popup == null)
			{
				var host = new ToolStripControlHost(_dropDownControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
				_popup = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = false };
				_popup.Items.Add(host);
			}
			Size size = DropDownSizeMode == SizeMode.UseComboSize ? new Size(Width, DropSize.Height) : DropSize;
			_popup.Items[0].Size = size;
			_popup.Size = size;
			_popup.Show(this, new Point(0, Height));
			if (_autoFocusOnDropdown)
				_dropDownControl.Focus();
			else if (Type.GetType("Mono.Runtime") != null)
				// Mono: a shown ToolStripDropDown takes every key of the program (its internal KeyboardActive);
				// here typing and Enter stay in the box.
				typeof(ToolStrip).GetProperty("KeyboardActive", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(_popup, false);
		}

		public virtual void HideDropDown()
		{
			if (_popup != null && _popup.Visible)
				_popup.Close();
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			if (_dropDownControl != null)
			{
				// The native list is closed at once; the popup takes its place.
				BeginInvoke(new MethodInvoker(() =>
				{
					DroppedDown = false;
					ShowDropDown();
				}));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _popup != null)
			{
				_popup.Dispose();
				_popup = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Designer of CustomComboBox controls (the default control designer).
	/// </summary>
	public class CustomComboBoxDesigner : ControlDesigner
	{
	}
}
