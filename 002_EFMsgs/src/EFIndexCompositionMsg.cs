/*
 * Carries an index composition, which holds index code, previous closing value, calculation
 * frequency, stock count, optional update date and source module, and a list of stocks with
 * symbol, code, weight and theoretical quantity. Convert writes these as a header plus body
 * fields, and ToString simply calls it. The EFMsg constructor walks the same fields back into the
 * IndexComposition. Doubles and dates go through the invariant culture both ways, so the machine's
 * locale does not change their text. Each stock is a fixed run of four fields, and the parser
 * depends on that order.
 */
using System;
using System.Text;
using IxnoZa.Structures;
using IxnoZa.Exceptions;
using System.Globalization;

namespace EFMsgs
{
    public class EFIndexCompositionMsg : EFMsg
    {
        public const string msgTypeCode = "EFA7";

        private const string indexCodeFieldCode = "vai";
        private const string numberOfStocksFieldCode = "dar";
        private const string previousClosingIndexFieldCode = "mesbla";
        private const string indexCalculationFrequencyFieldCode = "hahaha";
        private const string symbolFieldCode = "symbol";
        private const string symbolCodeFieldCode = "symbolC";
        private const string weightFieldCode = "weight";
        private const string theoricalQtyFieldCode = "TQty";
        private const string updateDateFieldCode = "Dat";
        private const string sourceModuleFieldCode = "mod";

        /// <summary>
        /// Starts empty so the parsing constructor can fill it field by field; the IndexComposition
        /// constructor and Clone replace it whole.
        /// </summary>
        private IndexComposition indexComposition = new IndexComposition();

        public IndexComposition IndexComposition
        {
            get
            {
                return this.indexComposition;
            }
        }

        public EFIndexCompositionMsg()
        {
            msgType = msgTypeCode;
        }

        /// <summary>
        /// Chains to the default constructor, which sets msgType, so the check below compares this
        /// type code with the incoming one.
        /// </summary>
        public EFIndexCompositionMsg(EFMsg message) : this()
        {
            // - - - - - - -
            // Check whether or not the message is the proper type
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because its type does not match the expected.", message.ToString());
            }
            // - - - - - - -

            bodyContents = message.bodyContents;

            try
            {
                // Body items alternate field code and value, with ++i consuming each value;
                // unknown codes go to OnUnknownField by ref.
                for (int i = 0; i < bodyContents.Count; ++i)
                {
                    switch (bodyContents[i])
                    {
                        case indexCodeFieldCode:
                            indexComposition.IndexCode = bodyContents[++i];
                            break;
                        case numberOfStocksFieldCode:
                            // Stored as sent; the parser does not compare it with the number of
                            // stock groups it reads.
                            indexComposition.NumberOfStocks = Int32.Parse(bodyContents[++i]);
                            break;
                        case previousClosingIndexFieldCode:
                            indexComposition.PreviousClosingIndex = Double.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case indexCalculationFrequencyFieldCode:
                            // Parsed as a short, then widened and cast, so any number in range is
                            // accepted even if it names no SIIndexCalculationFrequency member.
                            this.IndexComposition.IndexCalculationFrequency = (SIIndexCalculationFrequency)(int)Int16.Parse(bodyContents[++i]);
                            break;
                        case symbolFieldCode:
                            // A stock spans eight items: the symbol code and value, then the
                            // symbolC, weight and TQty codes, each followed by a value. The bare
                            // i++ steps jump over those three codes without checking them, so the
                            // group must arrive in the order Convert writes. For example, symbol,
                            // ABC, symbolC, 10, weight, 0.25, TQty, 400 yields stock ABC with code
                            // 10, weight 0.25 and quantity 400, and i ends on the 400.
                            IndexStock is_ = new IndexStock();
                            is_.Symbol = bodyContents[++i];
                            i++;
                            is_.Code = bodyContents[++i];
                            i++;
                            is_.Weight = Double.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            i++;
                            is_.TheoricalQty = Double.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            indexComposition.IndexStocks.Add(is_);
                            break;
                        case updateDateFieldCode:
                            indexComposition.UpdateDate = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case sourceModuleFieldCode:
                            // Cast through byte before the enum, so in an unchecked context only
                            // the low eight bits remain, e.g. 257 gives 1.
                            indexComposition.SourceModule = (SystemModule)(byte)(Int32.Parse(bodyContents[++i], CultureInfo.InvariantCulture));
                            break;
                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Each catch maps a different failure to its own InvalidEFMsgException message,
                // carrying the original message text.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFIndexCompositionMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFIndexCompositionMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFIndexCompositionMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFIndexCompositionMsgk.", message.ToString());
            }
        }

        public EFIndexCompositionMsg(IndexComposition comp) : this()
        {
            this.indexComposition = comp;
        }

        public override string ToString()
        {
            return Convert(indexComposition);
        }

        public override string BuildHumanReadableString()
        {
            // Appends the composition's own ToString right after the base text, with no separator
            // added here.
            return base.BuildHumanReadableString() + indexComposition.ToString();
        }

        /// <summary>
        /// Fields are written in a fixed order: index code, previous close, frequency, stock count,
        /// the optional date and module, then one four-field group per stock. The parser accepts
        /// the single-valued fields in any order, but each stock group must keep the order symbol,
        /// symbolC, weight, TQty.
        /// </summary>
        public static string Convert(IndexComposition indexComposition)
        {
            StringBuilder sb = new StringBuilder();

            AppendHeader(sb, msgTypeCode);

            AppendBodyField(sb, indexCodeFieldCode, indexComposition.IndexCode);
            // The invariant culture writes a point as the decimal separator, e.g. 1234.5 rather
            // than 1234,5, which matches the parse side.
            AppendBodyField(sb, previousClosingIndexFieldCode, indexComposition.PreviousClosingIndex.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(sb, indexCalculationFrequencyFieldCode, ((short)indexComposition.IndexCalculationFrequency).ToString());
            // Taken from the NumberOfStocks property, not from the IndexStocks count, so the two
            // are sent independently.
            AppendBodyField(sb, numberOfStocksFieldCode, indexComposition.NumberOfStocks.ToString());
            // MinValue for the date and Unknown for the module mean "not set", so those fields
            // are omitted.
            if (indexComposition.UpdateDate != DateTime.MinValue)
                AppendBodyField(sb, updateDateFieldCode, indexComposition.UpdateDate.ToString(CultureInfo.InvariantCulture));
            if (indexComposition.SourceModule != SystemModule.Unknown)
                AppendBodyField(sb, sourceModuleFieldCode, ((int)indexComposition.SourceModule).ToString());

            foreach (IndexStock is_ in indexComposition.IndexStocks)
            {
                AppendBodyField(sb, symbolFieldCode, is_.Symbol);
                AppendBodyField(sb, symbolCodeFieldCode, is_.Code);
                AppendBodyField(sb, weightFieldCode, is_.Weight.ToString(CultureInfo.InvariantCulture));
                AppendBodyField(sb, theoricalQtyFieldCode, is_.TheoricalQty.ToString(CultureInfo.InvariantCulture));
            }

            return sb.ToString();
        }

        public override object Clone()
        {
            EFIndexCompositionMsg idx = new EFIndexCompositionMsg();

            idx.CopyMsgFieldsFrom(this);

            // Builds a separate IndexComposition from the current one instead of handing the clone
            // the same object.
            idx.indexComposition = new IndexComposition(this.IndexComposition);

            return idx;
        }
    }
}
