/*
 * A combo box of trading clients, and optionally trading groups, whose list is filtered and
 * labelled by which of two exchanges, BVSP and BMF, are enabled, and which also accepts account
 * numbers typed by hand. UpdateList rebuilds the items from Core.DataManager.Clients.
 * ScheduleListRefresh triggers it when an exchange flag changes or the client list raises
 * ListChanged, and the rebuild keeps the earlier selection or typed text. Selected and
 * SelectedClient return the chosen item's client or build a TradingClient from the text. The
 * Selected setter, SetClient and Load find a matching item, or else append one or type its text.
 * Validate checks the current value against the enabled exchanges.
 */
namespace LorraLin.Interface.Core
{
	using LorraLin.Common.Utils;
	using LorraLin.Fix;
	using LorraLin.Interface.Core.Properties;
	using LorraLin.Logging;
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows.Forms;

	public class CmbClientAccount : DynamicComboBox
	{
		/// <summary>
		/// Both exchange flags start true, so by default items read "bvsp / bmf" and Exchange reads
		/// SD.
		/// </summary>
		private bool _hasBvsp = true;
		private bool _hasBmf = true;
		private bool _listGroups;
		private bool _showBlankClient;

        /// <summary>
        /// Read only by the Selected getter: when set, a selected
        /// DataItem&lt;tuple&lt;string,string&gt;&gt; is turned into a new TradingClient built from
        /// its two strings.
        /// </summary>
        private bool _createVirtualClientForTypedAccount;
        /// <summary>
        /// Used by SelectedClient when both exchanges are enabled and the typed text has no '/':
        /// when set, the same number goes on both accounts; otherwise both accounts are null.
        /// </summary>
        private bool _duplicateOnAllExchangesForSingleTypedAccount;

		private OrderFormUtils _utils;

		public CmbClientAccount()
			: base()
		{
			base.DropDownWidth = 290;
			base.Sorted = false;

			_utils = new OrderFormUtils();
			// Its own helper's account box, until a ticket registers it with its helper (ConfigureClientAccountsCtrl).
			Tag = new OrderFormUtils.ClientAccountData(this, null, 0);

			// KeyDown goes to a static handler, while SelectedIndexChanged goes to this box's own
			// _utils instance created above.
			this.KeyDown += OrderFormUtils.cmbClient_KeyDown;
			this.TextChanged += this.cmbClient_TextChanged;
			this.SelectedIndexChanged +=  new EventHandler(_utils.cmbClient_SelectedIndexChanged);
			this.AutoCompleteMode = AutoCompleteMode.Suggest;
			this.AutoCompleteSource = AutoCompleteSource.ListItems;
		}

        /// <summary>
        /// Setting false does nothing. Only true selects AllClients, through the Selected setter,
        /// which appends that entry if it is missing.
        /// </summary>
        public bool IsAllClientsSelected
        {
            get
            {
                return this.SelectedClient == TradingClient.AllClients;
            }
            set
            {
                if (value)
                {
                    this.Selected = TradingClient.AllClients;
                }
            }
        }

		public bool HasBvsp
		{
			get { return _hasBvsp; }
			set
			{
				// The early return avoids scheduling a list rebuild when the value does not
				// change.
				if (_hasBvsp == value)
					return;
				_hasBvsp = value;
				// Item filtering and item texts both depend on this flag, so the list has to be
				// rebuilt.
				this.ScheduleListRefresh();
			}
		}

		public bool HasBmf
		{
			get { return _hasBmf; }
			set
			{
				if (_hasBmf == value)
					return;
				_hasBmf = value;
				this.ScheduleListRefresh();
			}
		}

		/// <summary>
		/// Unlike the exchange flags, this only takes effect at the next UpdateList; changing it
		/// schedules no refresh.
		/// </summary>
		public bool ListGroups
		{
			get { return _listGroups; }
			set { _listGroups = value; }
		}

        public bool CreateVirtualClientForTypedAccount
        {
            get { return _createVirtualClientForTypedAccount; }
            set { _createVirtualClientForTypedAccount = value; }
        }

