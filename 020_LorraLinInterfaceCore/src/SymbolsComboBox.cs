/*
 * Provides two Telerik-based pieces for picking securities by symbol.
 * CustomRadCheckedListVisualItem draws a row as a check box beside a label and records the text of
 * checked rows in one list shared by all rows. rcddlSymbol is a checked drop-down that fills its
 * items from FeedDataMngr or from a caller's callback and forces typed text to upper case. On each
 * text change it looks the symbol up in DataManager and raises events when the found objects
 * change.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;

using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

using Telerik.WinControls;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core;

public class CustomRadCheckedListVisualItem:RadListVisualItem
{
	private RadLabelElement? _label;
	private RadToggleButtonElement? _checkBox;
	private StackLayoutPanel? _stackLayoutPanel;
    /// <summary>
    /// Static, so one list is shared by every row of every list; entries are keyed by row text, so
    /// rows with equal text share one entry.
    /// </summary>
    static List<string> _checkedItems= new List<string>();

    public CustomRadCheckedListVisualItem()
	{

	}

	/// <summary>
	/// Reports the base type so themes style this row like a plain list row.
	/// </summary>
	protected override Type ThemeEffectiveType
	{
		get
		{
			return typeof(RadListVisualItem);
		}
	}

	protected virtual RadLabelElement CreateLabelElement()
	{
		return new RadLabelElement();
	}

	protected virtual RadToggleButtonElement CreateCheckBoxElement()
	{
		return new RadCheckBoxElement();
	}

	protected override void CreateChildElements()
	{
		base.CreateChildElements();

		_checkBox = CreateCheckBoxElement();
		_label = CreateLabelElement();
		this._checkBox.ToggleStateChanging += this.checkBox_ToggleStateChanging;

		this._label!.StretchHorizontally = true;
		this._label.Margin = new Padding(1, 0, 0, 0);
		this._label.NotifyParentOnMouseInput = false;
		this._label.ShouldHandleMouseInput = false;
		this._label.TextAlignment = ContentAlignment.MiddleLeft;

		this._stackLayoutPanel = new StackLayoutPanel();
		this._stackLayoutPanel.Orientation = Orientation.Horizontal;

		this._stackLayoutPanel.Children.Add(this._checkBox);
		this._stackLayoutPanel.Children.Add(this._label);
		this.Children.Add(this._stackLayoutPanel);
	}

	private void checkBox_ToggleStateChanging(object sender, StateChangingEventArgs args)
	{
		// Text is added only when a row turns on and is not yet listed; any other change removes
		// it if it is present, so each text appears at most once.
		if (args.NewValue == Telerik.WinControls.Enumerations.ToggleState.On && !_checkedItems!.Contains(this.Data.Text))
			{

			_checkedItems.Add(this.Data.Text);
			}

		else
		{
			if (_checkedItems!.Contains(this.Data.Text))
			{
				_checkedItems.Remove(this.Data.Text);
			}
		
		}
	}

	protected override void SynchronizeProperties()
	{
		base.SynchronizeProperties();

		if (this.Data is null)
		{
			return;
		}

		// Turns off the base row's own text drawing so that only the label shows Data.Text; with
		// null Data the method returns right after the base sync.
		this.DrawText = false;
		this._label!.Text = Data.Text;
	}
}

internal class rcddlSymbol : RadCheckedDropDownList, ISecuritySource
{
    private BoolLock _selfUpdate = new BoolLock();
	protected volatile bool _itemsDirty = true;

	public event Deleg<object,StockInfo>? StockInfoSet;
	public event Deleg<object,ISecurity>? SecuritySet;
	public event Deleg<object, ISecurity, ISecurity>? ValidSecuritySet;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public StockInfo? Info => this._info;
	public ISecurity? Security => this._security;

	public StockInfo InfoOrDefault => this._info ?? DataManager.DefaultInfo;
	public ISecurity SecurityOrDefault => this._security ?? DataManager.DefaultSecurity;

	private StockInfo? _info;
	private ISecurity? _security;
	private ISecurity? _prevValidSecurity;
	private RetDeleg<ICollection<string>?, object?>? _enumerateSymbolsCallback;

	public RetDeleg<ICollection<string>?, object?>? EnumerateSymbolsCallback
	{ 
		get => _enumerateSymbolsCallback;
		set => _enumerateSymbolsCallback = value;
	}
	protected volatile bool _alwaysDirty = false;

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		if (Char.IsLower(e.KeyChar))
		{
			e.KeyChar = char.ToUpper(e.KeyChar); 
		}

		base.OnKeyPress(e);
    }

    /// <summary>
    /// Removing before adding leaves a single subscription even if this is called more than once.
    /// </summary>
    protected virtual void RegisterUpdateEvent()
	{
		FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
		FeedDataMngr.SecurityAddedOrUpdated += OnSecurityAdded;
	}

	protected virtual void UnregisterUpdateEvent()
	{
		FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
	}

	private void OnSecurityAdded(IUiSecurity security)
	{
	}

	protected virtual void UpdateListItems()
	{
		using var guard = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, $"{nameof(rcddlSymbol)}.{nameof(UpdateListItems)}()");

		var callback = _enumerateSymbolsCallback;

		// Without a callback, every symbol from FeedDataMngr is added through ToString; with one,
		// the collection it returns for this control is added. Items are appended, not cleared
		// first.
		if (callback is null)
		{
			var symbols = FeedDataMngr.GetAllSymbolsObjArray()!;
			var asStrings = symbols.Select(o=>o.ToString()!);
			this.Items.AddRange(asStrings);
		}
		else
		{
			var enumerator = callback.Invoke(this);
			foreach (var symbol in enumerator!)
			{
				this.Items.Add(symbol);
			}
		}
	}

	protected virtual string[] BuildAutoCompleteItems()
	{
		using var guard = MultilevelStopwatch.StartGuardian(Utils.Stopwatch, $"{nameof(rcddlSymbol)}.{nameof(BuildAutoCompleteItems)}()");

		var curText = this.Text;
		// Blank text gives no suggestions; otherwise the untrimmed text is a case-insensitive
		// prefix, so "ab" matches "ABC".
		if (curText.Trim().Length == 0)
			return new string[0];

		var items = FeedDataMngr.GetAllSymbolsObjArray()!;
		var filtered = new List<string>(items.Length);
		foreach (string item in items)
		{
			if (item.StartsWith(curText, StringComparison.InvariantCultureIgnoreCase))
			{
				filtered.Add(item);
			}
		}

		var ret = filtered.ToArray();
		return ret;
	}

	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);

		if (this.DesignMode)
			return;

		// Setting Text re-enters this method: the first pass returns after upper-casing, and the
		// second pass, with the text already upper case, does the lookup.
		var text = this.Text.ToUpper();

		if (text != this.Text)
		{
			this.Text = text;
			return;
		}

		var info = _info;
		// The baseline for events is the current security, else the last valid one, else the
		// default. Example: after a valid X, an unknown symbol raises SecuritySet with null but
		// not ValidSecuritySet; typing X again compares against the kept X, so no security event
		// fires.
		var security =
			_security
			?? _prevValidSecurity
			?? DataManager.DefaultSecurity;

		var symbolName = this.Text.Trim();
		_info = DataManager.GetInfo(symbolName);
		_security = DataManager.GetSecurity(symbolName);
		if (_security != null)
			_prevValidSecurity = _security;

		if (!ReferenceEquals(_info, info))
		{
			StockInfoSet?.Invoke(this, _info);
		}
		if (!ReferenceEquals(_security, security))
		{
			SecuritySet?.Invoke(this, _security!);
			if (_security != null)
				ValidSecuritySet?.Invoke(this, _security!, security);
		}
	}
}
