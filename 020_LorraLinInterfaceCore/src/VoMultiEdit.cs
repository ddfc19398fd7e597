/*
 * Edits several virtual orders as one group, with one master order form and a grid that has one
 * row per order. EditVos merges the selected orders into a base order and loads it into the master
 * form. It then builds a hidden order form and a detached grid row for each order, and the rows
 * join the grid's table only in AfterInsertItems. Execute checks every row and asks the user what
 * to do about failures or warnings. It then sends each row under a new grouped ClOrdID and records
 * it in _pendingExecuteItems, so that OnVirtualOrder can mark the row complete or rejected when a
 * message carrying that ClOrdID arrives. The constructor subscribes to the receiver's VirtualOrder
 * event, and ReleaseResources removes that handler. BeforeInsertItems takes locks that are
 * released when loading ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using IxnoZa.Structures;

using static LorraLin.Common.Utils.Collections;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Represents a multi-edition of virtual orders.
	/// </summary>
	public class VoMultiEdit : IMultiEditGroup
	{
		/// <summary>
		/// Marker shared with the importer. IntersectVos appends it to the merged symbol list until
		/// that list is as long as the longest input list.
		/// </summary>
		public static readonly string MULTIPLE = VirtualOrderImporter.MULTIPLE;
		public static readonly string MULTIPLE_UP = MULTIPLE.ToUpper();

		/// <summary>
		/// Execute cuts the failure summary to this many characters before showing it and appends a
		/// note saying where the text was cut.
		/// </summary>
		const int MsgBoxMaxChars = 3000;
		
		/// <summary>
		/// While this is locked, ItemValueUpdated ignores edits, so columns are not re-enabled or
		/// re-shown.
		/// </summary>
		BoolLock _disableColumnShow = new BoolLock();
		/// <summary>
		/// Group id that MultiEditId fills in on first read. GenerateClOrdIdId also falls back to
		/// it.
		/// </summary>
		int _group;
		bool _forceEarlyInitMultiEdit;
		
		/// <summary>
		/// One item per edited order, in creation order. CreateNewVoItem sets each item's Index to
		/// the list size at the moment it was added.
		/// </summary>
		readonly List<VoMultiEditItem> _items = new List<VoMultiEditItem>();
		/// <summary>
		/// Maps each ClOrdID sent by Execute to its row item. Execute and OnVirtualOrder both lock
		/// on this dictionary, so replies are matched only after Execute has finished registering
		/// and sending.
		/// </summary>
		readonly Dictionary<string, VoMultiEditItem> _pendingExecuteItems = new Dictionary<string, VoMultiEditItem>();
		/// <summary>
		/// Action passed to DataManager.GenerateGroupedClOrdId whenever Execute builds a ClOrdID.
		/// </summary>
		private DataManager.ClOrdIdActions _clOrdIdAction = DataManager.ClOrdIdActions.MultiEdit;
		
		IRegistry _context;
		FrmMultiEdit _frmMultiEdit;
		FrmOrder _frmOrder;
		Control _frmOrderParent;
		MultiPanel _frmOrderPanel;
		VirtualOrder _baseVo;
        /// <summary>
        /// Lock set created in BeforeInsertItems. It is disposed by the using block in EditVos, and
        /// AfterInsertItems disposes it and sets it to null.
        /// </summary>
        IDisposable _activeLock;
		UiStrategy _baseStrat;
		/// <summary>
		/// When this is anything other than New, Execute writes it into every item's order before
		/// sending.
		/// </summary>
		VirtualOrderStatus _forceVoStatus;
		
		
		/// <summary>
		/// The handler added here keeps receiving order messages until ReleaseResources removes it.
		/// </summary>
		public VoMultiEdit(IRegistry context)
		{
			_context = context;
			ClientManager.RobotClient.EfFixClient.Receiver.VirtualOrder += OnVirtualOrder;
		}
		
		public IEnumerable<IMultiEdit> Items
		{
			// Lazy projection, so enumerating it later reflects the items present at that time.
			get { return from x in _items select (IMultiEdit)x; }
		}
		
		public UiStrategy BaseStrat
		{
			get { return _baseStrat; }
			set { _baseStrat = value; }
		}
		
		public bool LockUpdates
		{
			// Forwards to the master form, so FrmOrder must be set before this is used.
			get { return _frmOrder.UiSelfUpdates; }
			set { _frmOrder.UiSelfUpdates = value; }
		}
		
		public bool FormEnabled
		{
			get { return _frmOrderPanel.Control.Enabled; }
			set { _frmOrderPanel.Control.Enabled = value; }
		}
		
		public FrmMultiEdit FrmMultiEdit
		{
			get { return _frmMultiEdit; }
			set { _frmMultiEdit = value; }
		}
		
		public IxnoZa.Structures.VirtualOrder BaseVirtualOrder
		{
			get { return _baseVo; }
			set { _baseVo = value; }
		}
		
		public FrmOrder FrmOrder
		{
			get { return _frmOrder; }
			// The setter also caches the form's parent and panel, which ShowMasterForm and
			// ShowBaseForm use to put the master form back in place.
			set
			{
				_frmOrder = value;
				_frmOrderParent = value.Parent;
				_frmOrderPanel = value.Panel;
			}
		}
		
		public BoolLock DisableColumnShow
		{
			get { return _disableColumnShow; }
			set { _disableColumnShow = value; }
		}

		public VirtualOrderStatus ForceVoStatus
		{
			set
			{
				_forceVoStatus = value;
			}
			get { return _forceVoStatus; }
		}
		
		public string GroupName
		{
			// Name comes, in order, from the active order form, then from the master form's
			// strategy when it is not None, and otherwise from the base strategy.
			get
			{
				if (_frmOrder != null)
				{
					if (_frmOrder.ActiveOrderForm != null)
						return _frmOrder.ActiveOrderForm.GroupName;
					
					if (_frmOrder.Strategy != UiStrategy.None)
						return _frmOrder.Strategy.ToString();
				}
				return _baseStrat.ToString();
			}
		}
		
		public bool ForceEarlyInitMultiEdit
		{
			get { return _forceEarlyInitMultiEdit; }
			set { _forceEarlyInitMultiEdit = value; }
		}

		internal DataManager.ClOrdIdActions ClOrdIdAction
		{
			get { return _clOrdIdAction; }
			set { _clOrdIdAction = value;}
		}
		
		public int MultiEditId
		{
			// The id is created lazily on first read and the same value is returned afterwards.
			get
			{
				if (_group != 0)
					return _group;
				_group = DataManager.GenerateNewGroupId();
				return _group;
			}
		}
		
		/// <summary>
		/// Remove item from VoMultiedit and close it's correspond form
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public bool RemoveItem(DataRow row)
		{
			// Removes only the first item whose DataRow is this exact row object and closes its
			// form. The grid row itself is left in the table.
			for (int index = 0; index < _items.Count; index++)
			{
				VoMultiEditItem item = _items[index];
				
				if (item.DataRow == row)
				{
					_items.RemoveAt(index);
					item.FrmOrder.Close();
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Loads a group of orders: snapshots their times, merges them, builds or refreshes the
        /// master form, asks about order ids, then builds one item per order while showing
        /// progress. Returns null if the user cancels, if the strategies conflict, or if the
        /// strategy cannot be multi-edited.
        /// </summary>
        public FrmOrder EditVos(IEnumerable<VirtualOrder> vos, bool replacing, UiStrategy strat, bool isResend)
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.EditVos()"))
			{
				List<VirtualOrder> origQtyVoItems = null;
				// The snapshot list is filled in the enumeration order of vos, which is also the
				// order items are created. AskToCopyStartAndEndTimes relies on that to pair
				// snapshot i with item i.
				if (!replacing && origQtyVoItems == null)
				{
					origQtyVoItems = new List<VirtualOrder>();
					foreach (VirtualOrder vo in vos)
					{
						// O objeto "vo" original passado será alterado pois seu StartTime e EndTime será zerado
						// mapeio essas VO's que podem ter esses valores para uma nova lista para ser usada em AskToCopyStartAndEndTimes
						// que usará os StartTimes/EndTimes originais
						origQtyVoItems.Add(new VirtualOrder(vo));
						ConfigureCopiedVo(vo);
					}
				}
				
				// Stored even when it is None. CreateNewItem falls back to this value when the
				// base order gives no strategy.
				_baseStrat = strat;
				UiStrategy intersectedStrat;
				
				// IntersectVos has already shown a message when strategies clash, so returning
				// null here simply aborts the edit.
				VirtualOrder intersectedVo = IntersectVos(vos, out intersectedStrat);
				if (intersectedVo == null)
					return null;
				
				_baseVo = intersectedVo;
				
				// The overloads pass None, so the strategy of the first order is then used for the
				// form and for any row whose own strategy is None.
				if (strat == UiStrategy.None)
					strat = intersectedStrat;
				
				// Creates the base form for base virtual order (intersection of VOs)
				if (_frmOrder == null)
				{
					OrderFormBuilder.Options options = OrderFormBuilder.Options.MultiEditVisible;
					// Only a replacing edit builds the form in loading mode.
					if (replacing)
						options = options | OrderFormBuilder.Options.Loading;
					FrmOrder frm = OrderFormBuilder.BuildFrmOrder(intersectedVo, _context, options);
					_frmMultiEdit = (FrmMultiEdit) frm.MultiEdit;
					
                    // The grid is fixed to the orders given here, and its updates stay off while
                    // the rows are built.
                    _frmMultiEdit.AllowAddRows = false;
					_frmMultiEdit.AlowRemoveRows = false;
                    _frmMultiEdit.DisableUpdates = true;
					
					_frmMultiEdit.MultiEditGroup = this;
					
					// Não retira orderId quando for resend de uma multi-edit.
					// Resend está sendo chamado a partir do ToolBar_ButtonClick depois de ter aberto uma multi-edit já chamou o EditVos.
					frm.IsResendMultiEdit = isResend;
					_frmOrder = frm;

					// Replacing loads the merged order as an existing order; otherwise it is
					// imported as a template for a new order.
					if (replacing)
						frm.LoadVirtualOrder(intersectedVo, strat);
					else
					{
						frm.ImportVirtualOrder(intersectedVo, false);
						frm.NewVirtualOrder();
					}

					// verify if FrmOrder supports MultiEdit
					if (!frm.ActiveOrderForm.IsMultiEditSupported())
					{
						FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
						                               Resources.MultieditNotSupportedForStrategyX, Utils.GetStrategyName(strat));
						frm.GetTopLevelForm().Close();
						return null;
					}
					
					IOrderForm orderForm = frm.ActiveOrderForm;
					// FrmOrder is the property over _frmOrder, which already holds frm at this
					// point.
					bool canExecute = orderForm != null && FrmOrder.MultiEdit.IsMasterMultiEdit;
					if (canExecute)
					{
						// Unifica os campos que não estão no field chooser e exibe-os (ex: PriceReference [Market Order], MarketSegmentID[Sor], ExecType[Futpg])
						orderForm.LoadInterfaceInvisibleControls();
					}

					frm.MultiEditVisible = true;
					frm.ExecuteEnabled = false;

					TimeUpdate timeUpdate = orderForm.OrderUtils.TimeUpdate;
					if (timeUpdate.ChkEndDate != null)
						timeUpdate.ChkEndDate.Text = Resources.EndDateTitle;

					// "Extrai" o Panel_Main do formulário da ordem
					// esse panel será usado no form principal da multi-edição

					_frmOrderParent = frm.Parent;
					// The master form's panel is cached so the master form can be placed back into
					// it later.
					_frmOrderPanel = frm.Panel;
					
					// A strategy that produces no editable columns is rejected with the same
					// message as an unsupported one.
					if (_frmMultiEdit.Columns.Count == 0)
					{
						MessageBox.Show(FrmMain.Instance, string.Format(Resources.MultieditNotSupportedForStrategyX, Utils.GetStrategyName(strat)), FrmMain.Instance.Text,
							        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						frm.GetTopLevelForm().Close();
						return null;
					}
				}
				else
				{
					// a priori não permite trocar de estratégia
					_frmOrder.ImportVirtualOrder(intersectedVo, strat, true);
				}
					
				// Verifica se deve retirar o OrderID das ordens.
				CheckRemoveOrderId(_frmOrder, vos);
				
				OrderFormBuilder.Show(_frmOrder, null);
				
				// vos is enumerated again below, so the count is taken separately for the progress
				// text.
				int itemsCount = vos.Count();
				
				
				_frmMultiEdit.SetProgressTitle(Resources.Loading + " (0 / " + itemsCount + ")");
				_frmMultiEdit.SetProgress(0, itemsCount);
				
				_frmOrder.UcWarning.ForceInvisible = true;
				
				// Coloca os valores da virtual order base no data grid view
				BeforeInsertItems();

				// The order, security and subscription locks that BeforeInsertItems took are released at the end
				// of the loading, also when it is cancelled or fails (AfterInsertItems then finds them released).
				using (_activeLock)
				using (_frmMultiEdit.SelfUpdateLock.CreateLock())
				{
					// Passed as the item index. Only index 0 makes CreateNewVoItem load the
					// interface-invisible controls.
					int currentItemCount = 0;
					
					foreach (VirtualOrder vo in vos)
					{
						// Cancel is checked before each row. Closing the master form here ends
						// loading, and the using blocks still release the locks.
						if (this.FrmMultiEdit.Canceled)
						{
							_frmOrder.Close();
							return null;
						}
						
						UiStrategy voStrat = Utils.GetUiStrategy(vo);
						if (voStrat == UiStrategy.None)
							voStrat = strat;
						
						// NewRow gives a detached row. AfterInsertItems adds it to the table
						// later.
						DataRow dr = _frmMultiEdit.DataTable.NewRow();
						VoMultiEditItem item = CreateNewVoItem(dr, vo, voStrat, replacing, true, currentItemCount);
						
						++currentItemCount;

						ConfigureCopiedInstanceItem(item);
						
						// Refresh label and progress
						_frmMultiEdit.SetProgressTitle(Resources.Loading + " (" + currentItemCount + " / " + itemsCount + ")");
						_frmMultiEdit.SetProgress(currentItemCount);

						// Pumps messages so the progress bar repaints and a Cancel click can be
						// seen by the check at the top of the next iteration.
						Application.DoEvents();
					}
				}

				using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "Make items visible"))
				{
				}
					
				// Adds the detached rows to the grid table.
				AfterInsertItems();

				// Only a new (non-replacing) edit compares the snapshotted times against the times
				// now shown in each row.
				if (!replacing)
				{
					AskToCopyStartAndEndTimes(origQtyVoItems);
				}
				if (replacing)
					_frmMultiEdit.UpdateInitialColumns();
				
				_frmMultiEdit.SetProgress(-1);
				
				return _frmOrder;
			}
		}
        
        
		/// <summary>
		/// Resets both times to default(DateTime), which equals DateTime.MinValue, before the order
		/// is used as a template.
		/// </summary>
		private void ConfigureCopiedVo(VirtualOrder vo)
		{
			vo.StartTime = default(DateTime);
			vo.Endtime = default(DateTime);
		}

		/// <summary>
		/// Compares each row's shown start and end times with the original order's times and offers
		/// to copy the originals back. Comparison uses time of day only.
		/// </summary>
		private void AskToCopyStartAndEndTimes(List<VirtualOrder> origVoItems ) 
		{
			string infoMsg = "";
			for (int i = 0; i < _items.Count; i++)
			{
				// Stops both passes if there are fewer snapshots than items.
				if (origVoItems.Count <= i)
				{
					Log.Error("VoMultiEdit - origVoItems size {0} is smaller than _items size {1}", _items.Count, origVoItems.Count);
					return;
				}
				VoMultiEditItem voItem = _items[i];
				VirtualOrder orig = origVoItems[i];

				FrmOrder formOrd = voItem.FrmOrder;
				IOrderForm formOrdTrade = formOrd.ActiveOrderForm;
				ITimeSource timeSource = _context.Get<ITimeSource>();
				// Server time comes from the registered ITimeSource, and only its time of day is
				// used.
				DateTime serverTime = timeSource.GetCurrentDateTime();
				TimeSpan currTime = serverTime.TimeOfDay;
				TimeSpan startInputedTime = formOrd.ActiveOrderForm.StartTime.TimeOfDay;
				TimeSpan endInputedTime = formOrd.ActiveOrderForm.EndTime.TimeOfDay;
				TimeSpan startOfTradingDay = Config.Application.StartOfTradingDay;

				
				// A row needs no prompt when its start is "the same" and its end is equal. Start
				// counts as the same when both starts are at or before the current time, when both
				// are at or before the start of the trading day, or when they are equal. Example:
				// server time 10:00, shown start 09:30, original start 09:00 and equal ends, so
				// the row is skipped. With ends of 16:00 and 17:00 the row produces a message.
				if ((startInputedTime <= currTime && orig.StartTime.TimeOfDay <= currTime) 
					|| (startInputedTime <= startOfTradingDay  && orig.StartTime.TimeOfDay <= startOfTradingDay) 
					|| startInputedTime == orig.StartTime.TimeOfDay) 
				{
					if (endInputedTime  == orig.Endtime.TimeOfDay)
					{
						continue;
					}
				}

				
				// Força o carregamento de idioma que estava faltando para essa thread nova da task
				Utils.CheckThreadUiLanguage();

				string startTimeCopyMsg;
				if (startInputedTime != orig.StartTime.TimeOfDay)
					startTimeCopyMsg = Resources.WillBeCopied;
				else
					startTimeCopyMsg = Resources.Equal;

				string endTimeCopyMsg;
				if (endInputedTime != orig.Endtime.TimeOfDay)
					endTimeCopyMsg = Resources.WillBeCopied;
				else
					endTimeCopyMsg = Resources.Equal;
				 
				// Each row that qualifies replaces infoMsg, so the dialog shows the text of the
				// last such row.
				infoMsg = string.Format(Resources.CopyAndResendStartAndEndTimes, Utils.GetStrategyName(orig.TargetStrategy), startInputedTime, orig.StartTime.TimeOfDay, startTimeCopyMsg, endInputedTime, orig.Endtime.TimeOfDay, endTimeCopyMsg);
			}
 
			if (string.IsNullOrEmpty(infoMsg)) 
			{
				return;
			}

			// If the master window was already disposed, no dialog is shown and nothing is copied.
			if (FrmOrder.GetTopLevelForm().IsDisposed) 
			{
				return;
			}
		
			var diaresult  = FrmMain.Instance.ShowMsgBoxOnWin_UI(FrmOrder.GetTopLevelForm(), infoMsg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (diaresult != DialogResult.Yes) 
				return;


			// Once the user answers Yes, original times are written into every row, not only the
			// rows that produced a message.
			for (int i = 0; i < _items.Count; i++)
			{
				if (origVoItems.Count <= i)
				{
					Log.Error("VoMultiEdit - origVoItems size {0} is smaller than _items size {1}", _items.Count, origVoItems.Count);
					return;
				}
				VoMultiEditItem voItem = _items[i];
				VirtualOrder orig = origVoItems[i];

				FrmOrder form = voItem.FrmOrder;
				IOrderForm formTrade = form.ActiveOrderForm;
				TimeUpdate timeUpdate = formTrade.OrderUtils.TimeUpdate;

				// Until-end-of-day is switched off before the times are assigned, so the row keeps
				// an explicit end time.
				timeUpdate.IsUntilEndOfDay = false;
				formTrade.StartTime = orig.StartTime;
				formTrade.EndTime = orig.Endtime;
				if (orig.EndDayTime != default(DateTime) )
				{
					// Keeps the date of EndDayTime and takes hour, minute and second from the
					// original Endtime. Example: EndDayTime at 00:00 on day D with Endtime
					// 16:30:15 gives day D at 16:30:15. Milliseconds become zero.
					orig.EndDayTime = new DateTime(orig.EndDayTime.Year, orig.EndDayTime.Month, orig.EndDayTime.Day, orig.Endtime.Hour, orig.Endtime.Minute, orig.Endtime.Second);
					timeUpdate.ImportEndDayTime(orig);
				}
				// Automatic start time is switched off so the copied start time is not replaced.
				timeUpdate.AutoStartTime = false;
			}
			// Refreshes the master form from the current grid selection after the rows change.
			_frmMultiEdit.UpdateMasterFormFromSelection();
		}


		private void ConfigureCopiedInstanceItem(VoMultiEditItem meItem)
		{
			string myTraderID = Config.User.TraderId;
			VirtualOrder vo = meItem.VirtualOrder;
			// Customizar as ordens de OnBehalfOfTraderID
			if (!string.IsNullOrEmpty(vo.OnBehalfOfTraderID) && vo.OnBehalfOfTraderID != vo.TraderID)
			{
               meItem.FrmOrder.OnBehalfOfTraderId = vo.OnBehalfOfTraderID;
            }
		}

		/// <summary>
		/// Runs only for non-replacing edits. It collects the order ids of Manual orders and asks
		/// Yes/No/Cancel about them. Yes keeps the ids and copies the handling instruction to the
		/// form. No clears the ids of every order. Cancel, or having nothing to ask about, leaves
		/// all ids unchanged.
		/// </summary>
		private void CheckRemoveOrderId(FrmOrder frm, IEnumerable<VirtualOrder> vos)
		{
			if (frm.IsReplacing)
				return;
					
			bool maioria = true;
			string ordIds = string.Empty;
					
			foreach (VirtualOrder vo in vos)
			{
				// A single order with no OrderIDs ends the check at once, so no order loses its
				// ids.
				if (vo.OrderIDs.Count == 0)
					return;
						
				switch (vo.OrigHandlInst)
				{
					case HandlInst.Manual:
						// An order's ids are joined with ". ", and separate orders are joined with
						// ", #". Example: orders with ids A and B give "A, #B".
						string old = LorraLin.Common.Print.PrintEnumerable(vo.OrderIDs, ". ");
						if (old == string.Empty)
							old = Resources.EmptyValue.ToLower();
								
						if (ordIds != string.Empty)
							ordIds = ordIds + ", #" + old;
						else
							ordIds = ordIds + old;
						break;
					case HandlInst.Equation:
						maioria = true;
						break;
				}
			}
					
			DialogResult dr = DialogResult.None;
			if (ordIds != "" )
			{ 
				dr = MessageBox.Show(FrmMain.Instance, string.Format(Resources.CopyBiOrdersIdAsInOriginals, ordIds), FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			}

			switch (dr)
			{
				case DialogResult.Yes:
					foreach (VirtualOrder vo in vos)
					{
						// Each order is assigned in turn, so the form ends up with the last
						// order's handling instruction.
						frm.OrigHandlInst = vo.OrigHandlInst;
					}
					maioria = false;
					break;
				case DialogResult.No:
					maioria = true;
					break;
				case DialogResult.Cancel:
					return;
				// None means no Manual order contributed ids, so no dialog was shown.
				case DialogResult.None:
					return;
			}
					
			if (maioria)
			{
				foreach (VirtualOrder vo in vos)
				{
					RemoveOrderId(vo);
				}
			}
		}
		
		void RemoveOrderId(VirtualOrder vo)
		{
			// Clears both the single id and the id list.
			vo.OrderID = null;
			vo.OrderIDs.Clear();
		}
		
		/// <summary>
		/// Passing None lets the merged orders decide the strategy.
		/// </summary>
		public FrmOrder EditVos(IEnumerable<VirtualOrder> vos, bool loaded, bool isResend)
		{
			return EditVos(vos, loaded, UiStrategy.None, isResend);
		}
		
		/// <summary>
		/// Each id is looked up and wrapped with new VirtualOrder(vo). A missing id throws before
		/// any form is built. loaded is passed on as the replacing flag.
		/// </summary>
		public FrmOrder EditVos(IEnumerable<long> ids, bool loaded)
		{
			List<VirtualOrder> vos = new List<VirtualOrder>();
			foreach (long id in ids)
			{
				VirtualOrder vo = DataManager.GetVirtualOrder(id);
				if (vo != null)
					vos.Add(new VirtualOrder(vo));
				else
					throw new InvalidOperationException(string.Format("Não foi possível encontrar ordem de alg. #{0}", id));
			}
			
			return EditVos(vos, loaded, false);
		}
		
		public bool Execute()
		{
			// Expects master self-updates to be off, which BeforeInsertItems arranges.
			Debug.Assert(!FrmOrder.UiSelfUpdates, "Expectec FrmOrder.SelfUpdate to be false");
			
			bool removeFormOnStatus = false;

			bool allValid = true;
			bool allCanExecute = true;
			int items = _items.Count;
			// força execução de todos item para fazer os checks e evitar interrupções
			// desnecessárias

			List<VoMultiEditItem> ok_items = new List<VoMultiEditItem>();
			// The whole check-and-send phase holds the dictionary lock, so OnVirtualOrder cannot
			// match any reply until every row has been registered and sent.
			lock (_pendingExecuteItems)
			{
				List<string> failureMessages = new List<string>();
				string ActionLevelWarningDescription = "FatFinger SV Not Available Warning";
				
				foreach (VoMultiEditItem item in _items)
				{
					if (item.FrmOrder.IsMultiEditMaster)
					{
						item.FrmOrder.UcWarning.RemoveWarning(ActionLevelWarningDescription);
					}
					
					// Every item is checked with no early exit, so all messages are collected.
					// allCanExecute is passed by reference and becomes false if any item cannot
					// execute.
					string failureMessage = item.FrmOrder.CanExecuteOrError(ref allCanExecute);
					
					if (!string.IsNullOrEmpty(failureMessage))
						failureMessages.Add(failureMessage);
				}
				
				if (failureMessages.Count > 0)
				{
					// Example: 10 items with 3 messages gives 7.
					int itemsOk = _items.Count - failureMessages.Count;
					
					StringBuilder sb = new StringBuilder(Resources.MultiEditCantImportXOfYItems.Length);
					MessageBoxButtons messageBtns;
					// Both branches offer the same buttons. Only the header differs: items that
					// cannot be sent versus items with warnings.
					if (!allCanExecute)
					{
						messageBtns = MessageBoxButtons.YesNoCancel;
						sb.AppendFormat(Resources.MultiEditCantImportXOfYItems, failureMessages.Count, _items.Count);
						sb.AppendLine();
					}
					else
					{
						messageBtns = MessageBoxButtons.YesNoCancel;
						sb.AppendFormat(Resources.MultiEditHasWarningsXofYItems, failureMessages.Count, _items.Count);
					}
					
					sb.Append(Environment.NewLine + Environment.NewLine);
					
					LorraLin.Common.Print.PrintEnumerableFormat(sb, failureMessages, "- {0}", Environment.NewLine);
					
					sb.Append(Environment.NewLine + Environment.NewLine + " ");
					
					sb.AppendFormat(Resources.ImportRemainingXItems, itemsOk, _items.Count);

					string msgText = sb.ToString();
					
					// Example: a 3500-character summary keeps its first 3000 characters, followed
					// by ". (note)".
					if (msgText.Length > MsgBoxMaxChars)
					{
						string maxLimitMsg = "(" + string.Format(Resources.TextTrimmedAtX0Chars, MsgBoxMaxChars) + ")";
						msgText = msgText.Substring(0, MsgBoxMaxChars) + ". " + maxLimitMsg;
					}
					
					DialogResult ans = FrmMain.Instance.ShowMsgBoxOnWin_UI(_frmMultiEdit, messageBtns,
					                                             MessageBoxIcon.Exclamation, msgText);
					
					// No sends every item as it is, Yes sends every item with alerts suppressed,
					// and Cancel sends nothing and returns false.
					switch (ans)
					{
						case DialogResult.No:
							break;
						case DialogResult.Yes:
							foreach (VoMultiEditItem item in _items)
							{
								item.FrmOrder.SusppressAlertsOnExecute = true;
							}
							break;
						case DialogResult.OK:
						case DialogResult.Cancel:
							return false;
					}
				}
				
				foreach (VoMultiEditItem voItem in _items)
				{
					if (_forceVoStatus != VirtualOrderStatus.New)
						voItem.VirtualOrder.Status = _forceVoStatus;
					
					DataRow dr = voItem.DataRow;
					// Rows are sent as WaitingSend unless their order is Suspended.
					VirtualOrderStatus actionToSend = VirtualOrderStatus.WaitingSend;
					
					if (voItem.VirtualOrder.Status == VirtualOrderStatus.Suspended)
						actionToSend = VirtualOrderStatus.Suspended;

					// The row is registered under its new ClOrdID before it is sent, so the reply
					// can be matched once the lock is released.
					string brClOrdId = GenerateClOrdIdId(voItem.VirtualOrder.ClOrdID);
				    
					_pendingExecuteItems[brClOrdId] = voItem;
					voItem.FrmOrder.ClOrdIdOnNextSend = brClOrdId;
					
					ForceToAssignRobotIdOnFrmOrder(voItem);

					string rejectCause = voItem.FrmOrder.Execute(actionToSend, false);

					// quando orderform da multiedit master é fechado, fecha o form de multiedit
					// só acontece se pelo menos um envio é feito.
					if (voItem.FrmOrder.LastVirtualOrder != null && voItem.FrmOrder.LastVirtualOrder.VirtualOrderID == 0)
						removeFormOnStatus = true;
					
					// A null reject cause means the form accepted the send.
					if (rejectCause == null)
					{
						ok_items.Add(voItem);
					}
					else
					{
						allValid = false;
						_frmMultiEdit.SetStatus(dr, rejectCause, FrmMultiEdit.StatusLevel.Error);
						Log.Trace("VoMultiEdit.Execute() - FrmOrder.Execute() rejected: {0}", rejectCause);
					}
				}
            }
            
			// Rows that were accepted are marked Running once the lock is released.
			foreach (VoMultiEditItem item in ok_items)
			{
				_frmMultiEdit.SetStatus(item.DataRow, null, FrmMultiEdit.StatusLevel.Running);
			}
			
			if (removeFormOnStatus)
			{
				// If every row was accepted, the whole window closes. Otherwise the sent rows
				// leave the grid and the list and a count is shown. Example: 10 items with 7 sent
				// reports 7, 10 and 3 remaining.
				if (allValid)
				{
					_frmMultiEdit.GetTopLevelForm().Close();
				}
				else
				{
					// Remove objetos "enviados para execução" da coleção de items.
					foreach (VoMultiEditItem item in ok_items)
					{
						// remove do grid
						_frmMultiEdit.DataTable.Rows.Remove(item.DataRow);
						_items.Remove(item);
						
						item.ReleaseResources();
					}
					
					Log.Trace("VoMultiEdit - ReleaseResources() called for {0} item(ns)", ok_items.Count);
					
					MessageBox.Show(
						_frmMultiEdit,
						string.Format(Resources.MultiEditOnlyImportedXItems, ok_items.Count, items, _items.Count),
						FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			
			return allValid;
		}
		
		public void ReleaseResources()
		{
			// Unsubscribes first, so no reply reaches items that are being released.
			ClientManager.RobotClient.EfFixClient.Receiver.VirtualOrder -= OnVirtualOrder;
			// The list is copied and cleared first, so _items is already empty while each item
			// releases its forms.
			List<VoMultiEditItem> items = new List<VoMultiEditItem>(_items);
			
			// libera recursos de memória dos forms
			_items.Clear();
			
			foreach (VoMultiEditItem item in items)
			{
				// executed not called, ensure release orderforms resources
				item.ReleaseResources();
			}
			
			Log.Trace("VoMultiEdit - ReleaseResources() called for {0} item(ns)", items.Count);
		}

		/// <summary>
		/// Recomputes the exchange flags and the time span, puts the master form back into the
		/// shared panel and validates it. Validation errors are logged, not thrown.
		/// </summary>
		public void ShowMasterForm(ICollection<IMultiEdit> items)
		{
			UpdateAccountTypes();
			
			TimeUpdate timeUpdate = _frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate;
			timeUpdate.UpdateTimeSpan();
			
			_frmOrderPanel.Control = _frmOrder;
			
			try
			{
				_frmOrder.ValidateChildren();
			} catch (Exception ex)
			{
				Log.Exception("Erro validando controles do form principal de multi-edição", ex);
			}
		}
		
		/// <summary>
		/// Refreshes the row's robot id and status, then validates the row form and the master form
		/// without importing the row into the master. Any failure is stored on the item with a
		/// 1-based row number, so table index 4 gives "Row #5".
		/// </summary>
		public void ShowInstanceFormOnExecute(DataRow row)
		{
			VoMultiEditItem voItem = null;
			try
			{
				using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.ShowInstanceForm()"))
				{
				
				voItem = GetVoItem(row);
				if (voItem == null)
					return;

					// non-data related
					if (voItem.FrmOrder != null)
					{
						voItem.FrmOrder.UpdatedCheckedRobotIdByMultiEdit();
					}
					voItem.UpdateStatus();

					if (voItem.FrmOrder != null)
					{
						try
						{
							bool valid = true;
							voItem.FrmOrder.ValidateFields(ref valid);
							_frmOrder.ValidateFields(ref valid);
						}
						catch (Exception ex)
						{
							Log.Exception("Erro validando controles do form da instância de multi-edição", ex);
						}
					}
					
				}
			} catch (Exception ex)
            {
                if (voItem != null)
				{
					voItem.FrmValidationError = string.Format("{0}. Row #{1}. {2}", Resources.ErrorShowingForm, row.Table.Rows.IndexOf(row)+1, ex.Message);
				}
            }
            
		}

		/// <summary>
		/// Imports the row's order into the master form so the master shows that row, then
		/// validates the row form and refreshes its values and status.
		/// </summary>
		public void ShowInstanceForm(DataRow row)
		{
			VoMultiEditItem voItem = null;
			try
			{
				using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.ShowInstanceForm()"))
				{
				
				voItem = GetVoItem(row);
				if (voItem == null)
					return;
				
				if (voItem.FrmOrder != null)
				{
					try
					{
						_frmOrder.ImportVirtualOrder(voItem.VirtualOrder, false);

						// ImportVirtualOrder should fix the ui, but for safety we call ValidateChildren here

						bool valid = true;
						voItem.FrmOrder.ValidateFields(ref valid);
						voItem.FrmOrder.ValidateChildren();
						voItem.UpdateValues();
						voItem.UpdateStatus();
					}
					catch (Exception ex)
					{
						Log.Exception("Erro validando controles do form da instância de multi-edição", ex);
					}
				}
			}
			} catch (Exception ex)
            {
                if (voItem != null)
				{
					voItem.FrmValidationError = string.Format("{0}. Row #{1}. {2}", Resources.ErrorShowingForm, row.Table.Rows.IndexOf(row)+1, ex.Message);
				}
            }
		}
		
		/// <summary>
		/// Restores the merged base order into the master form and shows it in the shared panel.
		/// </summary>
		public void ShowBaseForm()
		{
			_frmOrder.ImportVirtualOrder(_baseVo, false);
			
			UpdateAccountTypes();
			
			_frmOrderPanel.Control = _frmOrder;
			
			try
			{
				_frmOrder.ValidateChildren();
			} catch (Exception ex)
			{
				Log.Exception("Erro validando controles do form principal de multi-edição", ex);
			}
			
		}
		
		/// <summary>
		/// ORs the exchange types over all row forms. Example: one BVSP row and one BMF row set
		/// both flags on the master. Rows without a form are skipped.
		/// </summary>
		public void UpdateAccountTypes()
		{
			// Separa controles de conta para POP/PUP versus cota normal
			bool hasBvsp = false;
			bool hasBmf = false;
			foreach (VoMultiEditItem item in _items)
			{
				if (item.FrmOrder != null)
				{
					OrderFormUtils utils = item.FrmOrder.ActiveOrderForm.OrderUtils;
					bool isBvsp, isBmf;
					utils.GetSymbolTypesExchanges(out isBvsp, out isBmf);
					
					if (isBvsp)
						hasBvsp = true;
					
					if (isBmf)
						hasBmf = true;
				}
			}
			_frmOrder.ActiveOrderForm.OrderUtils.ForceHasBvsp = hasBvsp;
			_frmOrder.ActiveOrderForm.OrderUtils.ForceHasBmf = hasBmf;
		}
		
		internal VoMultiEditItem GetVoItem(DataRow row)
		{
			// The UserData column holds the item that CreateNewVoItem stored. DBNull returns null
			// and fails a Debug assertion.
			object obj = row["UserData"];
			if (obj != DBNull.Value)
				return (VoMultiEditItem) obj;
			
			Debug.Fail("Should not reach here");
			return null;
		}
		
		internal VoMultiEditItem GetVoItem(int rowIndex)
		{
			// Positional access into _items, which shifts when Execute or RemoveItem removes
			// items.
			return _items[rowIndex];
		}
		
		public IMultiEdit GetItem(DataRow row)
		{
			return GetVoItem(row);
		}
		
		public void SetMasterControlEnabled(string name, string text, bool enabled)
		{
			// note: not syncronous thread because it's lower prority
			if (_frmOrder != null)
				_frmOrder.EnableControl(name, text, enabled);
		}
		
		public void ClearValidation(string name)
		{
			// Clears validation errors on the master controls of every column with this name.
			if (_frmOrder.ActiveOrderForm == null)
				return;
			foreach (MultiEditColumn col in _frmMultiEdit.Columns)
			{
				if (col.Name != name)
					continue;
					
				if (col.Control != null)
				{
                   
					_frmOrder.ActiveOrderForm.ErrorValidator.ValidateSuccess(col.Control);

				}
			}
		}
		
		public void SetInstanceControlEnabled(DataRow dr, string name, string text, bool enabled)
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.SetInstanceControlEnabled()"))
			{
			// Scans the grid for the row bound to dr. A detached row is bound to no grid row, so
			// calls made while the rows are being built change nothing.
			foreach (DataGridViewRow row in _frmMultiEdit.Dtg.Rows)
			{
				if (row.DataBoundItem != null && ((DataRowView) row.DataBoundItem).Row == dr)
				{
					if (!enabled)
					{
						DataGridViewCell cell = row.Cells[name];
						cell.ReadOnly = true;
						cell.Style.BackColor = Color.Gainsboro;
					}
					else
					{
						DataGridViewCell cell = row.Cells[name];
						cell.ReadOnly = false;
						cell.Style.BackColor = cell.InheritedStyle.BackColor;
					}
				}
			}
			}
		}

        /// <summary>
        /// Builds a hidden, embedded order form for one row and registers the item while form
        /// self-updates are locked. Loads or imports the order, then sets the loaded or new state,
        /// validates, and copies until-end-of-day and start/end times from the master.
        /// </summary>
        internal VoMultiEditItem CreateNewVoItem(DataRow dr, VirtualOrder vo, UiStrategy strat, bool loaded, bool isChildItem, int index)
        {
			// Criar um novo FrmOrder para receber os novos valores de VirtualOrder
			FrmOrder frmOrder = new FrmOrder(_context, false);

			VoMultiEditItem voItem;
			IOrderForm iOrderForm;
            // Trava updates iniciais para evitar atualizações constantes que tornam lenta essa operação.
            // Essas atualizações seriam desnecessárias pois a primeira VO será sobreescrita pelo ImportVo.
			using (frmOrder.CreateSelfUpdateLock(true))
			{
				frmOrder.SuspendLayout();
				frmOrder.Visible = false;
				frmOrder.ExecuteEnabled = false;
				frmOrder.CloseOnExecute = false;
				frmOrder.TopLevel = false;
				frmOrder.Dock = DockStyle.Fill;
				frmOrder.ExecuteEnabled = false;
				frmOrder.ForceEarlyInitMultiEdit = ForceEarlyInitMultiEdit;

				frmOrder.Padding = new Padding(0);
				frmOrder.Margin = new Padding(0);
				frmOrder.FormBorderStyle = FormBorderStyle.None;
				frmOrder.DebugName = frmOrder.DebugName + ".m" + index;
                // Passes on the handling instruction the master got when the user answered Yes in
                // CheckRemoveOrderId.
                if (FrmOrder.OrigHandlInst != HandlInst.None)
                    frmOrder.OrigHandlInst = FrmOrder.OrigHandlInst;

				// Registers the item and links the row before the order's values are loaded into
				// the form.
				voItem = CreateNewVoItem(dr, vo, frmOrder, strat, loaded, isChildItem);

				if (loaded)
				{
					// Space-separated control names assigned to the order before it is loaded.
					vo.InterfaceInvisibleControls =
						"FinancialLimit MaxReplacement ShortLegTol MaxVolumeParticipation FirstTradeAsLimPrice " +
							"PriceLimit PxAdder PxUnderlyingAdder RespectBookDepth " +
							"Proclaim OnlyTopOffer ProclaimExtraOrder KeepExtraOrder NotCancelProclaimOffer SpreadTwapEfafectHc MaintainPrice SuspendTime PriceLimitInv";
					frmOrder.LoadVirtualOrder(vo, strat);
				}
				else
				{
					frmOrder.ImportVirtualOrder(vo, strat, loaded);
					frmOrder.NewVirtualOrder();
				}

				iOrderForm = frmOrder.ActiveOrderForm;
				// Only the first row loads the interface-invisible controls.
				if (iOrderForm != null && index == 0)
				{
					// Unifica os campos que não estão no field chooser e exibe-os (ex: PriceReference [Market Order], MarketSegmentID[Sor], ExecType[Futpg])
					iOrderForm.LoadInterfaceInvisibleControls();
				}
				

				Log.Trace("VoMultiEditItem.CreateNewVoItem - New item created");
                frmOrder.ResumeLayout();
				// The form is attached to the item before UpdateValues and UpdateStatus, which
				// read from it.
				voItem.FrmOrder = frmOrder;
				voItem.UpdateValues();
				voItem.UpdateStatus();
			}

			if (loaded)
			{
				using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ActiveOrderForm.SetVirtualOrderLoaded()"))
				{
					frmOrder.ActiveOrderForm.SetVirtualOrderLoaded(vo);
				}
			}
			else
			{
				using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmOrder.ActiveOrderForm.NewVirtualOrder()"))
				{
					frmOrder.ActiveOrderForm.NewVirtualOrder();
				}
			}

			bool v;
			// The validity result is not used afterwards, and validation exceptions are only
			// logged.
			try
			{	
				v = true;
				frmOrder.ValidateFields(ref v);
			}
			catch(Exception ex)
			{ 
				Log.Exception("Erro validando controles do form de uma nova instância de multi-edição", ex);
			}

			IOrderForm iOrderFormCreated = frmOrder.ActiveOrderForm;
            if (iOrderFormCreated != null)
            {
                bool isUntilEndOfDay = true;
                // An editable EndTime column switches until-end-of-day off on both the row and the
                // master. Otherwise the row copies the master's flag.
                if (!_frmMultiEdit.GetColumnEditable("EndTime", false))
                {
                    if (_frmOrder.ActiveOrderForm != null)
                        isUntilEndOfDay = _frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate.IsUntilEndOfDay;
                }
                else
                {
                    isUntilEndOfDay = false;
                    if (_frmOrder.ActiveOrderForm != null)
                    {
                        TimeUpdate timeUpdateOrig = _frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate;
                        if (timeUpdateOrig.IsUntilEndOfDay)
                            timeUpdateOrig.IsUntilEndOfDay = false;
                    }
                }
                iOrderFormCreated.OrderUtils.TimeUpdate.IsUntilEndOfDay = isUntilEndOfDay;

                // For a replacing edit the row keeps its own times. Otherwise the master's times
                // are copied when they are not DateTime.MinValue.
                bool isBasketOrig = _frmOrder.IsReplacing;
                frmOrder.ActiveOrderForm = iOrderFormCreated;
                if (_frmOrder.ActiveOrderForm.StartTime != DateTime.MinValue && !isBasketOrig)
                    frmOrder.ActiveOrderForm.StartTime = _frmOrder.ActiveOrderForm.StartTime;
                if (_frmOrder.ActiveOrderForm.EndTime != DateTime.MinValue && !isBasketOrig)
                    frmOrder.ActiveOrderForm.EndTime = _frmOrder.ActiveOrderForm.EndTime;

                frmOrder.CopyMultiEditExtraParamsFrom(_frmOrder);
            }
			
			return voItem;
		}
		
		public IMultiEdit CreateNewItem(VirtualOrder vo, FrmOrder frmOrder, UiStrategy strat, bool loaded, int index)
		{
			// create new datarow
			DataRow dr = _frmMultiEdit.DataTable.NewRow();
			IMultiEdit item = CreateNewVoItem(dr, vo, strat, loaded, true, index);
			return item;
		}

		// Usado no Spread
		public IMultiEdit CreateNewItem(DataRow dr, VirtualOrder vo, bool loaded, int index)
		{
			// Uses the base order's strategy. It falls back to _baseStrat when that strategy is
			// None, or when the base order reads as MarketOnReserved but the base strategy is
			// MarketOnClose.
			UiStrategy strat = Utils.GetUiStrategy(_baseVo);
			if (strat == UiStrategy.None || (_baseStrat == UiStrategy.MarketOnClose && strat == UiStrategy.MarketOnReserved))
			{
				if (_baseStrat == UiStrategy.None)
				{
					Log.Error("Could not infer UiStraegy from VO: {0}", _baseVo);
				}
				
				strat = _baseStrat;
			}
			
			IMultiEdit item = CreateNewVoItem(dr, vo, strat, loaded, true, index);
			return item;
		}

		public IMultiEdit CreateNewItem(DataRow dr, int index)
		{
			UiStrategy strat = Utils.GetUiStrategy(_baseVo);
			if (strat == UiStrategy.None || (_baseStrat == UiStrategy.MarketOnClose && strat == UiStrategy.MarketOnReserved))
			{
				if (_baseStrat == UiStrategy.None)
				{
					Log.Error("Could not infer UiStraegy from VO: {0}", _baseVo);
				}

				strat = _baseStrat;
			}


			// Builds an unloaded row from the base order. For MarketOnClose it copies the master's
			// AutoStartTime to the new row.
			VoMultiEditItem item = CreateNewVoItem(dr, _baseVo, strat, false, true, index);
			if (strat == UiStrategy.MarketOnClose && _frmOrder != null && _frmOrder.ActiveOrderForm != null && _frmOrder.ActiveOrderForm.OrderUtils != null && _frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate != null &&
				item.FrmOrder.ActiveOrderForm != null && item.FrmOrder.ActiveOrderForm.OrderUtils != null && item.FrmOrder.ActiveOrderForm.OrderUtils.TimeUpdate != null)
			{
				TimeUpdate timeUpdateOrig = _frmOrder.ActiveOrderForm.OrderUtils.TimeUpdate;
				TimeUpdate timeUpdateChild = item.FrmOrder.ActiveOrderForm.OrderUtils.TimeUpdate;

				timeUpdateChild.AutoStartTime = timeUpdateOrig.AutoStartTime;
			}
			return item;
		}

        
		#region Demo/Live and Edit/New control stuff
				
		[Obsolete("Use MultiEdit instead")]
		public void BeforeInsertItems()
		{
			_frmOrder.UiSelfUpdates = false;
			
			VirtualOrder vo = _frmOrder.BuildVirtualOrder(ExportOptions.None);
			_baseVo = vo;
			
			// Holds the order, security, subscription and strategy-value locks together until
			// disposed.
			_activeLock = Safe.LockMulti(
				DataManager.VirtualOrders,
				DataManager.VirtualOrders.SyncRoot,
				FeedDataMngr.SecuritiesSyncRoot,
				FeedDataMngr.SubscriptionManager.SyncRoot,
				StrategyValueManager.Instance.SyncRoot);
		}
		
		[Obsolete("Use MultiEdit instead")]
		public void AfterInsertItems()
		{
			// Disposes and clears the lock, then adds every still-detached row to the table in
			// _items order.
			if (_activeLock != null)
			{
				_activeLock.Dispose();
				_activeLock = null;
			}
			
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.CreateNewVoItem() - _frmMultiEdit.DataTable.Rows.Add"))
			{
		 	foreach (VoMultiEditItem item in _items)
		 	{
		 		if (item.DataRow.RowState == DataRowState.Detached)
		 			_frmMultiEdit.DataTable.Rows.Add(item.DataRow);
		 	}
			}
			
			
			_frmMultiEdit.AfterInsertItems();
		}
		
		public bool GetColumnEditable(string name, bool valueIfNotFound)
		{
			return _frmMultiEdit.GetColumnEditable(name, valueIfNotFound);
		}
		#endregion
		
		/// <summary>
		/// The first order sets the strategy and starts the merge. Each later order must have an
		/// equal strategy, otherwise a message is shown and null is returned. After each merge the
		/// symbol list is padded with MULTIPLE up to the longest count seen. Example: counts 2 then
		/// 3, merged to 1, padded to 3. Empty input returns null.
		/// </summary>
		internal static VirtualOrder IntersectVos(IEnumerable<VirtualOrder> vos, out UiStrategy strat)
		{
			strat = UiStrategy.None;
			
			VirtualOrder intersected = null;
			int maxSymbols = 0;
			
			foreach (VirtualOrder vo in vos)
			{
				if (intersected != null)
				{
					UiStrategy voStrat = Utils.GetUiStrategy(vo);
					if (!Utils.AreEqual(voStrat, strat))
					{
						string msg = string.Format("Impossível realizar a edição múltipla das ordens de alg. selecionadas. Estatégias incompatíveis: '{0}' e '{1}'.", 
						                           Utils.GetStrategyName(strat), Utils.GetStrategyName(voStrat));
						MessageBox.Show(FrmMain.Instance, msg, "Estratégias inconsistentes", MessageBoxButtons.OK, MessageBoxIcon.Error);
						Log.Error(msg);
						
						return null;
					}
					
					if (maxSymbols < vo.Symbols.Count())
						maxSymbols = vo.Symbols.Count();
					
					intersected = VirtualOrder.Intersect(intersected, vo);
					while (intersected.Symbols.Count < maxSymbols)
						intersected.Symbols.Add(MULTIPLE);
				}
				else
				{
					intersected = vo;
					strat = Utils.GetUiStrategy(vo);
					maxSymbols = vo.Symbols.Count();
				}
			}
			
			return intersected;
		}
		
		void ForceToAssignRobotIdOnFrmOrder(VoMultiEditItem item)
		{
			var robots = DataManager.Robots;
			
			PermissionSet perms = _context.Get<PermissionSet>();
			var multipleRobotIdEnabled = perms.Has("Interface.Robot.MultipleRobotIds.Enabled");
			// Enabled only with more than one robot, the multiple-robot-id permission, robot id
			// enabled on the form, and a non-empty RobotID in the row.
			var toggle = robots.Count > 1
				&& multipleRobotIdEnabled
				&& item.FrmOrder.RobotIdEnabled
				&& !String.IsNullOrEmpty(item.DataRow["RobotID"].ToString());
			item.FrmOrder.ForceToAssignRobotID = toggle;
		}
		
		IEnumerable<string> GetSymbols(IEnumerable<VirtualOrder> vos)
		{
			// Distinct symbols across all the orders.
			DictionarySet<string> set = new DictionarySet<string>();
			
			foreach (VirtualOrder vo in vos)
			{
				foreach(string symbol in vo.Symbols)
				{
					set.Set(symbol);
				}
			}
			
			return set;
		}

		private string GenerateClOrdIdId(string clOrdId)
		{
			// Reuses the group of the existing ClOrdID when DataManager knows it. A result of -1
			// falls back to _group, and a new group is generated only if the result is still -1.
			int groupId = DataManager.GetClOrdIdGroupId(clOrdId);
			if (groupId == -1)
				groupId = _group;
			if (groupId == -1)
				groupId = DataManager.GenerateNewGroupId();

			return DataManager.GenerateGroupedClOrdId(_clOrdIdAction, groupId);
		}

		private void OnVirtualOrder(object sender, EFMsgs.EFVirtualOrderMsg msg)
		{
			VirtualOrder vo = msg.VirtualOrder;

			// Messages without a ClOrdID, or with one that Execute did not register, are ignored.
			if (string.IsNullOrEmpty(vo.ClOrdID))
				return;

			VoMultiEditItem item;
			lock (_pendingExecuteItems)
			{
				bool found = _pendingExecuteItems.TryGetValue(vo.ClOrdID, out item);
				if (!found)
					return;
			}

			DataRow row = item.DataRow;

			// Expired marks the row as an error, with the rejection text placed before the row's
			// previous status. Any other status marks it Complete. The entry stays registered, so
			// later messages update the row again.
			if (vo.Status != VirtualOrderStatus.Expired)
			{
				_frmMultiEdit.SetStatus(row, null, FrmMultiEdit.StatusLevel.Complete);
			}
			else
			{
				_frmMultiEdit.SetStatus(row, string.Format("Alteração rejeitada ({0}). {1}", vo.ErrorDescription, _frmMultiEdit.GetStatus(row)), FrmMultiEdit.StatusLevel.Error);
			}
		}

		VoMultiEditItem CreateNewVoItem(DataRow dr, VirtualOrder vo, FrmOrder frmOrder2, UiStrategy strat, bool loaded, bool isChildItem)
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "VoMultiEdit.CreateNewVoItem()"))
			{
				// Wires one item to its row and form: the row's UserData points to the item, the
				// item's Index is its future list position, and the form's warnings and value
				// updates report back here.
				VoMultiEditItem voItem = new VoMultiEditItem(isChildItem);
				voItem.VirtualOrder = vo;
				voItem.Group = this;
				voItem.DisableUpdates = true;

				voItem.ValueUpdated += ItemValueUpdated;
				frmOrder2.MultiEdit = voItem;

				dr["UserData"] = voItem;

				voItem.DataRow = dr;
				voItem.Index = _items.Count;

				frmOrder2.FormBorderStyle = FormBorderStyle.None;
				
				UcWarning warning = frmOrder2.UcWarning;
				warning.Updated += OnWarningUpdated;
				warning.IgnoredOnGroupUpdated += OnWarningIgnoredOnGroupUpdated;
				
				_items.Add(voItem);

				//set controls non-editable if not enabled
				foreach (MultiEditColumn col in voItem.Columns)
				{
					// Columns whose master control is disabled are made read-only for this row.
					if (!col.Control.Enabled)
						SetInstanceControlEnabled(dr, col.Name, null, false);
				}

				return voItem;
			}
		}

		void OnWarningUpdated()
		{
		}

		/// <summary>
		/// When a warning is ignored for the group, every row form refreshes its warning data.
		/// </summary>
		void OnWarningIgnoredOnGroupUpdated(object sender)
		{
			foreach (VoMultiEditItem item in _items)
			{
				item.FrmOrder.UcWarning.UpdateData();
			}
		}

		void ItemValueUpdated(object sender, MultiEditColumn mec)
		{
			// Edits are ignored until the master form is initialized, during grid self-updates,
			// and while DisableColumnShow is locked.
			if (!_frmOrder.Initialized || _frmMultiEdit.SelfUpdate || _disableColumnShow.Locked)
				return;

			if (!_frmMultiEdit.Dtg.Columns.Contains(mec.Name))
			{
				Log.Error("Multiedit colum '{0}' not found.", mec.Name);
				return;
			}
			
			DataGridViewColumn dc = _frmMultiEdit.Dtg.Columns[mec.Name];

			// a contar da edição do campo em multi-edit, re-habilita a coluna mesmo se ela fica inválida
			if (!mec.Editable && _frmMultiEdit.EnableColumnsOnDivergingValues)
			{
				mec.Editable = true;
				dc.Visible = true;
			}
		}
	}
}