        public bool DuplicateOnAllExchangesForSingleTypedAccount
        {
            get { return _duplicateOnAllExchangesForSingleTypedAccount; }
            set { _duplicateOnAllExchangesForSingleTypedAccount = value; }
        }

		/// <summary>
		/// Setting true inserts AllClients at index 0 at once, unless some item already wraps it.
		/// Setting false leaves an existing AllClients entry in place.
		/// </summary>
		public override bool FirstItemIsAllItems
		{
			set
			{
				base.FirstItemIsAllItems = value;
				if (value)
				{
					int n = this.Items.Count;
					for(int i=0; i<n; i++)
					{
						var item = Items[i] as DataItem<ITradingClient>;
						if(item != null && item.Value == TradingClient.AllClients)
						{
							return; //TradingClient.AllClients already exists
						}
					}

					DataItem<ITradingClient> dataItem = new DataItem<ITradingClient>(TradingClient.AllClients, TradingClient.AllClients.Name);

					if (n == 0)
						this.Items.Add(dataItem);
					else
						this.Items.Insert(0, dataItem);
				}
			}
		}

        /// <summary>
        /// BVSP only gives BVSP and BMF only gives BMF; both or neither give SD. The setter turns
        /// any value other than BMF or BVSP into both flags true.
        /// </summary>
        public Exchange Exchange
        {
            get
            {
                if (this.HasBvsp)
                {
                    if (!this.HasBmf)
                        return Exchange.BVSP;
                    else
                        return Exchange.SD;
                }
                else if (this.HasBmf)
                    return Exchange.BMF;
                else
                    return Exchange.SD;
            }
            set
            {
                if (value == Exchange.BMF)
                {
                    this.HasBvsp = false;
                    this.HasBmf = true;
                }
                else if (value == Exchange.BVSP)
                {
                    this.HasBmf = false;
                    this.HasBvsp = true;
                }
                else
                {
                    this.HasBvsp = true;
                    this.HasBmf = true;
                }
            }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TradingClient SelectedClient
		{
			get
			{
                int i = this.SelectedIndex;

				// A selected DataItem<ITradingClient> returns its value cast to TradingClient, so
				// a selected group gives null. A selected item of any other type falls through to
				// parsing the text.
				if (i != -1)
				{
					object item = base.SelectedItem;
					{
						var selectedItem = item as DataItem<ITradingClient>;
						if(selectedItem != null)
						{
							var selected = selectedItem.Value;
							return selected as TradingClient;
						}
					}
				}

				// Typed text is split at the first '/': "1234 / 5678" gives BVSP "1234" and BMF
				// "5678". Text without '/' goes to whichever exchange is enabled alone, e.g. ("?",
				// "1234", null) for BVSP only. With neither flag set, the result is null.
				if (this.Text.Trim().Length != 0) //did not select from resulting list in combo box
				{
					int sep =  this.Text.IndexOf('/');
					if (sep == -1)
					{
						string bvspAccount = this.Text.Trim(); //this should only go this way if HasBvsp or HasBmf is false,
																	//because if these flags are true, the separator should be present
						if (this.HasBvsp && !this.HasBmf)
						{
							return new TradingClient("?", bvspAccount, null);
						}
						else if(this.HasBmf && !this.HasBvsp)
						{
							return new TradingClient("?", null, bvspAccount);
						}
						else if (this.HasBvsp && this.HasBmf)
						{
							if (!this._duplicateOnAllExchangesForSingleTypedAccount)
							{
								return new TradingClient("?", null, null);
							}
							return new TradingClient("?", bvspAccount, bvspAccount);
						}

					}
					else
					{
						return new TradingClient("?", this.Text.Substring(0, sep).Trim(), this.Text.Substring(sep + 1).Trim());
					}
				}

				return null;
			}
			set { this.Selected = value; }
		}

		/// <summary>
		/// Null unless the selected item wraps a TradingGroup.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal TradingGroup SelectedGroup
		{
			get
			{
				return this.Selected as TradingGroup;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITradingClient Selected
		{
			get
			{
                int i = this.SelectedIndex;

				// The result is null when nothing is selected or when the selected item is of
				// another type, such as a plain string that UpdateList added to keep typed text.
				if (i != -1)
				{
					object item = base.SelectedItem;
					{
                        var selectedItem = item as DataItem<ITradingClient>;
						if(selectedItem != null)
						{
							return selectedItem.Value;
						}
                        else if(this.CreateVirtualClientForTypedAccount && item is DataItem<tuple<string,string>>)
                        {
                            var tuple = item as DataItem<tuple<string,string>>;
                            var client = new TradingClient(null, tuple.Value.First, tuple.Value.Second);
                            if( !string.IsNullOrEmpty(client.BvspAccount) && !string.IsNullOrEmpty(client.BmfAccount) )
                            {
                                client.Name = string.Format("{0} / {1}", client.BvspAccount, client.BmfAccount);
                            }
                            else if( !string.IsNullOrEmpty(client.BvspAccount))
                            {
                                client.Name = client.BvspAccount;
                            }
                            else if ( !string.IsNullOrEmpty(client.BmfAccount))
                            {
                                client.Name = client.BmfAccount;
                            }
                            return client;
                        }
					}
                    return null;
				}

                return null;
			}
			set
			{
				// Null clears both the selection and the text.
				if (value == null)
				{
					this.SelectedIndex = -1;
					this.Text = "";
					return;
				}

				CheckUpdateList();

				// The first item whose wrapped value Equals the given one is selected.
				for (int i = 0; i < Items.Count; i++)
				{
					object item = Items[i];
					DataItem<ITradingClient> c = item as DataItem<ITradingClient>;
					if (c != null)
					{
						ITradingClient v = c.Value;
						if (v != null && v.Equals(value))
						{
							this.SelectedIndex = i;
							return;
						}
					}
				}

				// With no match, the client is appended at the end, labelled with the user's
				// display mode, and selected, so a client absent from the list still shows.
				DataItem<ITradingClient> item_ = CreateItem(value, Config.User.AccountDisplayMode);
				Items.Add(item_);
				SelectedItem = item_;
			}
		}

        /// <summary>
        /// Unlike SelectedClient, the text is not split at '/': the whole text becomes the name and
        /// account. For example, "123" with only BMF enabled gives ("123", null, "123"), and with
        /// both or neither enabled it gives "123" on both accounts.
        /// </summary>
        public ITradingClient SelectedOrTyped
        {
            get
            {
                var s = this.Selected;
                if( s != null )
                {
                    return s;
                }

                var txt = Text;
                if (StringUtils.IsNullOrWhiteSpace(txt))
                {
                    return null;
                }

                if (HasBvsp && !HasBmf)
                {
                    return new TradingClient(txt, txt, null);
                }
                else if (HasBmf && !HasBvsp)
                {
                    return new TradingClient(txt, null, txt);
                }

                return new TradingClient(txt, txt, txt);
            }
        }

		public bool SelectedIsGroup
		{
			get
			{
				return this.Selected is TradingGroup;
			}
		}

		/// <summary>
		/// Hides the base property: reading always returns true and setting throws.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Sorted
		{
			get { return true; }
			set { throw new InvalidOperationException("It is invalid to set CmbClientAccount.Sorted property. It is always true by default."); }
		}

		public bool ShowBlankClient
		{
			get { return _showBlankClient; }
			set { _showBlankClient = value; }
		}

		public new void cmbClient_TextChanged(object sender, EventArgs e)
		{
			ComboBox c = (ComboBox) sender;

			Log.Trace("Accounts - {0}_TextChanged() - Text='{1}'", c.Name, c.Text);

			_utils.CheckUpdateIssuerList(c);
		}

		/// <summary>
		/// With no client item selected, only text that parses as an int passes: "12345" passes,
		/// while "12/34" and "" fail. With an item selected, each enabled exchange needs a
		/// non-empty account on that client. On success the error is cleared with "".
		/// </summary>
		internal bool Validate(ErrorProvider errorProvider)
		{
			var a = this.SelectedItem as DataItem<ITradingClient>;
			if(a == null)
            {
                //Allow typed account
                int n;
                if (int.TryParse(this.Text, out n))
                {
                    errorProvider.SetError(this, "");
				    return true;
                }
                else
                {
				    errorProvider.SetError(this, LorraLin.Interface.Core.Properties.Resources.AccountMustBeAnIntegerNumber);
                    return false;
                }
			}
            else
            {
                if (this.HasBvsp && string.IsNullOrEmpty(a.Value.BvspAccount))
                {
                    errorProvider.SetError(this, string.Format(LorraLin.Interface.Core.Properties.Resources.AccountNotFilledForExchangeX, LorraLin.Interface.Core.Properties.Resources.BovespaExchangeAbrev4));
                    return false;
                }
                if (this.HasBmf && string.IsNullOrEmpty(a.Value.BmfAccount))
                {
                    errorProvider.SetError(this, string.Format(LorraLin.Interface.Core.Properties.Resources.AccountNotFilledForExchangeX, LorraLin.Interface.Core.Properties.Resources.BmfExchangeAbrev4));
                    return false;
                }

                errorProvider.SetError(this, "");
				return true;
            }

		}

		internal void SetClient(string bvspAccount, string bmfAccount, string settedBy)
		{
			CheckUpdateList();

			// When both accounts are empty, the text is cleared and the list is not searched.
			if (string.IsNullOrEmpty(bvspAccount) && string.IsNullOrEmpty(bmfAccount))
			{
				this.Text = "";
				return;
			}

			// An exchange is ignored when it is disabled or when its requested account is empty,
			// and the first item that satisfies both exchanges wins. For example, with BMF
			// disabled, ("123", "999") matches the first item whose BVSP account is "123".
			for (int i = 0; i < Items.Count; i++)
			{
				DataItem<ITradingClient> di = this.Items[i] as DataItem<ITradingClient>;
				if (di == null)
					continue;
				ITradingClient c = di.Value;
				if (!this.HasBvsp || c.BvspAccount == bvspAccount || String.IsNullOrEmpty(bvspAccount))
				{
					if (!this.HasBmf || c.BmfAccount == bmfAccount || String.IsNullOrEmpty(bmfAccount))
					{
						this.SelectedIndex = i;
						Log.Trace("Accounts - CmbClientAccount.SetClient - Account find - Client setted by '{0}'", settedBy);
						return;
					}
				}
			}

			// With no match, the text is built from the enabled exchanges: both enabled with
			// ("123", "456") gives "123 / 456", and BVSP only gives "123".
			string desc = "";

			if (this.HasBvsp && !this.HasBmf)
				desc = bvspAccount;
			else if (this.HasBmf && !this.HasBvsp)
				desc = bmfAccount;
			else if (!string.IsNullOrEmpty(bvspAccount) && !string.IsNullOrEmpty(bmfAccount))
				desc = bvspAccount + " / " + bmfAccount;
			else if (!string.IsNullOrEmpty(bvspAccount))
				desc = bvspAccount;
			else if (!string.IsNullOrEmpty(bmfAccount))
				desc = bmfAccount;

			// A DropDownList cannot show free text, so a new client item is added and selected;
			// other styles just take the text.
			if (this.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				DataItem<ITradingClient> item = new DataItem<ITradingClient>(new TradingClient(desc, bvspAccount, bmfAccount), desc);
				this.Items.Add(item);
				this.SelectedItem = item;
			}
			else
			{
				this.Text = desc;
			}

			Log.Trace("Accounts - CmbClientAccount.SetClient - Client setted by '{0}'", settedBy);
		}

		internal void Load(System.Xml.XmlElement elem)
		{
			Log.Trace("Accounts -  CmbClientAccount.Load CmbClient.Enabled = '{0}', Default client registered = '{1}'", this.Enabled, Config.User.DefaultClient);

			// With no element, AllClients is selected. If the element has no Accounts child, the
			// control is left unchanged.
			if( elem == null )
			{
				Selected = TradingClient.AllClients;
				return;
			}

			string bvspAccount = null;
			string bmfAccount = null;

			var accounts = LorraLin.Common.Utils.Xml.GetElement(elem, "Accounts");
			if (accounts == null)
				return;

			var xbsp = LorraLin.Common.Utils.Xml.GetElement(accounts, "XBSP");
			if (xbsp != null)
			{
				bvspAccount = xbsp.InnerText;
			}

			var xbmf = LorraLin.Common.Utils.Xml.GetElement(accounts, "XBMF");
			if (xbmf != null)
			{
				bmfAccount = xbmf.InnerText;
			}

			// When there are no items yet, UpdateList runs at once under _selfUpdate's lock, so
			// the search below has items to look through.
			if (this.Items.Count == 0)
			{
				using (_selfUpdate.CreateLock())
					UpdateList();
			}

			// An item whose BVSP and BMF accounts both equal the loaded pair is selected at once.
			// Otherwise the first item matching the one account given, when the other is absent
			// from the XML, is kept as a fallback. For example, XBSP "123" alone picks the first
			// item with BVSP "123", whatever its BMF account.
			int firstFoundIndex = -1;

			for (int i = 0; i < this.Items.Count; i++)
			{
				var item = this.Items[i] as DataItem<ITradingClient>;
				if (item != null)
				{
					var client = item.Value;

					if (client.BvspAccount == bvspAccount && client.BmfAccount == bmfAccount)
					{
						this.SelectedIndex = i;
						return;
					}
					else if (firstFoundIndex == -1)
					{
						if ((client.BvspAccount == bvspAccount && bmfAccount == null) ||
							(client.BmfAccount == bmfAccount && bvspAccount == null))
						{
							firstFoundIndex = i;
						}
					}

				}
			}

			// Without any match, the text is set in the same "bvsp / bmf" form, or to the single
			// account present.
			if (firstFoundIndex != -1)
			{
				this.SelectedIndex = firstFoundIndex;
				return;
			}
			else if (bvspAccount != null && bmfAccount != null)
			{
				this.Text = bvspAccount + " / " + bmfAccount;
				return;
			}
			else if (bvspAccount != null)
			{
				this.Text = bvspAccount;
				return;
			}
			else if (bmfAccount != null)
			{
				this.Text = bmfAccount;
				return;
			}
			else
				this.Text = "";
		}

		protected override void OnTextUpdate(EventArgs e)
		{
			base.OnTextUpdate(e);
			// Typing while the list is open closes it and clears the text.
			if (this.DroppedDown)
			{
				this.DroppedDown = false;
				this.Text = "";
			}
		}


		protected override void RegisterUpdateEvent()
		{
			// In the designer no handler is attached to Core.DataManager.Clients; the same check
			// guards removal.
			if (this.DesignMode)
				return;
			Core.DataManager.Clients.ListChanged += OnItemsUpdated;
		}

		protected override void UnregisterUpdateEvent()
		{
			if (this.DesignMode)
				return;

			Core.DataManager.Clients.ListChanged -= OnItemsUpdated;

		}

		/// <summary>
		/// Any change to the client list schedules a rebuild instead of running one at once.
		/// </summary>
		private void OnItemsUpdated(Object sender, ListChangedEventArgs e)
		{
			ScheduleListRefresh();
		}


		protected override void UpdateList()
		{
			if (this.DesignMode)
				return;

			// The selection and, when no client is selected, the text are captured before
			// Items.Clear so they can be restored afterwards.
			object oldSelected = base.SelectedItem;
			ITradingClient oldSelectedClient = this.Selected;
			string oldText = null;

			if (oldSelectedClient == null && this.Text != null)
			{
				oldText = this.Text;
			}


			Items.Clear();

			// In demo mode the list holds at most the AllClients entry.
			if (Config.Application.DemoMode)
			{
				if (this._firstItemIsAllItems)
				{
					Items.Add(new DataItem<ITradingClient>(TradingClient.AllClients, TradingClient.AllClients.Name));
				}

				return; //Do not update account list in demo mode
			}



			var lst = new BindingList<DataItem<ITradingClient>>();

			UserConfigSet.AccountDisplayModes displayMode = Config.User.AccountDisplayMode;

			// In NoListing mode the items are cleared and nothing is added back, not even
			// AllClients.
			if (displayMode != UserConfigSet.AccountDisplayModes.NoListing)
			{
				using (Safe.Lock(Core.DataManager.Clients))
				{
					foreach (TradingClient tc in Core.DataManager.Clients)
					{
						// A client is listed if it has an account on an enabled exchange, or
						// whatever its accounts when both flags are off. Its item is built before
						// the Visible check, and invisible clients are then left out.
						if ((!String.IsNullOrEmpty(tc.BvspAccount) && HasBvsp) ||
							(!String.IsNullOrEmpty(tc.BmfAccount) && HasBmf) || (!HasBvsp && !HasBmf))
						{
							DataItem<ITradingClient> item = CreateItem(tc, displayMode);
							if (tc.Visible)
								lst.Add(item);
						}
					}
				}

				// Groups are added without any exchange filtering.
				if (_listGroups)
				{
					lock (Core.DataManager.TradingGroups)
					{
						foreach (TradingGroup tc in Core.DataManager.TradingGroups)
						{
							DataItem<ITradingClient> item = CreateItem(tc);
							lst.Add(item);
						}
					}
				}


				this.SuspendLayout();
				// AllClients and then the blank client go in before the clients and groups, so
				// AllClients stays at index 0. The blank client also needs the
				// "Interface.Accounts.AllowEmpty" permission.
				if (this._firstItemIsAllItems)
				{
					Items.Add(new DataItem<ITradingClient>(TradingClient.AllClients, TradingClient.AllClients.Name));
				}

				if (this._showBlankClient)
				{
					if (EnabledStrategies.PermissionSet != null &&
						EnabledStrategies.PermissionSet.Has("Interface.Accounts.AllowEmpty"))
					{
						Items.Add(new DataItem<ITradingClient>(TradingClient.BlankClient, TradingClient.BlankClient.Name));
					}

				}

				this.ResumeLayout();

				var ar = lst.ToArray();
				this.Items.AddRange(ar);

				// Past 500 items the style switches to DropDown, so the box then accepts typed
				// text.
				if (Items.Count > 500 )
				{
					DropDownStyle = ComboBoxStyle.DropDown;
				}

				// The Selected setter finds an equal client or appends one. The result is then
				// compared by reference, so if a different instance ends up selected, the old item
				// object itself is re-added and selected.
				if (oldSelectedClient != null)
				{
					this.Selected = oldSelectedClient;
					if(this.Selected != oldSelectedClient)
					{
						Items.Add(oldSelected);
						this.SelectedItem = oldSelected;
					}
				}
				else if (oldText != null)
				{
					this.Text = oldText;
					if (this.Text != oldText)
					{
						Items.Add(this.Text);
						this.SelectedItem = this.Text;
					}
				}

				// In a DropDownList with AllClients first, an empty selection falls back to index
				// 0, which is AllClients.
				if (_firstItemIsAllItems && DropDownStyle == ComboBoxStyle.DropDownList)
				{
					if (SelectedIndex == -1)
					{
						SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Dispatches on the runtime type; an ITradingClient that is neither a TradingClient nor a
		/// TradingGroup gives null.
		/// </summary>
		private DataItem<ITradingClient> CreateItem(ITradingClient c, UserConfigSet.AccountDisplayModes mode)
		{
			TradingClient tc = c as TradingClient;
			if (tc != null)
			{
				return CreateItem(tc, mode);

			}

			TradingGroup tg = c as TradingGroup;
			if (tg != null)
			{
				return CreateItem(tg);
			}

			return null;
		}

		/// <summary>
		/// The account part follows the flags: both on or both off give "bvsp / bmf", e.g. "123 /
		/// 456", and a single flag gives that exchange's account. FormatAccountDesc then combines
		/// this with the client name according to the display mode.
		/// </summary>
		private DataItem<ITradingClient> CreateItem(TradingClient c, UserConfigSet.AccountDisplayModes mode)
		{
			string s;
			if(this._hasBvsp && this._hasBmf)
				s = c.BvspAccount + " / " + c.BmfAccount;
			else if(this._hasBvsp)
				s = c.BvspAccount;
			else if(this._hasBmf)
				s = c.BmfAccount;
			else
				s = c.BvspAccount + " / " + c.BmfAccount;

			DataItem<ITradingClient> item = new DataItem<ITradingClient>(c, OrderFormUtils.FormatAccountDesc(mode, c.Name, s));

			return item;
		}

		private DataItem<ITradingClient> CreateItem(TradingGroup g)
		{
			DataItem<ITradingClient> item = new DataItem<ITradingClient>(g, g.Name);
			return item;
		}
	}
}
