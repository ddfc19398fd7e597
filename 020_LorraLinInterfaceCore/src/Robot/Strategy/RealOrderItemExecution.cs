/*
 * Presents a list of real orders as one aggregated execution, with a combined quantity, volume and
 * average price. All three values are recomputed on each read by GetVolumeAndQuantity, so their
 * setters throw. Symbol and side come from the first order. When AddOpenQtyAndPx is set, each
 * order's unfilled quantity is treated as filled at its limit price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal class RealOrderItemExecution : IExecution
    {
        /// <summary>
        /// The constructor and Clone keep the caller's list reference, so a clone sees the same
        /// orders as the original.
        /// </summary>
        private IList<IRealOrderItem> _realOrders;
        private bool _addOpenQtyAndPx;

        #region Constructors

        public RealOrderItemExecution()
        {
            _realOrders = new List<IRealOrderItem>();
        }

        public RealOrderItemExecution(IList<IRealOrderItem> realOrders)
        {
            _realOrders = realOrders;
        }
        #endregion

        #region Props

        public string Symbol
        {
            // The first order alone determines Symbol, and an empty list gives null.
            get { return _realOrders.Count > 0 ? _realOrders.First().Symbol : null; }
            set { throw new InvalidOperationException("RealOrderItemExecution.Symbol.set is not supported."); }
        }

        public Side Side
        {
            get 
            {
                if (_realOrders.Count == 0)
                    return Side.Unknown;
                OrderSide rSide = _realOrders.First().OrderSide;
                return Utils.ToLorralinFix(rSide);
            }
            set { throw new InvalidOperationException("RealOrderItemExecution.Side.set is not supported."); }
        }

        public decimal AvgPx
        {
            get
            {
                decimal volume;
                decimal quantity;
                GetVolumeAndQuantity(out volume, out quantity);
                // Example: a volume of 2200 over a quantity of 200 gives 11. A zero quantity
                // returns decimal.MinValue.
                return quantity == 0 ? /*Can have position and no Executions*/ decimal.MinValue : volume/quantity;
            }
            set { throw new InvalidOperationException("Can't call RealOrderItemExecutionList.AvgPx.set"); }
        }

        public decimal Volume
        {
            get
            {
                decimal volume, quantity;
                GetVolumeAndQuantity(out volume, out quantity);
                return volume;
            }
            set { throw new InvalidOperationException("RealOrderItemExecution.Volume.set is not supported."); }
        }

        public decimal Quantity
        {
            get
            {
                decimal volume, quantity;
                GetVolumeAndQuantity(out volume, out quantity);
                return quantity;
            }
            set { throw new InvalidOperationException("RealOrderItemExecution.Quantity.set is not supported."); }
        }

        public bool AddOpenQtyAndPx
        {
            get { return _addOpenQtyAndPx; }
            set { _addOpenQtyAndPx = value; }
        }
        internal IList<IRealOrderItem> RealOrders
        {
            get { return _realOrders; }
            set { _realOrders = value;}
        }
        #endregion

        public void GetVolumeAndQuantity(out decimal volume, out decimal quantity)
        {
            Int64 quantityVal = 0;
            decimal volumeVal = 0m;
            StockInfo info = null;
            foreach (var o in _realOrders)
            {
                decimal? px = o.ExactAvgPrice;
                double? qty = o.CumQty;
                // A missing CumQty counts as zero filled shares.
                double fixedOrderQty = qty ?? 0; // In Qty of Shares
                
                if(_addOpenQtyAndPx)
                {
                    // Example: OrderQty 100 with CumQty 40 at price 10 and PriceLimit 12 leaves 60
                    // open. The blended price is (400 + 720) / 100 = 11.2 on 100 shares.
                    double openOrderQty = o.OrderQty - fixedOrderQty;
                    if (openOrderQty > 0.00001)
                    {
                        px = ((px??0)* (decimal)fixedOrderQty + (decimal)(openOrderQty*o.PriceLimit))/(decimal)o.OrderQty;
                        qty = fixedOrderQty + openOrderQty;
                    }
                }

                // Orders without a price or quantity are skipped. The open-quantity blend sets a
                // price, so it also brings in orders that have no fill yet.
                if (px.HasValue && qty.HasValue)
                {
                    if(info == null || info.Symbol != o.Symbol)
                        info = DataManager.GetInfo(o.Symbol);
                    
                    // The quantity is truncated to a whole number, so 40.7 counts as 40 in both
                    // the volume and the quantity.
                    Int64 NumLots = (Int64)qty.Value;

                    volumeVal += px.Value * NumLots;
                    quantityVal += NumLots;
                }

            }
            volume = volumeVal;
            quantity = (decimal) quantityVal;
        }

        public override string ToString()
        {
            decimal volume;
            decimal quantity;
            GetVolumeAndQuantity(out volume, out quantity);
            string symbol = "?";
            if(_realOrders.Count > 0) symbol = _realOrders[0].Symbol;
            return string.Format("qty:{0:N0} px:{1}, vol:{2} sym:{3} ros:{4}", quantity, quantity != 0 ? (object)(volume / quantity) : "?", volume, symbol, _realOrders.Count);
        }

        public object Clone()
        {
            return new RealOrderItemExecution(_realOrders) { AddOpenQtyAndPx = _addOpenQtyAndPx };
        }
    }
}
