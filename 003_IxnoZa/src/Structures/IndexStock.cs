/*
 * Describes one constituent of an index: symbol, code, weight, theoretical quantity and two found
 * flags. IndexComposition creates copies of these and updates their weight and quantity during
 * merges.
 */
namespace IxnoZa.Structures {
    public class IndexStock {
        protected string symbol;
        protected string code;
        protected double weight;
        private double theoricalQty;
        protected bool found;
        /// <summary>
        /// Starts true. No constructor takes it as a parameter, so instances built by either
        /// parameterised constructor, including copies, read true.
        /// </summary>
        protected bool closePriceFound = true;


        public IndexStock() { }

        public IndexStock
            ( string symbol
            , string code
            , double weight
            , double theoreticalQty
            , bool found) {
            this.symbol = symbol;
            this.code = code;
            this.weight = weight;
            this.theoricalQty = theoreticalQty;
            this.found = found;
        }

        /// <summary>
        /// Reads the source's fields directly and passes them to the five-argument constructor.
        /// ClosePriceFound is therefore not copied.
        /// </summary>
        public IndexStock(IndexStock _IndexStock) : this(_IndexStock.symbol, _IndexStock.code, _IndexStock.weight, _IndexStock.theoricalQty, _IndexStock.found) { }


        public string Symbol { get { return symbol; } set { symbol = value; } }
        public string Code { get { return code; } set { code = value; } }
        public double Weight { get { return weight; } set { weight = value; } }
        public bool Found { get { return found; } set { found = value; } }
        public bool ClosePriceFound { get { return closePriceFound; } set { closePriceFound = value; } }
        public double TheoricalQty { get { return theoricalQty; } set { theoricalQty = value; } }
    }
}
