/*
 * An upper-case symbol box that fills its list from all feed symbols or from a caller's callback,
 * and resolves the typed text into stock info and a security. Each text change looks both up in
 * Core.DataManager and raises StockInfoSet or SecuritySet when they change. ValidSecuritySet
 * additionally fires for a non-null new security, passing the previous one, or the last valid one,
 * or the default. The list is marked for rebuilding whenever the feed reports a security added or
 * updated.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
	internal class CmbSymbol : OnDemandComboBox, ISecuritySource
	{
		private StockInfo _info;
		private ISecurity _security;
		/// <summary>
		/// The last non-null security seen. When the current security is null, it serves as the
		/// "old" value, so ValidSecuritySet reports the last valid security rather than null.
		/// </summary>
		private ISecurity _prevValidSecurity;
		private RetDeleg<ICollection<string>, object> _enumerateSymbolsCallback;

		public CmbSymbol()		
		{
			UpdateAutoCompleteOnTextUpdate = true;
		}

		/// <summary>
		/// When set, UpdateListItems takes its symbols from this callback, passing this box,
		/// instead of from the full feed list.
		/// </summary>
		public RetDeleg<ICollection<string>, object> EnumerateSymbolsCallback
		{
			get { return _enumerateSymbolsCallback; }
			set { _enumerateSymbolsCallback = value; }
		}

		public event Deleg<object, StockInfo> StockInfoSet;

		public event Deleg<object, ISecurity> SecuritySet;

		public event Deleg<object, ISecurity, ISecurity> ValidSecuritySet;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsAllItems
		{
			// True only when the text equals the string form of GetAllItem().
			get { return (this.Text == this.GetAllItem().ToString()); }
			set
			{
				if (value)
					this.Text = this.GetAllItem().ToString();
			}
		}

		public StockInfo Info
		{
			get { return _info; }
		}

		public ISecurity Security
		{
			get { return _security; }
		}

		public StockInfo InfoOrDefault
		{
			get
			{
				return _info ?? Core.DataManager.DefaultInfo;
			}
		}
		public ISecurity SecurityOrDefault
		{
			get
			{
				return _security ?? Core.DataManager.DefaultSecurity;
			}
		}

		public bool ContainsSymbol(string symbol)
		{
			return Items.Contains(symbol);
		}

		/// <summary>
		/// Lower-case keys are upper-cased before the base handles them, and any key press closes
		/// an open drop-down.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (Char.IsLower(e.KeyChar))
			{
				e.KeyChar = Char.ToUpper(e.KeyChar);
			}
			if (this.DroppedDown)
				this.DroppedDown = false;
			base.OnKeyPress(e);
		}

		protected override void RegisterUpdateEvent()
		{			
			// Removing the handler before adding it keeps a single subscription if registration
			// happens twice.
			FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
			FeedDataMngr.SecurityAddedOrUpdated += OnSecurityAdded;
		}


		protected override void UnregisterUpdateEvent()
		{
			FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
		}


		void OnSecurityAdded(LorraLin.Interface.Core.Feeding.IUiSecurity security)
		{
			NotifyListUpdated();
		}

		protected override void UpdateListItems()
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "CmbSymbol.UpdateListItems()"))
			{
				var enumerateSymbolsCallback = _enumerateSymbolsCallback;
				if (enumerateSymbolsCallback == null)
				{
					Items.AddRange(FeedDataMngr.GetAllSymbolsObjArray());
				}
				else
				{
					var symbols = enumerateSymbolsCallback(this);
					foreach (var s in symbols)
						Items.Add(s);
				}
			}
		}

		/// <summary>
		/// Suggestions always come from the full feed list, even when a callback is set, matched by
		/// case-insensitive prefix; blank text gives none.
		/// </summary>
		protected override String[] BuildAutoCompleteItems()
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "CmbSymbol.BuildAutoCompleteItems()"))
			{
				var text = this.Text;
				if (text.Trim().Length == 0)
				{
					return new String[0];
				}

				var items = FeedDataMngr.GetAllSymbolsObjArray();
				var result = new List<String>(items.Length);
				foreach (string p in items)
				{
					if (p.StartsWith(text, StringComparison.InvariantCultureIgnoreCase))
						result.Add(p);
				}

				return result.ToArray();
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e); 
			
			if(this.DesignMode)
				return;			

			// Setting Text re-enters this method, so the lookups below run once, on the
			// upper-cased text; the all-items text is exempt. For example, "petr4" becomes
			// "PETR4", and the second call does the lookups.
			var newTxt = this.Text.ToUpper();
			if (newTxt != Text && !this.IsAllItems) //to make all upper
			{
				this.Text = newTxt;
				return;
			}

			var oldInfo = _info;
			var oldSecurity = _security ?? _prevValidSecurity ?? Core.DataManager.DefaultSecurity;

			var newTxtTrim = Text.Trim();
			_info = Core.DataManager.GetInfo(newTxtTrim);
			_security = Core.DataManager.GetSecurity(newTxtTrim);
			if (_security!=null)
			{
				_prevValidSecurity = _security;
			}
			

			if (_info != oldInfo)
			{
				var stockInfoSet = this.StockInfoSet;
				if (stockInfoSet != null)
					stockInfoSet(this, _info);
			}
			// Example: from a valid X to the unknown "AB", SecuritySet fires with null and
			// ValidSecuritySet does not fire. Typing a valid Y next compares Y with the remembered
			// X, raising SecuritySet(Y) and ValidSecuritySet(Y, X).
			if (_security != oldSecurity)
			{
				var securitySet = this.SecuritySet;
				if (securitySet != null)
					securitySet(this, _security);

				if (_security != null)
				{
					var validSecuritySet = this.ValidSecuritySet;
					if (validSecuritySet != null)
						validSecuritySet(this, _security, oldSecurity);
				}
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CmbSymbol
			// 
			this.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.ResumeLayout(false);

		}
	}
}
