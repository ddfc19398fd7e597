/*
 * A plain mutable execution holding a symbol, side, average price and quantity, used for merged
 * totals and estimated leg prices. decimal.MinValue in the price and decimal.MaxValue in the
 * quantity mean the value is unset, and Volume returns decimal.MaxValue while either is unset.
 */
using System;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class SimpleExecution : IExecution
    {
        private string _symbol;
        private Side _side;
        /// <summary>
        /// Sentinels for unset values. Constructors that omit the price or quantity leave these
        /// defaults in place.
        /// </summary>
        private decimal _avgPx = decimal.MinValue;
        private decimal _quantity = decimal.MaxValue;

        public SimpleExecution()
        {
        }

        public SimpleExecution(string symbol, Side side)
        {
            this._symbol = symbol;
            this._side = side;
        }

        public SimpleExecution(string symbol, Side side, decimal avgPx)
        {
            this._symbol = symbol;
            this._side = side;
            this._avgPx = avgPx;
        }

        public SimpleExecution(string symbol, Side side, decimal avgPx, decimal quantity)
        {
            this._symbol = symbol;
            this._side = side;
            this._avgPx = avgPx;
            this._quantity = quantity;
        }
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public Side Side
        {
            get { return _side; }
            set { _side = value; }
        }

        public decimal AvgPx
        {
            get { return _avgPx; }
            set { _avgPx = value; }
        }

        public decimal Volume
        {
            // An unset quantity or AvgPx returns decimal.MaxValue rather than multiplying, which would
            // overflow. Example: quantity 200 at AvgPx 9.5 gives a volume of 1900.
            get { return _quantity != decimal.MaxValue && _avgPx != decimal.MinValue ? _quantity*_avgPx : decimal.MaxValue/*Can have position and no Executions*/; }
        }

        public decimal Quantity
        {
            get { return _quantity;}
            set { _quantity = value;}
        }

        public void GetVolumeAndQuantity(out decimal volume, out decimal quantity)
        {
            volume = Volume;
            quantity = Quantity;
        }

        public Object Clone()
        {
            // Clone copies all four fields. Symbol is a string, so the copy shares no mutable
            // state with the original.
            SimpleExecution list = new SimpleExecution(this._symbol, this._side, this._avgPx);
            list.Quantity = this._quantity;
            return list;
        }

        public override string ToString()
        {
            return string.Format("Symbol={0} AvgPx={1} Quantity={2} Side={3}", _symbol, _avgPx, _quantity, _side);
        }
    }
}
