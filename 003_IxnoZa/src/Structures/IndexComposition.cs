/*
 * Holds one index's composition: header values such as code, stock count, previous close and
 * calculation frequency, plus an untyped list of IndexStock entries. AddIndexStocks is the only
 * path that fills the list. It merges incoming entries into the existing ones by trimmed symbol.
 * Matching entries get their weight and theoretical quantity updated, and new entries are appended
 * as copies, so repeated calls build up a single list. The copy constructor copies the header
 * values and then runs the same merge into its own fresh empty list. ToString renders everything
 * on one line for logging.
 */
using System;
using System.Text;
using System.Collections;

namespace IxnoZa.Structures {
    public class IndexComposition {
        /// <summary>
        /// Defaults to true and is not copied by the copy constructor, so a copy always starts at
        /// true.
        /// </summary>
        public bool SentTheoricalQty { get { return sentTheoricalQty; } set { sentTheoricalQty = value; } }
        public string IndexCode { get { return indexCode; } set { indexCode = value; } }
        public bool IsLastMessage { get { return isLastMessage; } set { isLastMessage = value; } }
        public int NumberOfStocks { get { return numberOfStocks; } set { numberOfStocks = value; } }
        public double PreviousClosingIndex { get { return previousClosingIndex; } set { previousClosingIndex = value; } }
        public SIIndexCalculationFrequency IndexCalculationFrequency { get { return indexCalculationFrequency; } set { indexCalculationFrequency = value; } }

        /// <summary>
        /// The setter swaps in the caller's list as is, and that list may be null. Every element
        /// must be an IndexStock: the loops cast each element and throw InvalidCastException on any
        /// other type.
        /// </summary>
        public ArrayList IndexStocks { get { return indexStocks; } set { indexStocks = value; } }
        /// <summary>
        /// Each incoming entry is compared with each existing one using Symbol.Trim(), so " PETR4"
        /// and "PETR4 " match. On a match only Weight and TheoricalQty are overwritten; Symbol,
        /// Code and Found keep their old values. A symbol repeated within one call first adds a
        /// copy, and the later occurrence then updates that copy. Either list holding a null Symbol
        /// throws on Trim.
        /// </summary>
        public void AddIndexStocks(ArrayList _indexStocks) 
        {
            foreach (IndexStock indexStock in _indexStocks) 
            {
                bool existStock = false;
                foreach (IndexStock iStock in indexStocks) 
                {
                    if (indexStock.Symbol.Trim().Equals(iStock.Symbol.Trim())) 
                    {
                        iStock.Weight = indexStock.Weight;
                        iStock.TheoricalQty = indexStock.TheoricalQty;                        
                        existStock = true;
                        break;
                    }
                }
                if (!existStock)
                {
                    // Storing a copy keeps later changes to the caller's IndexStock objects out of
                    // this composition.
                    indexStocks.Add(new IndexStock(indexStock));
                }
            }
        }
        public DateTime UpdateDate { get { return updateDate; } set { updateDate = value; } }
        public SystemModule SourceModule { get { return sourceModule; } set { sourceModule = value; } }

        private bool sentTheoricalQty = true;
        private string indexCode;
        private bool isLastMessage;
        private int numberOfStocks;
        private double previousClosingIndex;
        private SIIndexCalculationFrequency indexCalculationFrequency;
        /// <summary>
        /// Starts as an empty list, so AddIndexStocks works on a new instance without first setting
        /// IndexStocks.
        /// </summary>
        private ArrayList indexStocks = new ArrayList();
        /// <summary>
        /// DateTime.MinValue marks an update time that has never been set.
        /// </summary>
        private DateTime updateDate = DateTime.MinValue;        
        private SystemModule sourceModule = SystemModule.Unknown;

        public IndexComposition() {}

        /// <summary>
        /// The result shares no IndexStock objects with the source. SentTheoricalQty is not copied
        /// and stays at its default.
        /// </summary>
        public IndexComposition(IndexComposition other) {
            IndexCode = other.IndexCode;
            IsLastMessage = other.IsLastMessage;
            NumberOfStocks = other.NumberOfStocks;
            PreviousClosingIndex = other.PreviousClosingIndex;
            IndexCalculationFrequency = other.IndexCalculationFrequency;            
            UpdateDate = other.UpdateDate;                        
            SourceModule = other.SourceModule;

            // Runs on this instance's own empty list, so each source stock becomes a new
            // IndexStock. The IndexStock copy constructor does not carry ClosePriceFound, so
            // copies read true.
            AddIndexStocks(other.IndexStocks);
        }
        
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" IndexCode=");
            sb.Append(indexCode);
            sb.Append(" IsLastMessage=");
            sb.Append(isLastMessage);
            sb.Append(" NumberOfStocks=");
            sb.Append(numberOfStocks);
            sb.Append(" PreviousClosingIndex=");
            sb.Append(previousClosingIndex);
            sb.Append(" IndexCalculationFrequency=");
            sb.Append(indexCalculationFrequency);                       
            sb.Append(" IndexStocks=");            
            // The public setter can leave the list null, so null is printed as "(null)" instead of
            // being iterated.
            if (IndexStocks != null)
            {
                foreach (IndexStock indexStock in IndexStocks)
                {
                    sb.Append("[Symbol=");
                    sb.Append(indexStock.Symbol);
                    sb.Append(" Code=");
                    sb.Append(indexStock.Code);
                    sb.Append(" Weight=");
                    sb.Append(indexStock.Weight);
                    sb.Append(" Found=");
                    sb.Append(indexStock.Found);
                    sb.Append(" TheoricalQty=");       
                    sb.Append(indexStock.TheoricalQty);       
                    // Every entry, including the last, ends with ", ".
                    sb.Append("], ");        
                }
            }
            else
            {
                sb.Append("(null)");
            }
            
            sb.Append(" UpdateDate=");
            sb.Append(UpdateDate);
            sb.Append(" SourceModule=");
            sb.Append(SourceModule);
            
            return sb.ToString();
        }
    }
}
