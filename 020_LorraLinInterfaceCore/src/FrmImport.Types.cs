/*
 * Holds the nested types and constants of the FrmImport form: the kinds of order an import can
 * produce, the columns an imported row may carry, two portfolio sources, a column-and-index pair,
 * and two character sets for splitting and trimming text. Columns member names also act as text
 * keys, because importers read DataRow cells by names such as Columns.Coefficient.ToString().
 */
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    public partial class FrmImport : Form
    {
        public enum OrderType
        {
            None,

            /// <summary>
            /// Order sent to BI
            /// </summary>
            ChildOrder,

            /// <summary>
            /// Robot
            /// </summary>
            Directional,

            /// <summary>
            /// Swap
            /// </summary>
            Spread,

            Multileg,
            StopLoss,
            Cross,

            /// <summary>
            /// Atualizador de carteira/Mestre x Escravos
            /// </summary>
            PortfolioUpdate,
            SwingTrade,
            MarketMakerFuture,

            /// <summary>
            /// Carteira com custódia (pega a posição do custodiante)
            /// </summary>
            PortfolioUpdateCashAndCarry
        }

        /// <summary>
        /// Renaming a member changes the DataRow key built from its name, so importers that index
        /// rows by that string would no longer find their cells.
        /// </summary>
        public enum Columns
        {
            Symbol,
            Side,
            OrderQty,
            FinancialLim,
            Coefficient,
            PriceLimit,
            PriceInitOrderLossInc,
            OrderLossInc,
            ClientAccount,
            ClientAccount2,
            MaxVolumeParticipation,
            MinVolumeParticipation,
            BookDepth,
            MaxShow,
            BiOrderId,
            UserText,
            UserMemo,
            LastPriceMaxPercentVar,
            AskBidMaxPercentVar,
            MissLegQty,
            JumpQty,
            ReductionSendPx,
            ReductionTriggerPx,
            ReductionPerc,
            GainTriggerPx,
            GainSendPx,
            EntryTriggerPx,
            EntrySendPx,
            StopTriggerPx,
            StopSendPx,
            RevertTol,
            OnBehalfOfTrader,
            Coef2,
            MaxTimeSpan,
            SpreadStopTrigger,
            SpreadStopSend,
            PartialQty,
            MinQty,
            CrossMethod,
            StartTime,
            EndTime,
            EndDate,
            Issuer,
            Issuer1,
            ChangeInterval,
            HedgeSymbol,
            InvPriceLimit,
            RobotID,
            DivisionTol,
            Rate,
            PartialMissLegQty,
            SpreadCloseInterval,
            MaxReplacement,
            PartialQtys,
            MarketMakerCoefBuy,
            MarketMakerCoefSell

        }

        public enum PortfolioSource
        {
            Robot,
            Site
        }

        /// <summary>
        /// Pairs a column kind with an index, so a repeated column can be told apart by its
        /// position.
        /// </summary>
        public struct ColumnAndIndex
        {
            public Columns Column;
            public int Index;

            public ColumnAndIndex(Columns column, int index)
            {
                Column = column;
                Index = index;
            }

            /// <summary>
            /// Joins the column name and the index with a hyphen; for example, Coefficient with
            /// index 0 gives "Coefficient-0".
            /// </summary>
            public override string ToString() => string.Format("{0}-{1}", Column, Index);

        }

        /// <summary>
        /// The tab character is the only field separator.
        /// </summary>
        private static readonly char[] _fieldSeparators = new[] { '\t' };
        /// <summary>
        /// Carriage return and space, the characters meant to be removed from line ends.
        /// </summary>
        private static readonly char[] _trimEndChars = new[] { '\r', ' ' };

        public class CheckBoxTag 
        {
            public string CustomTitle;
        }
    }
}
