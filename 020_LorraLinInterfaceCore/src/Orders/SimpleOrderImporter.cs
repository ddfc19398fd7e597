using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Fix;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Broker;
using Telerik.WinControls.UI;
using LorraLin.ClientServer;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// Sends the imported grid rows as a basket through BasketSender. Each row is removed once an
    /// execution report confirms the order built from it.
    /// </summary>
    public class SimpleOrderImporter : IOrderImporter
    {
        #region Private fields
        FrmImport _frmImport;

        IRegistry _context;
        BasketSender _basketSender;

        #endregion

        #region Const

        public SimpleOrderImporter(IRegistry context)
        {
            _context = context;

            _basketSender = new BasketSender(_context);
            _basketSender.KeepSubscriptions = true;

        }

        #endregion

        #region Properties

        /// <summary>
        /// Dados do basket que serão enviados.
        /// </summary>
        public string BasketSymbol
        {
            get { return _basketSender.BasketSymbol; }
            set { _basketSender.BasketSymbol = value; }
        }
	
        internal BasketSender BasketSender
        {
            get { return _basketSender; }
            set { _basketSender = value; }
        }

        /// <summary>
        /// Textual representations of captured errors.
        /// </summary>
        public string ErrorMessages
        {
            get { return _basketSender.ErrorMessages; }
        }

        /// <summary>
        /// Número de ordens que ainda aguardam confirmação ou recusa.
        /// </summary>
        public int NumPendingOrders
        {
            // Always 0, and the import dialog is never held open waiting for confirmations.
            get { return 0; }
        }

        public bool KeepImportDialogUntilImportIsConfirmed
        {
            get { return false; } 
        }

        #endregion

        #region Import Interface

        /// <summary>
        /// Importa os valores já processados na janela de importação.
        /// </summary>
        public bool Import(FrmImport frm)
        {
            return Import(frm, null);
        }

        /// <summary>
        /// Importa os valores já processados na janela de importação.
        /// </summary>
        public bool Import(FrmImport frm, object reference)
        {
            LorraLin.Logging.Log.Trace("OrderImporter.Import( frm.CurrentPriceType={0} )", frm.CurrentPriceType);

            // Verificando se é simulação.
            if (_basketSender.BasketOrder == null) {
                // A new basket order is built only when none is set yet, so the send below always
                // has one.
                _basketSender.BasketOrder = _basketSender.BuildBasketOrder();
            }

            // Fazendo configurações finais e enviando.
            ConfigureBasketSender(frm);

            FixReceiver rec = ClientManager.RobotClient.FixReceiver;
            // Removing before adding keeps exactly one subscription when Import runs several times
            // on the same instance. Otherwise each report would be handled once per earlier
            // import.
            rec.ExecutionReport -= OnExecutionReport;
            rec.ExecutionReport += OnExecutionReport;

            bool imported = _basketSender.SendLastSimulationOrBuildAndSend(frm.ImportedValues);
            if (!imported) {
                // Nothing was sent, so no report will come for this importer.
                rec.ExecutionReport -= OnExecutionReport;
                MessageBox.Show(FrmMain.Instance, "Não foi possível importar basket." + Environment.NewLine + Environment.NewLine + _basketSender.ErrorMessages, "Erro importando basket", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }

            // Cleared after every attempt, whether or not it succeeded, so the next Import builds
            // a fresh basket order.
            _basketSender.BasketOrder = null;

            return imported;
        }

        #endregion

        #region Simulate Interface

        /// <summary>
        /// Faz o mesmo que Import, exceto que não realmente envia a operação para o sistema.
        /// É utilizado para possibilitar o desenvolvimento de importadores que precisam
        /// simular localmente os resultados de uma operação para a aplicação funcionar
        /// corretamente.
        /// 
        /// Retorna true caso especificado que o dados retornados são simulados e que o
        /// formulário de importação deve continuar aberto.
        /// 
        /// Retorna false caso especificado que os dados retornados não são simulados
        /// e que o formulário de importação pode ser fechado.
        /// </summary>
        public bool Simulate(FrmImport frm, object reference)
        {
            ConfigureBasketSender(frm);

            List<IOrder> pendingOrders = new List<IOrder>();
            // Orders carry their source DataRow in UserData, and that is how they are matched back
            // to grid rows below.
            IList<LorraLin.InterfaceServer.Core.IOrder> orders = _basketSender.Build(frm.ImportedValues, pendingOrders);

            // Obtendo preço limite também para modo produção sem ser pelo preço.
                if (_basketSender.PriceType != PriceType.Manual) {
                // Each row gets the price of the order built from it as PriceLimit. The cell is
                // set to DBNull when no order matches the row or the matching order has no price.
                foreach (DataRow dr in frm.ImportedValues.Rows) {
                    IOrder eqOrder = null;
                    if (orders != null) {
                        foreach (IOrder ord in orders) {
                            if (ReferenceEquals(((LorraLin.Broker.IOrder)ord).UserData, dr)) {
                                eqOrder = ord;
                            }
                        }
                    }

                    if (eqOrder == null) {
                        dr["PriceLimit"] = DBNull.Value;
                        continue;
                    }
                    
                    if (eqOrder.Price.HasValue) {
                        dr["PriceLimit"] = eqOrder.Price.Value;
                    }
                    else {
                        dr["PriceLimit"] = DBNull.Value;
                    }
                }
            }

            // Always false, meaning the data is not simulated and the form may be closed.
            return false;
        }
        #endregion

        public ContextMenuStrip BuildContextMenu()
        {
            return null;
        }

        /// <summary>
        /// After this, confirmations no longer remove rows from the grid.
        /// </summary>
        public void Close()
        {
            FixReceiver rec = ClientManager.RobotClient.FixReceiver;
            rec.ExecutionReport -= OnExecutionReport;
        }

        #region Private methods


        private bool ConfigureBasketSender(FrmImport frm)
        {
            // Kept so that OnExecutionReport removes rows from this form's grid.
            _frmImport = frm;

            TradingClient tc = frm.CmbClientAccount.SelectedClient;
            // Without a selected client, the error is shown on the account box and only rows
            // with their own account can be sent. Otherwise any earlier error is cleared.
            if (tc == null) {
                frm.ErrorProvider.SetError(frm.CmbClientAccount, "Informe a conta do cliente");
            }
            else {
                frm.ErrorProvider.SetError(frm.CmbClientAccount, null);
            }

            _basketSender.Client = tc;
            _basketSender.Price = frm.Price;
            _basketSender.PriceType = frm.CurrentPriceType;

            return tc != null;
        }

        private void OnExecutionReport(object sender, MessageEventArgs<IExecutionReport> e)
        {
            if (e.Message == null) {
                throw new NullReferenceException("e.Message can't be null on OrderImporter.OnExecutionReport()");
            }
            if (e.Message.FieldSet == null) {
                throw new NullReferenceException("e.Message.FieldSet can't be null on OrderImporter.OnExecutionReport()");
            }

            IExecutionReport msg = e.Message;

            OrdStatus status = msg.OrdStatus;
            // Only New, PartiallyFilled and Filled count as confirmation. Any other status leaves
            // the row in the grid.
            switch (status) {
                case OrdStatus.New:
                case OrdStatus.PartiallyFilled:
                case OrdStatus.Filled:
                break;
                default:
                    return;
            }

            if (_basketSender == null)
                throw new NullReferenceException("_basketSender can't be null on OrderImporter.OnExecutionReport()");
            if (_basketSender.Orders == null)
                throw new NullReferenceException("_basketSender.Orders can't be null on OrderImporter.OnExecutionReport()");

            string id = msg.ClOrdID;

            // Buscando se o ExecReport é deste OrderImporter.
            IOrder fromThis = null;
            // Matched by ClOrdID, so reports for orders this importer did not send are ignored.
            foreach (IOrder o in _basketSender.Orders) {
                if (o == null)
                    throw new NullReferenceException("_basketSender.Orders[i] can't be null on OrderImporter.OnExecutionReport()");

                if (o.ClOrdID == id) {
                    fromThis = o;
                    break;
                }
            }

            if (fromThis == null) {
                // Checked first so the ClOrdID list is only formatted when debug logging is on.
                if (Log.HasDebug) {
                    Log.Debug("ExecutionReport (ClOrdID={0}) NOT found in expected orders list ({1} items): {2}", msg.ClOrdID, _basketSender.Orders.Count, Print.PrintEnumerable((from o in _basketSender.Orders select o.ClOrdID), ", "));
                }

                return;
            }
            else {
                if (Log.HasDebug) {
                    Log.Debug("ExecutionReport (ClOrdID={0}) FOUND in expected orders list ({1} items): {2}", msg.ClOrdID, _basketSender.Orders.Count, Print.PrintEnumerable((from o in _basketSender.Orders select o.ClOrdID), ", "));
                }
            }

            // Removendo da lista de ordens que aguardam execução.
            DataRow dr = ((LorraLin.Broker.IOrder)fromThis).UserData as DataRow;
            if (dr != null) {
                DataRowCollection rows = _frmImport.ImportedValues.Rows;
                // The search makes a repeated report harmless. For example, a Filled report
                // arriving after New finds its row already gone and removes nothing.
                for (int i = 0; i < rows.Count; i++) {
                    if (ReferenceEquals(rows[i], dr)) {
                        rows.Remove(dr);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
