/*
 * Static helpers for the trading UI. They turn enum values from the IxnoZa structures,
 * LorraLin.Fix and UI strategy types into display labels or into each other, and they pick a price
 * from a StrategyValue quote by order side, falling back to other fields when one is zero. The
 * price helpers build on each other: GetPrice dispatches to GetBuyPrice, GetSellPrice or
 * GetLastPrice, and the GetLastPriceDouble overloads call GetLastPrice and then round to a tick
 * taken from FeedDataMngr or a StockInfo. Other members parse and format Portuguese durations,
 * pack colors into ints, render MultilevelStopwatch trees into one log message, copy selected
 * DataGridView cells to the clipboard and wrap MessageBox with logging. ShowLogView reads and
 * updates class fields that hold the log view's message filters and the last window given an
 * action menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using LorraLin.App;
using LorraLin.App.Fix;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core
{
    internal static partial class Utils
    {
        /// <summary>
        /// Builds the label from two resource strings, the security kind and the exchange
        /// abbreviation, joined by a space. For example, BvspOption gives Resources.Option + " " +
        /// Resources.BovespaExchangeAbrev4. An unlisted value is logged as an error and still
        /// returns text: its enum name followed by " (???)".
        /// </summary>
        public static string GetSymbolTypeName( SymbolType type )
        {
            switch( type )
            {
            case SymbolType.All:
                return Resources.All;
            case SymbolType.BvspStock:
                return Resources.Stock + " " + Resources.BovespaExchangeAbrev4;
            case SymbolType.BvspOption:
                return Resources.Option + " " + Resources.BovespaExchangeAbrev4;
            case SymbolType.BvspIndex:
                return Resources.IndexSecurity + " " + Resources.BovespaExchangeAbrev4;

            case SymbolType.BmfOption:
                return Resources.Option + " " + Resources.BmfExchangeAbrev4;
            case SymbolType.BmfFOption:
                return Resources.FutureOption + " " + Resources.BmfExchangeAbrev4;
            case SymbolType.BmfFut:
                return Resources.FutureSecurity + " " + Resources.BmfExchangeAbrev4;
            case SymbolType.BmfIndexFut:
                return Resources.IndexFutureSecurity + " " + Resources.BmfExchangeAbrev4;
            case SymbolType.BmfOther:
                return Resources.OtherSecurities + " " + Resources.BmfExchangeAbrev4;

            default:
                Log.Error( "Invalid SymbolType: " + type );
                return type + " (???)";
            }
        }


        /// <summary>
        /// Maps each status to a fixed short Portuguese label. OpeningPriceConsult and MarketOpened
        /// share the same label. Any status not listed falls back to its enum name, so the result
        /// is never null.
        /// </summary>
        public static string GetGroupStatusName( IxnoZa.Structures.QuotationGroupStatusTypes status )
        {
            switch( status )
            {
            case IxnoZa.Structures.QuotationGroupStatusTypes.AfterMarketClosedStart:
                return "Proc. Noturno";
            case IxnoZa.Structures.QuotationGroupStatusTypes.PromoterIntervention:
                return "Int. Promotor";
            case IxnoZa.Structures.QuotationGroupStatusTypes.MarketControllerIntervention:
                return "Int. Contr. Merc.";
            case IxnoZa.Structures.QuotationGroupStatusTypes.ClosingPriceConsult:
                return "Cons. Fin. Dia";
            case IxnoZa.Structures.QuotationGroupStatusTypes.OpeningPriceConsult:
            case IxnoZa.Structures.QuotationGroupStatusTypes.MarketOpened:
                return "Abertura";
            case IxnoZa.Structures.QuotationGroupStatusTypes.TradingSessionSuspention:
                return "After";
            case IxnoZa.Structures.QuotationGroupStatusTypes.Trading:
                return "Negociando";
            case IxnoZa.Structures.QuotationGroupStatusTypes.Unenabled:
                return "Impedido";
            case IxnoZa.Structures.QuotationGroupStatusTypes.TradingHalt:
                return "Interrompido";
            case IxnoZa.Structures.QuotationGroupStatusTypes.PrMarketOpening:
                return "Preparando";
            default:
                return status.ToString();
            }
        }

        /// <summary>
        /// Unsolicited maps to an empty string, so no reason text is shown for it. The other listed
        /// reasons map to resource strings, and unlisted ones fall back to the enum name.
        /// </summary>
        public static string GetReasonName( IxnoZa.Structures.OrderReason reason )
        {
            switch (reason)
            {
                case IxnoZa.Structures.OrderReason.Unsolicited:
                    return "";
                case IxnoZa.Structures.OrderReason.ExecutionLate:
                    return Resources.LateExecution;
                case IxnoZa.Structures.OrderReason.Leg1Failed:
                    return Resources.Missedleg;
                case IxnoZa.Structures.OrderReason.LimitPriceToAggressive:
                    return Resources.PlacingBidAsk;
                case IxnoZa.Structures.OrderReason.GoodPriceFOK:
                    return Resources.Goodprice;
                case IxnoZa.Structures.OrderReason.AuctionSell:
                    return Resources.Auction;
                case IxnoZa.Structures.OrderReason.ECO:
                    return Resources.SniperPrice;
                case IxnoZa.Structures.OrderReason.BestOfferForLive:
                    return Resources.WouldBestOffer;
                default:
                    return reason.ToString();
            }
        }

        /// <summary>
        /// Zero counts as positive, so 0 with 2 places gives "+0.00". Negative numbers already get
        /// their minus sign from the "N" format. For example, 1.5 with 2 places gives "+1.50", with
        /// separators taken from the current culture.
        /// </summary>
        public static string PrependPlusIfPositive( decimal value, int decimalPlaces )
        {
            return value >= 0 ? "+" + value.ToString( "N" + decimalPlaces ) : value.ToString( "N" + decimalPlaces );
        }

        /// <summary>
        /// Same rule as the decimal overload. NaN fails the &gt;= 0 test, so it gets no plus sign.
        /// </summary>
        public static string PrependPlusIfPositive( double value, int decimalPlaces )
        {
            return value >= 0 ? "+" + value.ToString( "N" + decimalPlaces ) : value.ToString( "N" + decimalPlaces );
        }

        /// <summary>
        /// Only delegates to ToLorralin, so both extension names give the same exchange mapping.
        /// </summary>
        public static LorraLin.Fix.Exchange ToLorralinFix(this IxnoZa.Structures.Exchange exchange)
        {
            return exchange.ToLorralin();
        }

        /// <summary>
        /// The same exchange in LorraLin.Fix's enum; exchanges it does not list (NYSE, test) are Unknown.
        /// </summary>
        public static LorraLin.Fix.Exchange ToLorralin(this IxnoZa.Structures.Exchange exchange)
        {
            switch (exchange)
            {
                case IxnoZa.Structures.Exchange.Bovespa: return LorraLin.Fix.Exchange.Bovespa;
                case IxnoZa.Structures.Exchange.BMF: return LorraLin.Fix.Exchange.Bmf;
                case IxnoZa.Structures.Exchange.Brazil: return LorraLin.Fix.Exchange.B3;
                case IxnoZa.Structures.Exchange.MDFeed: return LorraLin.Fix.Exchange.MDFeed;
                default: return LorraLin.Fix.Exchange.Unknown;
            }
        }

        /// <summary>
        /// Pending is mapped explicitly to PendingCancel. Every other value is cast through byte
        /// into ExtendedOrdStatus, which relies on both enums sharing numeric values, and the cast
        /// keeps only the low byte of the underlying value.
        /// </summary>
        internal static ExtendedOrdStatus ToLorralinFix(IxnoZa.Structures.RealOrderStatus status)
        {
            return status == IxnoZa.Structures.RealOrderStatus.Pending ? ExtendedOrdStatus.PendingCancel : (ExtendedOrdStatus)(byte)status;
        }

        /// <summary>
        /// Returns the price the given side would trade against, treating zero as missing. BUY
        /// tries ask, then last trade, then bid. SELL tries bid, then trade, then ask. Any other
        /// side tries trade, then bid, then ask. For example, a BUY with ask 0 and trade 10.5
        /// returns 10.5. A null quote returns 0.
        /// </summary>
        public static double GetStrategyValue(IxnoZa.Structures.StrategyValue value, IxnoZa.Structures.OrderSide side)
        {
            if (value == null) return 0;
            switch (side)
            {
                case IxnoZa.Structures.OrderSide.BUY:
                    if (value.askPrice != 0) return value.askPrice;
                    if (value.tradePrice != 0) return value.tradePrice;
                    return value.bidPrice;
                case IxnoZa.Structures.OrderSide.SELL:
                    if (value.bidPrice != 0) return value.bidPrice;
                    if (value.tradePrice != 0) return value.tradePrice;
                    return value.askPrice;
                default:
                    if (value.tradePrice != 0) return value.tradePrice;
                    if (value.bidPrice != 0) return value.bidPrice;
                    return value.askPrice;
            }
        }

        /// <summary>
        /// Maps Fix.Side onto OrderSide. Anything other than BUY or SELL becomes UNDEFINED, which
        /// gives the trade-first fallback order.
        /// </summary>
        public static double GetStrategyValue(IxnoZa.Structures.StrategyValue value, Fix.Side side)
        {
            switch (side)
            {
                case Fix.Side.BUY: return GetStrategyValue(value, IxnoZa.Structures.OrderSide.BUY);
                case Fix.Side.SELL: return GetStrategyValue(value, IxnoZa.Structures.OrderSide.SELL);
                default: return GetStrategyValue(value, IxnoZa.Structures.OrderSide.UNDEFINED);
            }
        }

        /// <summary>
        /// Unlike GetStrategyValue this has no fallback: it returns exactly the side's own field,
        /// even when that field is zero. A null quote returns 0, converted implicitly to
        /// Double_MinValueNull.
        /// </summary>
        public static Double_MinValueNull GetExactStrategyValue(IxnoZa.Structures.StrategyValue value, IxnoZa.Structures.OrderSide side)
        {
            if (value == null) return 0;
            switch (side)
            {
                case IxnoZa.Structures.OrderSide.BUY:
                    return value.askPrice;
                case IxnoZa.Structures.OrderSide.SELL:
                    return value.bidPrice;
                default:
                    return value.tradePrice;
            }
        }

        /// <summary>
        /// Takes the fallback price for the side and, when DataManager has info for the symbol,
        /// rounds it to info.TickSizeDenominator decimal places. For example, 10.257 with 2 places
        /// gives 10.26. With no info the price is returned unrounded. Math.Round throws if the
        /// digit count is outside 0 to 15.
        /// </summary>
        public static double GetStrategyValue(string symbol, IxnoZa.Structures.StrategyValue value, IxnoZa.Structures.OrderSide side)
        {
            var toReturn = GetStrategyValue(value, side);

            var info = DataManager.GetInfo(symbol);
            if (info != null)
            {
                toReturn = Math.Round(toReturn, info.TickSizeDenominator);
            }
            return toReturn;
        }





        /// <summary>
        /// Maps each strategy value type to a fixed Portuguese label. An unlisted type returns its
        /// enum name, and the warning is built and written only when Log.HasWarning is set, so no
        /// string is concatenated when warnings are off.
        /// </summary>
        public static string GetStrategyValueName( StrategyValueType type )
        {
            switch( type )
            {
            case StrategyValueType.vWapDay:
                return "V-Wap Dia";
            case StrategyValueType.vWapShort:
                return "V-Wap Curto";
            case StrategyValueType.vWapLong:
                return "V-Wap Longo";
            case StrategyValueType.vWapMid:
                return "V-Wap Médio";
            case StrategyValueType.tWapDay:
                return "T-Wap Dia";
            case StrategyValueType.tWapShort:
                return "T-Wap Curto";
            case StrategyValueType.tWapLong:
                return "T-Wap Longo";
            case StrategyValueType.tWapMid:
                return "T-Wap Longo";
            case StrategyValueType.volShort:
                return "Volume Curto";
            case StrategyValueType.volLong:
                return "Volume Longo";
            case StrategyValueType.volMid:
                return "Volume Médio";
            case StrategyValueType.tradePrice:
                return "Preço ult. trade";
            case StrategyValueType.bidPrice:
                return "Preço de Bid";
            case StrategyValueType.askPrice:
                return "Preço de Ask";
            case StrategyValueType.currVol:
                return "Volume atual";
            case StrategyValueType.med_:
                return "Média";
            case StrategyValueType.desv1Min:
                return "Desvio (1 minuto)";
            case StrategyValueType.desv3Min:
                return "Desvio (3 minutos)";
            case StrategyValueType.desv5Min:
                return "Desvio (5 minuto)";
            case StrategyValueType.price1Min:
                return "Média de preço (1 minuto)";
            case StrategyValueType.price3Min:
                return "Média de preço (3 minutos)";
            case StrategyValueType.price5Min:
                return "Média de pPreço (5 minutos)";
            case StrategyValueType.maxShort:
                return "Max Curto";
            case StrategyValueType.minShort:
                return "Min Curto";
            case StrategyValueType.maxMid:
                return "Max Médio";
            case StrategyValueType.minMid:
                return "Min Médio";
            case StrategyValueType.maxLong:
                return "Max Longo";
            case StrategyValueType.minLong:
                return "Min Longo";
            case StrategyValueType.desv1MinExp:
                return "Desvio Exp. (1 minuto)";
            case StrategyValueType.desv3MinExp:
                return "Desvio Exp. (3 minuto)";
            case StrategyValueType.desv5MinExp:
                return "Desvio Exp. (5 minuto)";
            case StrategyValueType.price1MinExp:
                return "Preço Exp. (1 minuto)";
            case StrategyValueType.price3MinExp:
                return "Preço Exp. (3 minutos)";
            case StrategyValueType.price5MinExp:
                return "Preço Exp. (5 minutos)";
            case StrategyValueType.volatilityDay:
                return "Volatilidade Dia";
            case StrategyValueType.volatilityShort:
                return "Volatilidade Curta";
            case StrategyValueType.volatilityMid:
                return "Volatilidade Média";
            case StrategyValueType.volatilityLong:
                return "Volatilidade Longa";
            default:
                if( Log.HasWarning )
                    Log.Warning( "Invalid StrategyValue type: " + type );
                return type.ToString();
            }
        }

        /// <summary>
        /// Builds a most-recent-first list. It copies the source (null counts as empty), puts the
        /// item first, drops later entries equal to it ignoring case, then trims from the end to
        /// maxElements. Example: ["a","B","c"] with item "b" and max 3 becomes ["b","a","B","c"],
        /// then ["b","a","c"]. Duplicates of other entries are left alone, and a maxElements of 0
        /// gives an empty list.
        /// </summary>
        public static IList<string> InsertAtBeginningRemovingDuplicates( IEnumerable<string> source, string item, int maxElements )
        {
            List<string> ret;
            if( source != null )
                ret = new List<string>( source );
            else
                ret = new List<string>();
            ret.Insert( 0, item );
            // Starts at 1 so the inserted item at index 0 is kept. After a removal i is not
            // advanced, because the next element has shifted into position i.
            int i = 1;
            while( i < ret.Count )
            {
                if( string.Compare( ret[0], ret[i], ignoreCase: true ) == 0 )
                    ret.RemoveAt( i );
                else
                    i++;
            }
            // Trimming runs after deduplication, so removed duplicates free room for older entries
            // before anything is cut.
            while( ret.Count > maxElements )
                ret.RemoveAt( ret.Count - 1 );
            return ret;
        }

        /// <summary>
        /// Packs red into the low byte, green into the next and blue into the third, the Win32
        /// COLORREF layout. Alpha is dropped. Example: R=0x12, G=0x34, B=0x56 gives 0x563412.
        /// </summary>
        public static int ColorToInt( Color color )
        {
            return color.R | ( color.G << 8 ) | ( color.B << 16 );
        }

        /// <summary>
        /// Inverse of ColorToInt: each byte is masked back out. Color.FromArgb with three arguments
        /// sets alpha to 255, so a round trip does not keep the original alpha.
        /// </summary>
        public static Color IntToColor( int color )
        {
            return Color.FromArgb( color & 0xFF, color >> 8 & 0xFF, color >> 16 & 0xFF );
        }

        /// <summary>
        /// Parses text such as "1 hora 30 minutos" into a sum of parts. Tokens are split on spaces
        /// and commas, and each number must be followed by a unit word. Example: "1" is held,
        /// "hora" adds 1 h, "30" is held, "minutos" adds 30 min, giving 01:30:00. The string must
        /// not be null, because Length is read first.
        /// </summary>
        public static TimeSpan ToTimeSpan( string str )
        {
            TimeSpan ret = TimeSpan.Zero;
            if( str.Length == 0 )
                return ret;
            // -1 marks that no number is waiting for its unit.
            double d = -1;
            string[] strings = str.Split( new[] { ' ', ',' } );
            foreach( var s in strings )
            {
                if( double.TryParse( s, out var val ) )
                {
                    // Two numbers in a row stop parsing, and what was summed so far is returned.
                    if( d != -1 )
                        break;
                    d = val;
                }
                else
                {
                    // A word with no number before it stops parsing. A word that is not a known
                    // unit is skipped and leaves the pending number in place.
                    if( d == -1 )
                        break;
                    switch( s )
                    {
                    case "segundo":
                    case "segundos":
                    case "s":
                        ret = ret.Add( TimeSpan.FromSeconds( d ) );
                        d = -1;
                        break;
                    case "minutos":
                    case "minuto":
                    case "m":
                        ret = ret.Add( TimeSpan.FromMinutes( d ) );
                        d = -1;
                        break;
                    case "hora":
                    case "horas":
                    case "h":
                        ret = ret.Add( TimeSpan.FromHours( d ) );
                        d = -1;
                        break;
                    }
                }
            }
            // A trailing number with no unit is taken as hours, so "2" gives 2 h.
            if( d != -1 )
                ret = ret.Add( TimeSpan.FromHours( d ) );
            return ret;
        }

        /// <summary>
        /// Formats the span the way ToTimeSpan reads it: hours, minutes and seconds, singular for 1
        /// and omitted when zero. For example, 1 h 30 min 5 s gives "1 hora 30 minutos 5 segundos",
        /// and a zero span gives "". Only the Hours, Minutes and Seconds components are used, so
        /// days and milliseconds do not appear.
        /// </summary>
        public static string FromTimeSpan( TimeSpan span )
        {
            StringBuilder sb = new StringBuilder();
            if( span.Hours == 1 )
                sb.Append( span.Hours + " hora " );
            else if( span.Hours != 0 )
                sb.Append( span.Hours + " horas " );

            if( span.Minutes == 1 )
                sb.Append( span.Minutes + " minuto " );
            else if( span.Minutes != 0 )
                sb.Append( span.Minutes + " minutos " );

            if( span.Seconds == 1 )
                sb.Append( span.Seconds + " segundo " );
            else if( span.Seconds != 0 )
                sb.Append( span.Seconds + " segundos " );
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Removes one trailing " _" or "_" suffix, checking the two-character form first so its
        /// space goes too. For example, "ABC _" becomes "ABC", and "ABC__" becomes "ABC_". Null
        /// passes through as null.
        /// </summary>
        public static string FixSymbol( string symbol )
        {
            if( symbol == null )
                return null;
            if( symbol.EndsWith( " _" ) )
                return symbol.Substring( 0, symbol.Length - 2 );
            if( symbol.EndsWith( "_" ) )
                return symbol.Substring( 0, symbol.Length - 1 );
            return symbol;
        }

        /// <summary>
        /// Subscribes the object-sender overload of HandleMultilevelStopwatch to
        /// AllMeasurementsEnded, so when the root measurement ends the whole tree is written as one
        /// log message.
        /// </summary>
        public static MultilevelStopwatch CreateMultilevelStopwatch()
        {
            MultilevelStopwatch msw = new MultilevelStopwatch();
            msw.AllMeasurementsEnded += HandleMultilevelStopwatch;
            return msw;
        }

        public static void HandleMultilevelStopwatch( StringBuilder sb, MultilevelStopwatch.Measurement measurement, int level )
        {
            if( measurement.Time.TotalSeconds < 0.001 && measurement.TimeToNext.TotalSeconds < 0.001 )
                return;
            sb.Append( Environment.NewLine );
            for( int i = 0; i < level; i++ )
                sb.Append( "   " );
            sb.Append( measurement.RegionName );
            sb.AppendFormat( ": {0} s (@{1:N2}", measurement.Time.TotalSeconds, measurement.AbsStart.TotalSeconds );
            bool nextWasAppended = false;
            double skippedBefore = 0;
            for( int i = 0; i < measurement.Children.Count; i++ )
            {
                MultilevelStopwatch.Measurement child = measurement.Children[i];
                if( child.Time.TotalSeconds < 0.001 )
                {
                    skippedBefore += child.Time.TotalSeconds;
                    continue;
                }
                // if it is the first written child, we can write the timeToNext
                if( !nextWasAppended && measurement.TimeToNext.TotalSeconds >= 0.001 )
                    sb.AppendFormat( ", {0} s to next", measurement.TimeToNext.TotalSeconds );
                if( skippedBefore > 0.001 )
                    sb.AppendFormat( ", skipped {0} s", skippedBefore );
                // The parenthesis is closed just before each printed child is recursed into, so
                // the child starts on its own line after a closed header.
                sb.Append( ")" );
                HandleMultilevelStopwatch( sb, child, level + 1 );
                nextWasAppended = true;
                skippedBefore = 0;
            }
            if( !nextWasAppended )
                sb.Append( ")" );
            // if nextWasAppended == true, the ')' was outputted before the measurement of the last child
            // that's why we're not appending it
        }

        /// <summary>
        /// Entry point for the stopwatch event. If nothing was appended after the prefix, the root
        /// was below the 1 ms threshold and nothing is logged. The level comes from
        /// Config.User.MeasureOperationTimes: levels at or below Log.Level.LOG go to
        /// FrmMiniLog.Instance.ForceLogMessage, and the others go to Log.Write.
        /// </summary>
        public static void HandleMultilevelStopwatch( object sender, MultilevelStopwatch.Measurement measurement )
        {
            StringBuilder sb = new StringBuilder( 32 );
            sb.Append( "MultiStopwatch: " );
            HandleMultilevelStopwatch( sb, measurement, 0 );
            if( sb.Length == "MultiStopwatch: ".Length ) // no log message was created
                return;
            // Adds one more closing parenthesis to the finished text before it is logged.
            sb.Append( ")" );
            string str = sb.ToString();
            Log.Level logLevel = Config.User.MeasureOperationTimes;
            if( logLevel <= Log.Level.LOG )
                FrmMiniLog.Instance.ForceLogMessage( logLevel, str );
            else
                Log.Write( logLevel, str );
        }

        /// <summary>
        /// Registers both message filters with the log view on every call, then shows the window.
        /// </summary>
        internal static void ShowLogView()
        {
            FrmLogView.Instance.AddMessageFilter( _lorralinFixMessageFilter );
            FrmLogView.Instance.AddMessageFilter( _efFixMessageFilter );
            FrmLogView frmLog = FrmLogView.ShowInstance();
            // An action menu is attached only when the shown window differs from the one
            // remembered. The field is updated in the same expression, so showing the same window
            // again adds no second menu.
            if( frmLog != _logViewWithActions )
                new LogViewActionMenu( _logViewWithActions = frmLog );
            frmLog.Icon = FrmMain.Instance.Icon;
        }

        /// <summary>
        /// Wraps the params array into a list and uses the list overload.
        /// </summary>
        internal static void CopyColumnsToClipboard( DataGridView dtg, IFormatProvider fp, bool copyColumnsHeader, params DataGridViewColumn[] columns )
        {
            CopyColumnsToClipboard( dtg, fp, copyColumnsHeader, new List<DataGridViewColumn>( columns ) );
        }

        /// <summary>
        /// Copies the selected rows as tab-separated cells with CRLF between rows, optionally after
        /// a header row of HeaderText values. The text is written to the trace log and put on the
        /// clipboard. Only the given columns are copied, in the order given.
        /// </summary>
        internal static void CopyColumnsToClipboard( DataGridView dtg, IFormatProvider fp, bool copyColumnsHeader, IList<DataGridViewColumn> columns )
        {
            // Columns
            var sb = new StringBuilder();
            var columnsNames = new SeparatorStringBuilder( ", " );
            int index;
            bool appendSpacesToStrings = Config.User.AppendSpacesWhenCopyingGrid;
            if( copyColumnsHeader )
            {
                for( index = 0; index < columns.Count; index++ )
                {
                    if( index != 0 )
                        sb.Append( '\t' );
                    var col = columns[index];
                    sb.Append( col.HeaderText );
                }
            }
            // Column names are collected only for the trace message, joined with ", ".
            for( index = 0; index < columns.Count; index++ )
                columnsNames.Append( columns[index].Name );
            // Rows
            var selectedRows = new List<DataGridViewRow>( dtg.SelectedRows.Count );
            foreach( DataGridViewRow s in dtg.SelectedRows )
                selectedRows.Add( s );
            // Sorts by row Index so rows are copied in grid order, whatever order SelectedRows
            // yields them in.
            selectedRows.Sort( ( a, b ) => { return a.Index - b.Index; } );
            for( var i = 0; i < selectedRows.Count; i++ )
            {
                DataGridViewRow row = selectedRows[i];
                // The non-short-circuit | is enough here. A line break comes before every row but
                // the first, and before the first too when a header line was written.
                if( i != 0 | copyColumnsHeader )
                    sb.Append( "\r\n" );
                bool isFirstInRow = true;
                foreach( var c in columns )
                {
                    DataGridViewCell cell = row.Cells[c.Name];
                    // Separate cells
                    if( !isFirstInRow )
                        sb.Append( '\t' );
                    else
                        isFirstInRow = false;
                    // Compute string to copy
                    string str = null;
                    // The cell's displayed text is preferred, trimmed. The code below runs only
                    // when FormattedValue is null.
                    if( cell.FormattedValue != null )
                        str = cell.FormattedValue.ToString().Trim();
                    else
                    {
                        // Reads the bound object's property through reflection. This assumes the
                        // row is data-bound and that the column's DataPropertyName names a public
                        // property; otherwise the calls here throw.
                        Type type = row.DataBoundItem.GetType();
                        PropertyInfo pi = type.GetProperty( c.DataPropertyName );
                        object val = pi.GetValue( row.DataBoundItem, null );
                        try
                        {
                            DataGridViewCellStyle style = cell.InheritedStyle;
                            if( style != null && !string.IsNullOrEmpty( style.Format ) )
                            {
                                // Only int and long values use the cell style's format, and only
                                // long is given the format provider. Any exception while
                                // formatting is swallowed, leaving str null so that plain ToString
                                // is used.
                                if( val.GetType() == typeof( int ) )
                                    str = ( (int)val ).ToString( style.Format );
                                else if( val.GetType() == typeof( long ) )
                                    str = ( (long)val ).ToString( style.Format, fp );
                            }
                        }
                        catch( Exception )
                        {
                        }
                        if( str == null )
                            str = val.ToString();
                    }
                    // When the user setting is on, short values are right-padded to the header
                    // width so columns line up. For example, "12" under header "Price" becomes "12
                    // ".
                    if( appendSpacesToStrings && str.Length < c.HeaderText.Length )
                        str = str.PadRight( c.HeaderText.Length );
                    sb.Append( str );
                }
            }
            {
                // debug / log
                string toBoard = sb.ToString();
                Log.Trace( "Utils.CopyColumnsToClipboard( dtg.Name={0}, copyColumnsHeader={1}, format={2}, columns=[{3}] ) : {4}", dtg.Name, Print.AsYN( copyColumnsHeader ), fp, columnsNames, toBoard );
                Clipboard.SetText( toBoard );
            }
        }

        /// <summary>
        /// Widens MinDate or MaxDate first when needed, because setting Value outside that range
        /// throws ArgumentOutOfRangeException. The date is always applied.
        /// </summary>
        internal static void ForceDate( DateTimePicker dtp, DateTime dateTime )
        {
            if( dtp.MinDate > dateTime )
                dtp.MinDate = dateTime;
            if( dtp.MaxDate < dateTime )
                dtp.MaxDate = dateTime;
            dtp.Value = dateTime;
        }

        /// <summary>
        /// SpreadBuyVol and SpreadSellVol count as the same strategy. Every other value needs exact
        /// equality, so the future pair that Normalize merges is not treated as equal here.
        /// </summary>
        internal static bool AreEqual( UiStrategy a, UiStrategy b )
        {
            if( a == b )
                return true;
            if( a == UiStrategy.SpreadBuyVol || a == UiStrategy.SpreadSellVol )
                return b == UiStrategy.SpreadBuyVol || b == UiStrategy.SpreadSellVol;
            return false;
        }

        /// <summary>
        /// Uses its own fixed pairing table, separate from ToLorralin. Each of the four listed
        /// IxnoZa values matches exactly one Fix value, and any other IxnoZa value matches nothing.
        /// </summary>
        internal static bool AreEqual( IxnoZa.Structures.Exchange a, LorraLin.Fix.Exchange b )
        {
            switch( a )
            {
            case IxnoZa.Structures.Exchange.TST:
                return b == LorraLin.Fix.Exchange.BolsaBrasil;
            case IxnoZa.Structures.Exchange.BMF:
                return b == LorraLin.Fix.Exchange.Bvsp;
            case IxnoZa.Structures.Exchange.BOV:
                return b == LorraLin.Fix.Exchange.Chicago;
            case IxnoZa.Structures.Exchange.Undefined:
                return b == LorraLin.Fix.Exchange.Unknown;
            default:
                return false;
            }
        }

        /// <summary>
        /// Folds each of the two volatility spread pairs onto one member. Sell becomes buy for the
        /// plain pair, and buy becomes sell for the future pair. All other strategies are returned
        /// unchanged.
        /// </summary>
        internal static UiStrategy Normalize( UiStrategy strat )
        {
            switch( strat )
            {
            case UiStrategy.SpreadSellVol:
                return UiStrategy.SpreadBuyVol;
            case UiStrategy.SpreadBuyFutureVol:
                return UiStrategy.SpreadSellFutureVol;
            default:
                return strat;
            }
        }

        /// <summary>
        /// Same fallback order as the BUY branch of GetStrategyValue, but returns float and has no
        /// null check, so a null quote throws.
        /// </summary>
        public static float GetBuyPrice( IxnoZa.Structures.StrategyValue value )
        {
            if( value.askPrice != 0 )
                return value.askPrice;
            if( value.tradePrice != 0 )
                return value.tradePrice;
            return value.bidPrice;
        }

        /// <summary>
        /// Same fallback order as the SELL branch of GetStrategyValue, with no null check.
        /// </summary>
        public static float GetSellPrice( IxnoZa.Structures.StrategyValue value )
        {
            if( value.bidPrice != 0 )
                return value.bidPrice;
            if( value.tradePrice != 0 )
                return value.tradePrice;
            return value.askPrice;
        }

        /// <summary>
        /// Prefers the last trade. With no trade, it takes the bid/ask midpoint when both are
        /// present (bid 10 and ask 10.2 give 10.1), otherwise whichever side exists. Then it tries
        /// DataManager's close price, where double.MinValue means none, and finally returns 0.
        /// </summary>
        public static float GetLastPrice( IxnoZa.Structures.StrategyValue value )
        {
            if( value.tradePrice != 0 )
                return value.tradePrice;
            if( value.bidPrice != 0 )
            {
                if( value.askPrice != 0 )
                    return ( value.bidPrice + value.askPrice ) * 0.5f;
                return value.bidPrice;
            }
            if( value.askPrice != 0 )
                return value.askPrice;
            var ret = DataManager.GetClosePrice(value.securitySymbol);
            if (ret != double.MinValue)
                return (float)ret;
            return 0;
        }

        /// <summary>
        /// Same order as GetLastPrice but without the close-price step, and it also reports which
        /// field was used, with the quote time. With all fields zero it returns the ask, which is
        /// 0, labelled "ask".
        /// </summary>
        public static float GetLastPrice( IxnoZa.Structures.StrategyValue value, out string source )
        {
            string sTime = " " + value.dateTime.ToString( "HH:mm:ss.fff" );
            if( value.tradePrice != 0 )
            {
                source = "last " + sTime;
                return value.tradePrice;
            }
            if( value.bidPrice != 0 )
            {
                if( value.askPrice != 0 )
                {
                    source = "(bid+as)/2" + sTime;
                    return ( value.bidPrice + value.askPrice ) * 0.5f;
                }
                source = "bid" + sTime;
                return value.bidPrice;
            }
            source = "ask" + sTime;
            return value.askPrice;
        }

        /// <summary>
        /// Turns a zero price into NaN so callers can tell a missing price from a real one.
        /// Otherwise the price is snapped to the nearest multiple of MinPriceIncrement; for
        /// example, 10.07 with increment 0.05 gives Math.Round(201.4) * 0.05 = 10.05. With no
        /// security found, the float is returned widened and unrounded.
        /// </summary>
        public static double GetLastPriceDouble( IxnoZa.Structures.StrategyValue value )
        {
            float dbl = GetLastPrice( value );
            if( dbl == 0 )
                return double.NaN;
            var sec = FeedDataMngr.GetSecurityBySymbol( value.securitySymbol );
            if( sec == null )
                return dbl;
            return Math.Round( (double)( dbl / sec.MinPriceIncrement ) ) * sec.MinPriceIncrement;
        }

        /// <summary>
        /// With a StockInfo, the price is rounded to TickSizeDenominator decimal places instead of
        /// snapped to an increment. A null info falls back to the increment-based overload.
        /// </summary>
        public static double GetLastPriceDouble( IxnoZa.Structures.StockInfo info, IxnoZa.Structures.StrategyValue value )
        {
            if( info == null )
                return GetLastPriceDouble( value );
            float dbl = GetLastPrice( value );
            if( dbl == 0 )
                return double.NaN;
            return Math.Round( dbl, info.TickSizeDenominator );
        }

        /// <summary>
        /// Same snapping as the first GetLastPriceDouble overload, but built on the
        /// source-reporting GetLastPrice, so there is no close-price step before the NaN check.
        /// </summary>
        public static double GetLastPriceDouble( IxnoZa.Structures.StrategyValue value, out string source )
        {
            float dbl = GetLastPrice( value, out source );
            if( dbl == 0 )
                return double.NaN;
            var sec = FeedDataMngr.GetSecurityBySymbol( value.securitySymbol );
            if( sec == null )
                return dbl;
            return Math.Round( (double)( dbl / sec.MinPriceIncrement ) ) * sec.MinPriceIncrement;
        }

        /// <summary>
        /// A null quote returns float.MinValue as a marker. Otherwise it takes the bid/ask midpoint
        /// when both are present, else whichever side is present, else the trade price, which may
        /// itself be 0.
        /// </summary>
        public static float GetMidPrice( IxnoZa.Structures.StrategyValue value )
        {
            if( value == null )
                return float.MinValue;
            if( value.askPrice != 0 )
                return value.bidPrice != 0 ? ( value.askPrice + value.bidPrice ) * 0.5f : value.askPrice;
            if( value.bidPrice != 0 )
                return value.bidPrice;
            return value.tradePrice;
        }

        /// <summary>
        /// Dispatches on side to the buy, sell or last-price helper. A value outside the three
        /// known sides throws InvalidProgramException instead of guessing a price.
        /// </summary>
        public static float GetPrice( this IxnoZa.Structures.StrategyValue value, IxnoZa.Structures.OrderSide side )
        {
            switch( side )
            {
            case IxnoZa.Structures.OrderSide.BUY:
                return GetBuyPrice( value );
            case IxnoZa.Structures.OrderSide.SELL:
                return GetSellPrice( value );
            case IxnoZa.Structures.OrderSide.UNDEFINED:
                return GetLastPrice( value );
            default:
                throw new InvalidProgramException( "Invalid OrderSide provided to OrderFormUtils.GetPrice(): " + side );
            }
        }

        /// <summary>
        /// Same dispatch as the OrderSide overload, keyed on Fix.Side.
        /// </summary>
        public static float GetPrice( this IxnoZa.Structures.StrategyValue value, Fix.Side side )
        {
            switch( side )
            {
            case LorraLin.Fix.Side.BUY:
                return GetBuyPrice( value );
            case LorraLin.Fix.Side.SELL:
                return GetSellPrice( value );
            case LorraLin.Fix.Side.UNDEFINED:
                return GetLastPrice( value );
            default:
                throw new InvalidProgramException( "Invalid Side provided to OrderFormUtils.GetPrice(): " + side );
            }
        }

        /// <summary>
        /// Only DBNull.Value selects the default. A plain null goes to Convert.ToInt64, which
        /// returns 0 for null.
        /// </summary>
        public static long CastOrDefaultIfDbNull( object obj, long defaultValue )
        {
            return ( obj != DBNull.Value ) ? Convert.ToInt64( obj ) : defaultValue;
        }

        public static double CastOrDefaultIfDbNull( object obj, double defaultValue )
        {
            return ( obj != DBNull.Value ) ? Convert.ToDouble( obj ) : defaultValue;
        }

        /// <summary>
        /// Formats text with string.Format before showing it, so literal braces in the text must be
        /// doubled.
        /// </summary>
        public static DialogResult MessageBox( IWin32Window owner, string text, string caption,
                                              MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args )
        {
            return MessageBox( owner, string.Format( text, args ), caption, buttons, icon );
        }

        /// <summary>
        /// Shows the box first and logs afterwards, so the entry is written once the user has
        /// closed it. The log records the text, the caption, a Portuguese description of the
        /// buttons offered and the icon. The user's choice is not logged.
        /// </summary>
        public static DialogResult MessageBox( IWin32Window owner, string text, string caption,
                                              MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            DialogResult ret = System.Windows.Forms.MessageBox.Show( owner, text, caption, buttons, icon );
            string sButtons;
            switch( buttons )
            {
            case MessageBoxButtons.OK:
                sButtons = "OK";
                break;
            case MessageBoxButtons.OKCancel:
                sButtons = "OK e Cancelar";
                break;
            case MessageBoxButtons.AbortRetryIgnore:
                sButtons = "Abortar, Repetir e Ignorar";
                break;
            case MessageBoxButtons.YesNoCancel:
                sButtons = "Sim, Não e Cancelar";
                break;
            case MessageBoxButtons.YesNo:
                sButtons = "Sim e Não";
                break;
            case MessageBoxButtons.RetryCancel:
                sButtons = "Repetir e Cancelar";
                break;
            default:
                sButtons = buttons.ToString();
                break;
            }
            Log.Info( "Mensagem exibida para o usuário: '{0}'. Título: '{1}' Opções dadas: {2}. Ícone: {3}",
                      text, caption, sButtons, icon );
            return ret;
        }

        /// <summary>
        /// Verifica se o formulário está exibido nas bordas da janela
        /// </summary>
        internal static void CheckBounds( Form frm )
        {
            // Only the top edge is checked, against the full screen bounds rather than the working
            // area.
            Screen screen = Screen.FromControl( frm );
            if( frm.Top < screen.Bounds.Top )
                frm.Top = screen.Bounds.Top + 20; //Garante que o título fique visível
        }

        /// <summary>
        /// Each Max overload combines the values pairwise through Math.Max, so the result is simply
        /// the largest argument.
        /// </summary>
        internal static int Max(int v0, int v1, int v2)
        {
            return Math.Max(Math.Max(v0, v1), v2);
        }

        internal static int Max(int v0, int v1, int v2, int v3)
        {
            return Math.Max(Math.Max(v0, v1), Math.Max(v2, v3));
        }

        internal static int Max(int v0, int v1, int v2, int v3, int v4)
        {
            return Math.Max(Math.Max(Math.Max(v0, v1), Math.Max(v2, v3)), v4);
        }

        internal static int Max(int v0, int v1, int v2, int v3, int v4, int v5)
        {
            return Math.Max(Math.Max(Math.Max(v0, v1), Math.Max(v2, v3)), Math.Max(v4, v5));
        }

        internal static int Max(int v0, int v1, int v2, int v3, int v4, int v5, int v6)
        {
            return Math.Max(Math.Max(Math.Max(v0, v1), Math.Max(v2, v3)), Math.Max(Math.Max(v4, v5), v6));
        }
    }
}
