/*
 * Holds the quick-order part of the per-user settings: typed properties that read and write XPath
 * keys in the XML-backed _config, a builder for the factory quick-order templates, load and save
 * of the user's quick-order tree and its shortcuts, and sound and event settings with built-in
 * defaults. Some properties keep a field that their getter returns and write the config only on
 * set, while others read the config on every get with an inline default. LoadQuickOrderPrefs
 * deserializes the saved tree, merges it with a freshly built factory tree, assigns missing ids
 * and stores the result in _quickOrderPrefs, which SaveQuickOrderPrefs serializes back. Sound
 * settings are cached per tag after their first lookup.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Xml;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Config;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Telerik.WinControls.UI;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Represents the configuration per user settings.
	/// </summary>
	/// <seealso cref="Config">Config Static Class</seealso>
    public partial class UserConfigSet : IConfigSet
	{
        /// <summary>
        /// The getter returns the field rather than reading the config; the setter writes both the
        /// field and the config key.
        /// </summary>
        public TimeSpan DtgCellFormattingWarningTime
        {
            get { return _dtgCellFormattingWarningTime; }
            set
            {
                _dtgCellFormattingWarningTime = value;
                _config.SetTime("//Configuration/TicketList/DtgCellFormattingWarningTime", value);
            }
        }

		/// <remarks>
		/// Default: false
		/// </remarks>
        internal bool SelectRobotOrderAfterCreate
        {
            // Read from the config on every get, so a value just written by the setter is seen at
            // once; false when the key is absent.
            get { return _config.GetBool("//Configuration/Orders/SelectRobotOrderAfterCreate", false); }
            set { _config.SetBool("//Configuration/Orders/SelectRobotOrderAfterCreate", value); }
        }

		/// <remarks>
		/// Default: false
		/// </remarks>
        internal bool SelectRobotOrderAfterModify
        {
            get { return _config.GetBool("//Configuration/Orders/SelectRobotOrderAfterModify", false); }
            set { _config.SetBool("//Configuration/Orders/SelectRobotOrderAfterModify", value); }
        }

        /// <summary>
        /// Same field-plus-write pattern as DtgCellFormattingWarningTime: reads come from the
        /// field, writes go to both.
        /// </summary>
        internal bool PreventRealOrderManualChangeToFalse
        {
            get { return _preventRealOrderManualChangeToFalse; }
            set { _preventRealOrderManualChangeToFalse = value;
            _config.SetBool("//Configuration/Orders/PreventRealOrderManualChangeToFalse", value); }
        }

        /// <summary>
        /// Every factory template builder below uses this value for its leg symbol types, so a
        /// change affects templates built afterwards, for example on the next LoadQuickOrderPrefs
        /// or FindFactoryQuickOrder call.
        /// </summary>
        internal SymbolType DefaultSymbolType
        {
            get { return _defaultSymbolType; }
            set { _defaultSymbolType = value;
            _config.SetEnum<SymbolType>("//Configuration/Orders/RobotOrders/DefaultSymbolType", value);
            }
        }

		/// <remarks>
		/// Default: true
		/// </remarks>
        internal bool AllowOnlyOrderIdsFromKnownValues
        {
            get { return _config.GetBool("//Configuration/Import/AllowOnlyOrderIdsFromKnownValues", true); }
            set { _config.SetBool("//Configuration/Import/AllowOnlyOrderIdsFromKnownValues", value); }
        }

		/// <remarks>
		/// Default: true
		/// </remarks>
        internal bool AllowOnlyNumericOrderIds
        {
            get { return _config.GetBool("//Configuration/Import/AllowOnlyNumericOrderIds", true); }
            set { _config.SetBool("//Configuration/Import/AllowOnlyNumericOrderIds", value); }
        }

		/// <summary>
		/// True to allow order Ids from the RDP to be different from the server.
		/// </summary>
		/// <remarks>
		/// Default: false
		/// </remarks>
        internal bool AllowInvalidOderIDSend
        {
            get { return _config.GetBool("//Configuration/Import/AllowInvalidOderIDSend", false); }
            set { _config.SetBool("//Configuration/Import/AllowInvalidOderIDSend", value); }
        }

        internal bool IncludeRobotId
        {
            get { return _config.GetBool("//Configuration/RobotId/IncludeRobotId", true); }
            set { _config.SetBool("//Configuration/RobotId/IncludeRobotId", value); }
        }

        internal bool ShowBiPopUp
        {
            // When the key is absent the getter falls back to _biPopUp, which the setter also
            // updates, so the last value set is returned even before the config holds the key.
            get { return _config.GetBool("//Configuration/Bi/ShowBIPopUp", _biPopUp); }
            set
            {
                _biPopUp = value;
                _config.SetBool("//Configuration/Bi/ShowBIPopUp", value);
            }
        }

        /// <summary>
        /// True to have the copy paste always append spaces, false to only append when the padding of 
        ///  next column causes the white space to confuse the data.
        /// </summary>
        /// <remarks>
		/// Default: false
		/// </remarks>
        internal bool AppendSpacesWhenCopyingGrid
        {
            get { return _config.GetBool("//Configuration/CopyPaste/AppendSpacesWhenCopyingGrid", false); }
            set { _config.SetBool("//Configuration/CopyPaste/AppendSpacesWhenCopyingGrid", value); }
        }

        /// <remarks>
        /// Default: true
        /// </remarks>
        internal bool ShowOnlyLegsAssignedToSelectedParent
        {
            get { return _config.GetBool("//Configuration/Orders/ShowOnlyLegsAssignedToSelectedParent", true); }
            set { _config.SetBool("//Configuration/Orders/ShowOnlyLegsAssignedToSelectedParent", value); }
        }



        /// <summary>
        /// When enabled, all commodities selected will create 'Long-Short' symbols instead of just FRCs.
        /// </summary>
        internal bool MakeCommoditiesLongMinusShortEnabled
        {
            get { return _config.GetBool("//Configuration/Ticket/LongMinusShortFormula/MakeCommodities/Enabled", true); }
            set { _config.SetBool("//Configuration/Ticket/LongMinusShortFormula/MakeCommodities/Enabled", value); }
        }

        /// <summary>
        /// The semicolon seperated commodity names to apply the 'Long-Short' logic to.
        /// </summary>
        internal string MakeCommoditiesLongMinusShortNames
        {
            get { return _config.GetString("//Configuration/Ticket/LongMinusShortFormula/MakeCommodities/Names", "FRC; DI1; OC1; DOL"); }
            set
            {
                _config.SetString("//Configuration/Ticket/LongMinusShortFormula/MakeCommodities/Names", value);
                // DataManager's long-minus-short commodity state is reset after the new names are
                // stored, so it isn't left built from the old list.
                DataManager.ResetLongMinusShortCommodities();
            }
        }

        internal bool MakeAllBmfLongMinusShortEnabled
        {
            get { return _config.GetBool("//Configuration/Ticket/LongMinusShortFormula/MakeBmf", false); }
            set { _config.SetBool("//Configuration/Ticket/LongMinusShortFormula/MakeBmf", value); }
        }

        internal bool BlockNewOrderIfAnySymbolIsUnknown
        {
            // The fallback comes from a static property, so changing
            // BlockNewOrderIfAnySymbolIsUnknownFactoryDefault changes the default for every
            // instance, but only while the user key is absent.
            get { return _config.GetBool("//Configuration/Ticket/BlockNewOrderIfAnySymbolIsUnknown", BlockNewOrderIfAnySymbolIsUnknownFactoryDefault); }
            set
            {
                _config.SetBool("//Configuration/Ticket/BlockNewOrderIfAnySymbolIsUnknown", value);
            }
        }
        public static bool BlockNewOrderIfAnySymbolIsUnknownFactoryDefault
        {
            get { return s_blockNewOrderIfAnySymbolIsUnknownFactoryDefault; }
            set { s_blockNewOrderIfAnySymbolIsUnknownFactoryDefault = value; }
        }

        internal int SkipFrcMonthNumDays
        {
            // Defaults to 2 when the key is absent; the days are counted as SkipFrcMonthDaysType
            // says, WorkDays by default.
            get { return _config.GetInt("//Configuration/Ticket/SkipFrcMonthNumDays", 2); }
            set { _config.SetInt("//Configuration/Ticket/SkipFrcMonthNumDays", value); }
        }

        internal DaysType SkipFrcMonthDaysType
        {
            get { return _config.GetEnum("//Configuration/Ticket/SkipFrcMonthDaysType", DaysType.WorkDays); }
            set { _config.SetEnum("//Configuration/Ticket/SkipFrcMonthDaysType", value); }
        }

        internal string GetIndexCompUpdateUrl(string indexCode)
        {
            // The index code is upper-cased before forming the key, so lookups, removals and
            // writes ignore case: 'ibxl' and 'IBXL' map to one entry.
            var url = _config.GetString("//Configuration/Ticked/CashCarry/BmfBovespaIndexSite/" + indexCode.ToUpper(), null);
            // With no stored value, only the code IBXL gets a built-in address; any other unknown
            // code returns null.
            if (url == null)
            {
                var code = indexCode.ToUpper();
                //Temporary fix to solve changes in BovesapFIX URLs
                if (code == "IBXL")
                {
                    url = @"http://bvmf.bmfbovespa.com.br/indices/ResumoCarteiraTeorica.aspx?Indice=IBrX50";
                    return url;
                }
            }
            return url;
        }

        internal void RemoveIndexCompUpdateUrl(string indexCode)
        {
            _config.RemoveKey("//Configuration/Ticked/CashCarry/BmfBovespaIndexSite/" + indexCode.ToUpper());
        }

        internal void SetIndexCompUpdateUrl(string indexCode, string url)
        {
            _config.SetString("//Configuration/Ticked/CashCarry/BmfBovespaIndexSite/" + indexCode.ToUpper(), url);
        }

        internal IxnoZa.Structures.Commodity RateCurveCommodity
        {
            get { return _config.GetEnum("//Configuration/Ticket/RateCurveCommodity", IxnoZa.Structures.Commodity.Ibr); }
            set { _config.SetEnum("//Configuration/Ticket/RateCurveCommodity", value); }
        }

        internal double MaxShowMinMultiplier
        {
            // Falls back to MaxShowBvspMinMultiplierDefault, an instance property, when the key is
            // absent.
            get { return _config.GetDouble("//Configuration/Ticket/MaxShowMinMultiplier", MaxShowBvspMinMultiplierDefault); }
            set { _config.SetDouble("//Configuration/Ticket/MaxShowMinMultiplier", value); }
        }

        public double MaxShowBvspMinMultiplierDefault
        { get { return _maxShowBvspMinMultiplierDefault; } set { _maxShowBvspMinMultiplierDefault = value; } }

        public bool AssignNumberToLogItems
        {
            get { return _assignNumberToLogItems; }
            set
            {
                _assignNumberToLogItems = value;
                // Pushed straight to the main form's log list view and not written to the config
                // here; FrmMain.Instance must exist when this setter runs.
                FrmMain.Instance.LogListView.NumberLogItems = value;
            }
        }

        /// <summary>
        /// Enable / disable the use of LocalExecCoef to calculate RO (like 'dolar-like' commodities)
        /// </summary>
        public bool UseLocalExecCoef
        {
            get { return _useLocalExecCoef; }
            set
            {
                _useLocalExecCoef = value;
                _config.SetBool("//Configuration/Orders/UseLocalExecCoef", value);

                // Both order collections' sync roots are taken together so neither changes while
                // every base virtual order resets its RO calculations; Update then runs under the
                // same lock.
                using (Safe.LockMulti(new object[] { DataManager.VirtualOrders.SyncRoot, DataManager.BaseVirtualOrders.SyncRoot }))
                {
                    foreach (VirtualOrderItem item in DataManager.BaseVirtualOrders.Data)
                    {
                        item.ResetRoCalculations();
                    }
                    DataManager.BaseVirtualOrders.Update();
                }
            }
        }

		public int LogItemsMaxColumns
        {
            get { return _logItemsMaxColumns; }
            set
            {
                _logItemsMaxColumns = value;
                // Like AssignNumberToLogItems, applied to the main form's log list view and not
                // written to the config here.
                FrmMain.Instance.LogListView.LogItemsMaxColumns = value;
            }
        }

        public int MaxPastStatusCount
        {
            get { return _maxPastStatusCount; }
            set
            {
                _maxPastStatusCount = value;
                _config.SetInt("//Configuration/TicketList/MaxPastStatusCount", value);
            }
        }

        /// <summary>
        /// true to save MdLog in disk.
        /// </summary>
        public bool SaveMdLog
        {
            get { return _saveMdLog; }
            set
            {
                _saveMdLog = value;
                _config.SetBool("//Configuration/MarketData/Log/Save/", value);
            }
        }

        public bool KeepHistoryBook
        {
            get { return _config.GetBool("//Configuration/MarketData/HistoryBook/Keep", false); }
            set { _config.SetBool("//Configuration/MarketData/HistoryBook/Keep", value); }
        }

        public ICollection<SymbolType> HideSecurityTypes
        {
            // Exposes the keys of the backing set; the setter replaces the whole set and writes
            // the list under the HideSecurityTypes key with SecurityType as the item name.
            get { return _hideSecurityTypes.Keys; }
            set
            {
                _hideSecurityTypes = new DictionarySet<SymbolType>(value);
                _config.SetEnumList("//Configuration/Ticket/HideSecurityTypes", "SecurityType", value);
            }
        }
        /// <summary>
        /// Returns the same set instance the collection getter reads its keys from, for membership
        /// checks.
        /// </summary>
        public LorraLin.Common.Containers.ISet<SymbolType> HideSecurityTypesSet { get { return _hideSecurityTypes; } }

        /// <summary>
        /// Null when no manual sort has been saved; this class only reads the key.
        /// </summary>
        public string ManuallySortedVoIds { get { return _config.GetString("//Configuration/Orders/RobotOrders/ManualSort", null); } }

        /// <summary>
        /// Builds the quick-order tree the user sees: the saved tree, if any, merged with the
        /// factory templates, then id repair; the result is stored in _quickOrderPrefs and
        /// returned.
        /// </summary>
        private VoQuickOrderNode LoadQuickOrderPrefs()
        {
            VoQuickOrderNode savedSettings = null;
            try
            {
                // The cast requires _config to be an XmlConfig; any other type throws here and
                // lands in the catch below with savedSettings still null, giving the error node.
                var xmlConfig = (XmlConfig) _config;
                var savedSettingsRoot = xmlConfig.GetXmlElement("//Configuration/QuickVirtualOrders", true);
                // Only the first child of QuickVirtualOrders is read, matching
                // SaveQuickOrderPrefs, which clears the element and appends a single serialized
                // root. With no children an empty node stands in for the saved tree.
                if (savedSettingsRoot != null && savedSettingsRoot.ChildNodes.Count >= 1)
                {
                    var ser = new QuickOrderNodeSerialization(xmlConfig.XmlDocument);
                    savedSettings = ser.Deserialize(savedSettingsRoot.ChildNodes[0]);
                }
                else
                    savedSettings = new VoQuickOrderNode();

                // Every saved node at any depth that uses SpreadDebitCredit is switched to
                // SpreadDifference before merging with the factory tree.
                if (savedSettings != null)
                foreach(var s in savedSettings.ChildrenRecursive)
                {
                    var st = s.UiStrategy;
                    if (st == UiStrategy.SpreadDebitCredit)
                        s.UiStrategy = UiStrategy.SpreadDifference;
                }
                    

                // A fresh factory tree is built on each load, so its template settings reflect the
                // current defaults such as DefaultSymbolType and JumpQtyDefault.
                var factoryOrder = BuildFactoryQuickOrderPrefs();


                // If Deserialize gave null, the factory tree is used as is; otherwise Merge
                // combines the two with an empty deletion set.
                if (savedSettings != null)
                {
                    var delSet = new DictionarySet<int>();
                    savedSettings = Merge(savedSettings, factoryOrder, delSet);
                }
                else
                {
                    savedSettings = factoryOrder;
                }

                // Non-factory nodes carry negative ids. _lastQuickOrderId is lowered to the
                // smallest of them; int.MinValue is skipped because it marks a node with no id
                // yet. Example: ids -3, -7 and 112 with _lastQuickOrderId at -1 leave it at -7.
                foreach (var child in savedSettings.ChildrenRecursive)
                {
                    if (child.Id != int.MinValue && child.Id < 0)
                    {
                        if (child.Id < _lastQuickOrderId)
                            _lastQuickOrderId = child.Id;
                    }
                }

                // This pass runs after the scan above, so every node still at int.MinValue gets an
                // id from GenerateQuickOrderId once the counter has seen all saved ids.
                foreach (var child in savedSettings.ChildrenRecursive)
                {
                    if (child.Id == int.MinValue)
                    {
                        child.Id = GenerateQuickOrderId();
                    }
                }
            }
            catch (Exception exc)
            {
                // If loading failed before any tree existed, a single node whose name carries the
                // exception message is used instead; if a tree was already read, that partial
                // result is kept. Either way the outcome is stored in _quickOrderPrefs.
                if(savedSettings == null)
                    savedSettings = new VoQuickOrderNode("<Load error> - " + exc.Message, new VirtualOrder(), UiStrategy.None);
                Log.Exception("Error loading QuickOrders", exc);
            }

            _quickOrderPrefs = savedSettings;
            return savedSettings;
        }

        public void SaveQuickOrdersShortCuts()
        {
            // Rewrites the shortcut list from scratch: the old ShortCuts element is removed, then
            // each _shortCut entry (quick order id to name) writes a ShortCut with a name
            // attribute and a QuickOrder child holding the id, the shape GetQuickOrdersShortCuts
            // reads back.
            _config.RemoveKey("//Configuration/QuickVirtualOrders/ShortCuts");

            foreach (var order in _shortCut)
            {
                var shortCutRoot = _config.BuildConfigForKey("//Configuration/QuickVirtualOrders/ShortCuts/ShortCut", true, true, false);
                shortCutRoot.SetString(null, "name", order.Value);
                shortCutRoot.SetInt("QuickOrder", order.Key);
            }
        }

        public void GetQuickOrdersShortCuts()
        {
            // Rebuilds _shortCut from the config into a new map; a missing ShortCuts element
            // returns at once and leaves _shortCut unchanged.
            var shortCut = new Dictionary<int, string>();

            var shortCutName = string.Empty;
            var xmlConfig = (XmlConfig)_config;
            var savedSettingsRoot = xmlConfig.GetXmlElement("//Configuration/QuickVirtualOrders/ShortCuts", true);
            if (savedSettingsRoot == null) return;
            for (var i = 0; i < savedSettingsRoot.ChildNodes.Count; i++)
            {
                var shortCutNode = savedSettingsRoot.ChildNodes[i];
                // A null child, or a ShortCut lacking its name attribute or QuickOrder element,
                // ends the whole read; entries gathered before it remain in _shortCut because the
                // map is assigned on each pass. Nodes with other names are just skipped.
                if(shortCutNode == null) return;
                if(shortCutNode.Name != "ShortCut") continue;
                var quickOrderElem = Xml.GetElement(shortCutNode, "QuickOrder");
                shortCutName = Xml.GetAttributeText(shortCutNode, "name");
                if(shortCutName == null || quickOrderElem == null) return;
                int val;
                // Non-numeric ids are ignored. A repeated id makes Dictionary.Add throw
                // ArgumentException, which this method doesn't catch.
                if(int.TryParse(quickOrderElem.InnerText, out val))
                    shortCut.Add(val, shortCutName);
                _shortCut = shortCut;
            }
        }

        public VoQuickOrderNode FindFactoryQuickOrder(int id)
        {
            // Negative ids are logged as an error but the search still runs, over a newly built
            // factory tree; the node returned is a fresh instance, not one from QuickOrderPrefs,
            // so edits to it are not kept.
            if (id < 0)
                Log.Error("UserConfigSet.FindFactoryQuickOrder) can't search for non factory QuickOrders: {0}", id);

            return FindQuickOrder(BuildFactoryQuickOrderPrefs(), id);
        }

        public VoQuickOrderNode FindQuickOrder(int id)
        {
            return FindQuickOrder(QuickOrderPrefs, id);
        }
        public IQuickOrderNode FindQuickOrder(string name, bool ignoreCase)
        {
            return FindQuickOrder((IQuickOrderNode)QuickOrderPrefs, name, ignoreCase);
        }

        private VoQuickOrderNode FindQuickOrder(VoQuickOrderNode node, int id)
        {
            // Checks the node itself, then its whole subtree via ChildrenRecursive, keeping only
            // VoQuickOrderNode instances; the first match wins and null means no match.
            if (node.Id == id) return node;
            foreach (IQuickOrderNode child in node.ChildrenRecursive)
            {
                if (child is VoQuickOrderNode && child.Id == id)
                    return (VoQuickOrderNode)child;
            }
            return null;
        }

        private IQuickOrderNode FindQuickOrder(IQuickOrderNode node, string name, bool ignoreCase)
        {
            // Depth-first, pre-order search on Name: a parent is matched before its children and
            // earlier children before later ones. With ignoreCase true, string.Compare treats
            // 'Twap' and 'TWAP' as equal.
            if (string.Compare(node.Name, name, ignoreCase) == 0) return node;
            foreach (var child in node.Children)
            {
                var found = FindQuickOrder(child, name, ignoreCase);
                if (found != null)
                    return found;
            }
            return null;
        }

        private VoQuickOrderNode BuildCashAndCarryQuickOrder(int id)
        {
            // Starts from the generic template and overrides cash-and-carry settings: the first
            // leg becomes BmfIndexFut, book depth 4, partial quantity 100, jump and left
            // percentages zero, and the jump quantities added by BuildQuickOrder are cleared.
            var result = BuildQuickOrder(id, UiStrategy.CashCarryIndex);
            result.SymbolTypes[0] = SymbolType.BmfIndexFut;
            var vo = result.VirtualOrder;
            vo.BookDepth1 = 4;
            vo.PartialQty = 100;
            vo.MaxLostPoints = 10f;
            vo.MaxJumpPercent = 0;
            vo.MaxJumpPercent2 = 0;
            vo.MaxLeftPercent = 0;
            vo.LastPricePercentLimit = 2f;
            vo.JumpQtys.Clear();
            return result;
        }

        private void SetArray(List<int> array, params int[] values)
        {
            // Overwrites existing positions and appends the rest. Example: [1, 2] with values 5,
            // 6, 7 becomes [5, 6, 7]; [1, 2, 3, 4] with value 9 becomes [9, 2, 3, 4], the tail
            // kept.
            for (int i = 0; i < values.Length; ++i)
            {
                if (array.Count > i)
                    array[i] = values[i];
                else
                    array.Add(values[i]);
            }
        }

        private void SetArray(List<double> array, params double[] values)
        {
            // Same rule as the int overload, for double lists.
            for (int i = 0; i < values.Length; ++i)
            {
                if (array.Count > i)
                    array[i] = values[i];
                else
                    array.Add(values[i]);
            }
        }

        private VoQuickOrderNode BuildSpreadQuickOrder(
            int id, UiStrategy strategy)
        {
            var result = BuildQuickOrder(id, strategy);
            var vo = result.VirtualOrder;
            // BuildQuickOrder gave two legs for spread strategies; here two book depths of zero
            // are appended, one per leg.
            vo.BookDepths.Add(0);
            vo.BookDepths.Add(0);
            vo.BookDepth1 = 0;
            vo.BookDepth2 = 0;
            vo.ChangeInterval = 0;
            vo.ForceCompletion = false;
            vo.LastPriceMaxPercentVar = 60;
            vo.MinQty = 0;
            // Retail installations hide a fixed set of ticket controls, given as space-separated
            // names.
            if (Config.Application.IsRetail == true)
                vo.InterfaceInvisibleControls = "FinancialLimit MaxReplacement ShortLegTol MaxVolumeParticipation FirstTradeAsLimPrice PriceLimit PxAdder PxUnderlyingAdder RespectBookDepth Proclaim OnlyTopOffer ProclaimExtraOrder KeepExtraOrder NotCancelProclaimOffer SpreadTwapEfafectHc MaintainPrice SuspendTime PriceLimitInv";

            // BuildQuickOrder already added DefaultSymbolType per leg; these calls set positions 0
            // and 1 again through ArrayUtils.SetElem.
            ArrayUtils.SetElem(result.SymbolTypes, 0, DefaultSymbolType, DefaultSymbolType);
            ArrayUtils.SetElem(result.SymbolTypes, 1, DefaultSymbolType, DefaultSymbolType);
            
            return result;
        }

        private VoQuickOrderNode BuildSpreadMultilegQuickOrder(int id, UiStrategy strategy)
        {
            var result = BuildSpreadQuickOrder(id, strategy);
            var vo = result.VirtualOrder;
            // Extends the two-leg spread to three legs: if at most two book depths exist the last
            // is repeated, so [0, 0] from BuildSpreadQuickOrder becomes [0, 0, 0].
            if (vo.BookDepths.Count <= 2)
                vo.BookDepths.Add(vo.BookDepths[vo.BookDepths.Count - 1]);
            // Jump quantities are cleared and, when JumpQtyDefault is not -1, refilled with three
            // copies of it, one per leg.
            vo.JumpQtys.Clear();

            if (JumpQtyDefault != -1)
                ArrayUtils.SetElems(vo.JumpQtys, JumpQtyDefault, JumpQtyDefault, JumpQtyDefault);

            ArrayUtils.SetElem(result.SymbolTypes, 2, DefaultSymbolType, DefaultSymbolType);

            return result;
        }

        private VoQuickOrderNode BuildDi1SpreadQuickOrder(int id, UiStrategy strategy)
        {
            // DI1 rate spread template: both legs use the DI1 symbol and BmfFut symbol type, book
            // depth 4 in both the single fields and the list, partial quantity 5, and round lots
            // of 5 stored as ticket parameter strings.
            var result = BuildSpreadQuickOrder(
                id, strategy);
            var vo = result.VirtualOrder;
            ArrayUtils.SetElems(vo.Symbols, "DI1", "DI1");
            ArrayUtils.SetElems(vo.JumpQtys, 0, 0);
            vo.BookDepth1 = 4;
            vo.BookDepth2 = 4;
            ArrayUtils.SetElems(vo.BookDepths, 4, 4);
            vo.PartialQty = 5;
            vo.ExecOnlyOnPrice = true;
            vo.CompensateSigma = false;
            vo.ProclaimExtraOrder = false;
            vo.UseLargerLotMargin = false;
            vo.SuspendTime = DateTime.Today.Add(new TimeSpan(QuickOrderLongShortId, 59, 30));
        
            result.VirtualOrder.InterfaceInvisibleControls = Di1InvisibleControls;
            ArrayUtils.SetElem(result.SymbolTypes, 0, SymbolType.BmfFut, SymbolType.BmfFut);
            ArrayUtils.SetElem(result.SymbolTypes, 1, SymbolType.BmfFut, SymbolType.BmfFut);

            result.TicketParams["RoundLot0"] = "5";
            result.TicketParams["RoundLot1"] = "5";

            return result;
        }

        private VoQuickOrderNode BuildDirectionalQuickOrder(int id, UiStrategy strategy)
        {
            var result = BuildQuickOrder(
                id, strategy);
            var vo = result.VirtualOrder;
            // Directional templates differ from the generic one only in DivisionTol, set to 1.0 in
            // place of double.MinValue.
            vo.DivisionTol = 1.0f;
            return result;
        }

        private VoQuickOrderNode BuildExpDi1MultilegQuickOrder(int id,
            UiStrategy strategy,
            int numLegs)
        {
            // Four DI1 legs with BmfFut symbol types and Proclaim off; with numLegs of 4 or more,
            // position 4 of Symbols also gets DI1.
            var result = BuildQuickOrder(id, UiStrategy.ExpDI1MultiLeg);
            var vo = result.VirtualOrder;
            vo.Proclaim = false;
            ArrayUtils.SetElems(vo.Symbols, "DI1", "DI1", "DI1", "DI1");
            if (numLegs >= 4)
                ArrayUtils.SetElem(vo.Symbols, 4, "DI1", "DI1");
            vo.SuspendTime = DateTime.Today.Add(new TimeSpan(QuickOrderLongShortId, 59, 30));
        
            result.VirtualOrder.InterfaceInvisibleControls = Di1InvisibleControls;
            ArrayUtils.SetElems(result.SymbolTypes, SymbolType.BmfFut, SymbolType.BmfFut, SymbolType.BmfFut, SymbolType.BmfFut);
            return result;
        }

        private VoQuickOrderNode BuildQuickOrder(int id, string name, UiStrategy strategy)
        {
            // Every factory template starts from these values; the specialised builders above call
            // this first and then override fields.
            VirtualOrder vo = new VirtualOrder();
            vo.AddDirects = false;
            vo.ForceCompletion = true;
            vo.TargetStrategy = Utils.FromUiStrategy(strategy);
            vo.DifferenceTol = double.MinValue;
            vo.DivisionTol = double.MinValue;
            vo.SigmaTol = float.MinValue;
            // Partial quantity and jump limit prices come from the user and application config at
            // build time.
            vo.PartialQty = Config.User.PartialQtyDefault;
            vo.MaxReplacement = 0;
            vo.ChangeInterval = 5;
            vo.ResetVolume = true;
            vo.Proclaim = true;
            vo.StartTime = DateTime.MinValue;
            vo.SuspendTime = DateTime.MinValue;
            vo.Endtime = DateTime.MinValue;
            vo.JumpLimPrices = Config.Application.JumpLimPricesDefault;

            // Spread and multileg strategies get two legs, all others one; this count sizes
            // MaxShows, JumpQtys and SymbolTypes.
            var numLegs = 1;
            if (Utils.IsSpreadOrMultileg(strategy))
                numLegs = 2;

            // When a default holds int.MinValue nothing is added: the per-leg list stays empty, or
            // MaxReplacement keeps 0.
            if (MaxShowsDefault != int.MinValue)
            {
                for (int i = 0; i < numLegs; ++i)
                    vo.MaxShows.Add(MaxShowsDefault);
            }
            if (JumpQtyDefault != int.MinValue)
            {
                for (int i = 0; i < numLegs; ++i)
                    vo.JumpQtys.Add(JumpQtyDefault);
            }
            if (MaxReplacementDefault != int.MinValue)
            {
                vo.MaxReplacement = MaxReplacementDefault;
            }
            
            

            VoQuickOrderNode result = new VoQuickOrderNode(name, vo, strategy);
            result.Id = id;
            // FromFactory and CategoryDefault mark the node as a factory template and the default
            // for its strategy.
            result.FromFactory = true;
            result.CategoryDefault = true;

            // Strategies that FrmVWap handles get PriceLimitType preset to ByPrice, stored as the
            // enum's name string.
            if (FrmVWap.Handles(strategy))
            {
                result.TicketParams["PriceLimitType"] = FrmVWap.PriceLimitTypeEnum.ByPrice.ToString();
            }

            for(var i = 0; i < numLegs; i++)
                result.SymbolTypes.Add(DefaultSymbolType);

            return result;
        }

        /// <summary>
        /// The factory templates under one root: a category default for each strategy the ticket
        /// offers. The named ids are kept; the other templates take 100 plus the strategy's number.
        /// </summary>
        private VoQuickOrderNode BuildFactoryQuickOrderPrefs()
        {
            // The group root is a Base node: the quick order window lists only Base nodes and enabled strategies.
            var root = new VoQuickOrderNode(Properties.Resources.QuickOrder, null, UiStrategy.Base);
            // The root takes id 0, so FindFactoryQuickOrder(0) returns the root itself.
            root.Id = 0;
            root.FromFactory = true;
            root.AddChild(BuildQuickOrder(QuickOrderSimpleOrderId, UiStrategy.DirectOrder));
            root.AddChild(BuildQuickOrder(QuickOrderTwapId, UiStrategy.Twap));
            root.AddChild(BuildQuickOrder(QuickOrderIcebergId, UiStrategy.Iceberg));
            root.AddChild(BuildQuickOrder(QuickOrderOnScheduleId, UiStrategy.OnSchedule));
            // Example of the id rule: a strategy whose enum value is 12 gets id 112. VWAP goes
            // through BuildDirectionalQuickOrder for its DivisionTol.
            root.AddChild(BuildDirectionalQuickOrder(100 + (int)UiStrategy.Vwap, UiStrategy.Vwap));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.StopLossStartGain, UiStrategy.StopLossStartGain));
            root.AddChild(BuildQuickOrder(QuickOrderSwingTradeId, UiStrategy.SwingTrade));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.DirectOtd, UiStrategy.DirectOtd));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.LinearGradient, UiStrategy.LinearGradient));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.SymbolIndexer, UiStrategy.SymbolIndexer));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.MarketMakerBidAsk, UiStrategy.MarketMakerBidAsk));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.Oco, UiStrategy.Oco));
            root.AddChild(BuildSpreadQuickOrder(QuickOrderLongShortId, UiStrategy.SpreadLongshort));
            root.AddChild(BuildSpreadQuickOrder(QuickOrderSpreadPriceDifId, UiStrategy.SpreadDifference));
            root.AddChild(BuildDi1SpreadQuickOrder(100 + (int)UiStrategy.SpreadRateDifference, UiStrategy.SpreadRateDifference));
            root.AddChild(BuildSpreadMultilegQuickOrder(100 + (int)UiStrategy.SpreadMultiLeg, UiStrategy.SpreadMultiLeg));
            root.AddChild(BuildExpDi1MultilegQuickOrder(100 + (int)UiStrategy.ExpDI1MultiLeg, UiStrategy.ExpDI1MultiLeg, 4));
            root.AddChild(BuildCashAndCarryQuickOrder(100 + (int)UiStrategy.CashCarryIndex));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.PortfolioUpdate, UiStrategy.PortfolioUpdate));
            root.AddChild(BuildQuickOrder(100 + (int)UiStrategy.MarketMakerFuture, UiStrategy.MarketMakerFuture));
            return root;
        }

        private VoQuickOrderNode BuildQuickOrder(int id, UiStrategy strategy)
        {
            // The template name is the strategy's display name from Utils.GetStrategyName.
            return BuildQuickOrder(id, Utils.GetStrategyName(strategy), strategy);
        }

        private void SaveQuickOrderPrefs()
        {
            // Clears QuickVirtualOrders, creating it if absent, and appends the serialized tree as
            // its only child, which is the node LoadQuickOrderPrefs reads back; the whole tree is
            // written each time and traced as XML.
            var xmlConfig = (XmlConfig)_config;
            var root = xmlConfig.GetOrCreateXmlElement("//Configuration/QuickVirtualOrders");
            root.RemoveAll();
            var ser = new QuickOrderNodeSerialization(xmlConfig.XmlDocument);
            var node = ser.Serialize(_quickOrderPrefs);
            root.AppendChild(node);
            Log.Trace("XmlConfig.AssignNodeValue( //Configuration/QuickVirtualOrders, {0} )", node.OuterXml);
        }

        public SoundSetting GetSoundSettingsFor(string soundTag)
        {
            const string root = @"//Configuration/Sound/";

            SoundSetting value;
            // A cached tag is returned without reading the config again.
            if (_soundSettingsCache.TryGetValue(soundTag, out value))
            {
                return value;
            }

            bool fromConfig = false;
            // With a null _config the built-in defaults below are used.
            if (_config != null)
            {
                XmlConfig xml = _config as XmlConfig;
                var elem = xml.GetXmlElement(root + soundTag, true);
                // An element with no children counts as absent and falls through to the defaults.
                // Path is optional; Enabled is required and must be text Boolean.Parse accepts,
                // otherwise the exception leaves this method; ShowMiniLog and ShowMessageBox
                // default to false.
                if (elem != null && elem.HasChildNodes)
                {
                    value = new SoundSetting();
                    XmlElement pathElem = elem["Path"];
                    if (pathElem != null) value.SoundPath = pathElem.InnerText;
                    value.SoundEnabled = Boolean.Parse(elem["Enabled"].InnerText);
                    value.ShowMiniLog = Xml.GetElementBool(elem, "ShowMiniLog", false);
                    value.ShowMessageBox = Xml.GetElementBool(elem, "ShowMessageBox", false);
                    var customBools = Xml.GetElement(elem, "CustomBools");
                    if (customBools != null)
                    {
                        if (value.CustomBools == null) value.CustomBools = new Dictionary<string, bool>();
                        foreach (XmlNode node in customBools.ChildNodes)
                        {
                             var nodeValue = node.InnerText;
                             // Each CustomBools child is keyed by its element name; only the exact
                             // texts True and False are accepted, anything else is logged and
                             // skipped, so 'true' in lower case is rejected here though
                             // Boolean.Parse accepts it for Enabled.
                             switch (nodeValue)
                            {
                                case "True":
                                    value.CustomBools[node.Name] = true;
                                    break;
                                case "False":
                                    value.CustomBools[node.Name] = false;
                                    break;
                                default:
                                    Log.Error("Invalid CustomBool in sound/event element '{0}': '{1}'", soundTag, nodeValue);
                                    break;
                            }
                        }

                    }
                    fromConfig = true;
                }
            }

            if (!fromConfig)
            {
                // Built-in defaults by tag; the own-user and OtherUsers variants of an event share
                // one default.
                switch (soundTag)
                {
                    case "Order/Any/Executed":
                    case "Order/OtherUsers/Any/Executed":
                    case "ExchangeOrder/Any/Executed":
                    case "ExchangeOrder/OtherUsers/Any/Executed":
                        value = new SoundSetting("button-21.wav", false);
                        break;

                    case "Order/Buy/Executed":
                    case "Order/OtherUsers/Buy/Executed":
                    case "ExchangeOrder/Buy/Executed":
                    case "ExchangeOrder/OtherUsers/Buy/Executed":
                        value = new SoundSetting("button-21.wav", true);
                        break;

                    case "Order/Sell/Executed":
                    case "Order/OtherUsers/Sell/Executed":
                    case "ExchangeOrder/Sell/Executed":
                    case "ExchangeOrder/OtherUsers/Sell/Executed":
                        value = new SoundSetting("key_press.wav", true);
                        break;

                    case "Order/Spread/LegNotClosed":
                    case "Order/OtherUsers/Spread/LegNotClosed":
                        value = new SoundSetting("timer_alarm.wav", true);
                        value.ShowMessageBox = false;
                        value.ShowMiniLog = true;
                        value.SoundEnabled = true;
                        break;
                    
                    case "Order/OutOfLimPrice":
                    case "Order/OtherUsers/OutOfLimPrice":
                        value = new SoundSetting("warn.wav", false);
                        break;

                    case "BI/PendingNewOrderReceived":
                        value = new SoundSetting("add.wav", true);
                        value.ShowMiniLog = true;
                        break;
                    case "BI/PendingReplaceOrderReceived":
                        value = new SoundSetting("add.wav", true);
                        value.ShowMiniLog = true;
                        break;
                    case "BI/PendingCancelOrderReceived":
                        value = new SoundSetting("add.wav", true);
                        value.ShowMiniLog = true;
                        break;

                    case "Order/OtherUsers/Rejected":
                    case "ExchangeOrder/Rejected":
                    case "ExchangeOrder/OtherUsers/Rejected":
                    case "Order/Rejected":
                        value = new SoundSetting("warn.wav", true);
                        break;

                    case "Order/Status/Completed":
                        value = new SoundSetting("cashreg.wav", true);
                        break;

                    case "Order/Status/Error":
                    case "Order/OtherUsers/Status/Error":
                    case "Order/Overrun":
                    case "Order/OtherUsers/Overrun":
                    case "Order/MaxReplacement":
                    case "Order/OtherUsers/MaxReplacement":
                        value = new SoundSetting("warn.wav", true);
                        value.ShowMiniLog = true;
                        break;

                    case "Status/LiveFeederError":
                    case "Status/IsError":
                    case "Status/RobotError":
                    case "Status/DataFeedSource":
                        value = new SoundSetting("warn.wav", true);
                        value.ShowMiniLog = true;
                        break;

                    case "Status/RobotUpdating":
                        value = new SoundSetting("warn.wav", true);
                        value.SoundEnabled = false;
                        value.ShowMiniLog = true;
                        break;

                    case "Order/Status/CreateTimeOut":
                    case "Order/OtherUsers/Status/CreateTimeOut":
                        value = new SoundSetting("warn.wav", true);
                        value.SoundEnabled = true;
                        value.ShowMiniLog = true;
                        break;

                    case "PushOrder/PendingConfirmed":
                        value = new SoundSetting("connected.wav", true);
                        value.ShowMiniLog = true;
                        value.SoundEnabled = true;
                        break;

                    // Unknown tags get a silent setting with no sound path and are returned before
                    // caching, so each call for such a tag builds a new object and logs nothing.
                    default:
                        return new SoundSetting(null, false);
                }
            }

            Log.Trace("Using SoundSetting default for {0}: {1}", soundTag, value);
            // Only the LegNotClosed tag, whether from config or default, passes through
            // SetCustomBoolDefault for ShortLegAlertToAllLegs with false.
            if (soundTag == "Order/Spread/LegNotClosed")
            {
                SetCustomBoolDefault(value, "ShortLegAlertToAllLegs", false);
            }

            // ContainsKey guards Add, which would throw on a tag already present.
            if(!_soundSettingsCache.ContainsKey(soundTag))
                _soundSettingsCache.Add(soundTag, value);
            return value;
        }

        public SoundSetting GetSoundSettingsFor(string soundTag, UiStrategy strategy)
        {
            // The strategy-specific tag is the base tag, then SoundSettingsStrategiesTagWithSlash,
            // then the strategy's enum name.
            soundTag = soundTag + SoundSettingsStrategiesTagWithSlash + strategy;
            var root = "//Configuration/Sound/";
            var xml = (XmlConfig) _config;
            XmlElement elem = xml.GetXmlElement(root + soundTag, true);
            // Returns null, not a built-in default, when the config has no element for that
            // strategy; otherwise the combined tag goes through the single-argument overload,
            // cache included.
            if (elem == null)
            {
                return null;
            }
            return GetSoundSettingsFor(soundTag);
        }
    }
}
