/*
 * Imports rows for the investment portfolio update strategy by overriding hooks of
 * VirtualOrderImporter. A row with both a coefficient and a client account opens a new virtual
 * order, and the ref parameter of CheckCreateNewVo carries the current order from one row to the
 * next. Each row adds one max volume participation, and CheckVo checks that an order's
 * participations add up to an allowed total. The instructions text shows the expected layout with
 * a sample.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Data;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class PortfolioUpdateVoImporter : VirtualOrderImporter
    {
        public PortfolioUpdateVoImporter(IRegistry context, FrmImport frmImport)
            : base(context, frmImport)
        {
        }

        public override string GetImportInstructions()
        {
            string price = Utils.FromControlText(Resources.Price), clientAccount = Resources.ClientAccount, cashInvestmentWithdrawAbrev = Resources.CashInvestmentWithdrawAbrev8;
            // Each sample ticket starts with a line that carries the cash amount and the account.
            // The lines after it give only the symbol, quantity, an optional price and a target
            // percentage, and these percentages add up to 100 per ticket, for example 45 + 30 +
            // 25.
            string fields = Resources.Symbol + @"     " + Resources.Quantity4 + @"   "
                           + price + @"   " + Resources.TargetPercentage6 + @"   "
                           + cashInvestmentWithdrawAbrev + @"   " + clientAccount + Environment.NewLine +
                           @"PETR4    200                45            300,45                  1234" + Environment.NewLine +
                           @"PETR3    300                30" + Environment.NewLine +
                           @"VALE3    400    65,43   25" + Environment.NewLine +
                           @"PETR4    200                10            400,56                  1235" + Environment.NewLine +
                           @"PETR3    300    23,45   20" + Environment.NewLine +
                           @"VALE3    400                30" + Environment.NewLine +
                           @"ITUB4    500                40" + Environment.NewLine +
                           @"PETR4    200                30            500,65                  1236" + Environment.NewLine +
                           @"PETR3    300                25" + Environment.NewLine +
                           @"VALE3    400                20" + Environment.NewLine +
                           @"ITUB4    500    24,56   15" + Environment.NewLine +
                           @"B3SA3    600                5" + Environment.NewLine +
                           @"IRBR3    700                5";

            // For the en-US import culture, every comma in the text becomes a dot, including any
            // in the header, so a sample decimal reads 300.45 instead of 300,45.
            if (Config.User.ImportCultureInfo == "en-US")
                fields = fields.Replace(",", ".");

            return string.Format(Resources.FieldsXAreOptional, "'" + price + "' " + Resources.And + " '" + clientAccount + "'") + " " +
                   string.Format(Resources.OnlyIncludeXOnFirstLineOfNewTicket, "'" + cashInvestmentWithdrawAbrev + "' " + Resources.And + " '" + clientAccount + "'") + " " +
                   string.Format(Resources.ToImportAX0UseThisFormat, Utils.GetStrategyName(StrategyAlgorithm.InvestmentPortfolioUpdate)) + Environment.NewLine + Environment.NewLine + fields;
        }

        /// <summary>
        /// Decides from a row's coefficient, client account and time fields whether the row starts
        /// a new order in vo. It returns false only when the row lacks both coefficient and
        /// account, has no flagged time, and vo is already set. Every other path returns true, even
        /// after it has appended errors.
        /// </summary>
        protected override bool CheckCreateNewVo(ref VirtualOrder vo, int rowIndex, DataRow importedRow, SeparatorStringBuilder sbErrors)
        {
            var hasCoefficient = !IsNullOrEmpty(importedRow, FrmImport.Columns.Coefficient.ToString());
            var hasClientAccount = !IsNullOrEmpty(importedRow, FrmImport.Columns.ClientAccount.ToString());
            var hasStartTime = !IsNullOrEmpty(importedRow, FrmImport.Columns.StartTime.ToString());
            var hasEndTime = !IsNullOrEmpty(importedRow, FrmImport.Columns.EndTime.ToString());

            var startTimeAvailable = _frmImport.GetEnabledColumn(FrmImport.Columns.StartTime, 0);
            var endTimeAvailable = _frmImport.GetEnabledColumn(FrmImport.Columns.EndTime, 0);

            // When the ClientAccount column is disabled, account presence copies coefficient
            // presence, so a coefficient alone opens an order and the one-without-the-other error
            // cannot occur.
            if (!_frmImport.GetEnabledColumn(FrmImport.Columns.ClientAccount, 0))
                hasClientAccount = hasCoefficient;

            // With neither field filled, a start or end time on the row is reported, because those
            // times go with the coefficient.
            if (!hasCoefficient && !hasClientAccount)
            {
                if (hasStartTime && startTimeAvailable)
                    sbErrors.AppendFormat(Resources.FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2, 
                        _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()),
                        _frmImport.GetColumnName(FrmImport.Columns.StartTime.ToString()), rowIndex + 1);
                else
                if (hasEndTime && endTimeAvailable)
                    sbErrors.AppendFormat(Resources.FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2,
                        _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()),
                        _frmImport.GetColumnName(FrmImport.Columns.EndTime.ToString()), rowIndex + 1);
                else
                {
                    // If an order is already open, this row just continues it. Only a row with no
                    // order yet gets the error that both fields are required.
                    if (vo != null)
                        return false;

                    sbErrors.AppendFormat(Resources.FieldsX0AndX1AreRequiredOnRowX2, 
                        _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()),
                        _frmImport.GetColumnName(FrmImport.Columns.ClientAccount.ToString()),
                        rowIndex + 1);
                }
            } 
            else
            if (hasCoefficient && hasClientAccount)
            {
                if (!hasStartTime && startTimeAvailable)
                    sbErrors.AppendFormat(Resources.FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2,
                        _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()),
                        _frmImport.GetColumnName(FrmImport.Columns.StartTime.ToString()), rowIndex + 1);
                else
                if (!hasEndTime && endTimeAvailable)
                    sbErrors.AppendFormat(Resources.FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2,
                        _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()),
                        _frmImport.GetColumnName(FrmImport.Columns.EndTime.ToString()), rowIndex + 1);
                else
                {
                    // The new order replaces the caller's order through ref; InitVoFields receives
                    // true only for row 0.
                    vo = new VirtualOrder();
                    InitVoFields(vo, (rowIndex == 0));
                }
            } 
            else
            sbErrors.AppendFormat(Resources.FieldsX0ShouldBeFilledIfX1IsFilledOnLineX2,
                _frmImport.GetColumnName(FrmImport.Columns.Coefficient.ToString()), 
                _frmImport.GetColumnName(FrmImport.Columns.ClientAccount.ToString()), rowIndex + 1);

            // Makes sure an order exists after every error path. For example, a first row missing
            // both fields logs the "required" error and still gets a fresh order initialised with
            // true.
            if (vo == null)
            {
                vo = new VirtualOrder();
                InitVoFields(vo, true);
            }

            return true;
        }

        /// <summary>
        /// Sums the order's participations. Protocol 101 or later accepts any total from 0 to 100,
        /// within 0.001. Older protocols accept only 0 or 100, within 0.00001, so a total of 60
        /// passes under the new protocol and fails under the old one.
        /// </summary>
        protected override void CheckVo(VirtualOrder vo, int rowIndex, SeparatorStringBuilder sbErrors)
        {
            var maxVolumeTotal = 0.0;

            for (var i = 0; i < vo.MaxVolumeParticipations.Count; i++)
                maxVolumeTotal += vo.MaxVolumeParticipations[i];

            if (ClientManager.RobotClient.ProtocolVersion >= 101)
            {
                if (maxVolumeTotal < -0.001 || maxVolumeTotal > 100.001)
                    sbErrors.AppendFormat(Resources.ParticSumX0TerminatedOnLineX1ShouldBeBetween0Or100, maxVolumeTotal, rowIndex);
            }
            else if (Math.Abs(maxVolumeTotal) > 0.00001 && Math.Abs(maxVolumeTotal - 100) > 0.00001)
                sbErrors.AppendFormat(Resources.ParticSumX0TerminatedOnLineX1ShouldSum0Or100, maxVolumeTotal, rowIndex);
        }

        /// <summary>
        /// Reads the index-0 column whatever i is and adds one entry per call. An empty cell adds
        /// 0, which leaves CheckVo's sum unchanged. The double cast requires the cell to hold a
        /// double.
        /// </summary>
        protected override void ImportMaxVolumeParticipation(VirtualOrder vo, FrmImport.OrderType orderType, DataRow importedRow, FrmImport frm, int i)
        {
            if (importedRow["MaxVolumeParticipation0"] != DBNull.Value)
                vo.MaxVolumeParticipations.Add((float)(double)importedRow["MaxVolumeParticipation0"]);
            else
                vo.MaxVolumeParticipations.Add(0f);
        }

        /// <summary>
        /// After the base import, if the configured FinPercentAdder is double.MinValue and the row
        /// has a coefficient, the value in DifferenceTol moves to FinPercentAdder and DifferenceTol
        /// is reset to 0. The copy must happen before the reset.
        /// </summary>
        protected override void ImportCoefficient(DataRow importedRow, VirtualOrder confVo, VirtualOrder vo)
        {
            base.ImportCoefficient(importedRow, confVo, vo);

            if (confVo.FinPercentAdder == double.MinValue && importedRow["Coefficient"] != DBNull.Value)
            {
                vo.FinPercentAdder = vo.DifferenceTol;
                vo.DifferenceTol = 0;
            }
        }
    }
}
