/*
 * Holds one row of an intraday position: bought and sold share counts with their cash volumes,
 * from which net quantity, net cash and average prices are derived on each read. Position changes
 * the raw quantities as fills arrive, clears them with Reset and snapshots rows with CopyFrom.
 * ReversionCashQty, BidPx and AskPx use double.MinValue to mean no value, and NetReversionPerc
 * starts as NaN.
 */
using System;

namespace LorraLin.Interface.Core.Orders
{
	internal class InstrumentPosition : IEquatable<InstrumentPosition>
	{
		public InstrumentPosition() { }

		private string _symbol;
		public string Symbol { get { return _symbol; } set { _symbol = value; } }

		private string _uniqueName;
		public string UniqueName { get { return _uniqueName; } set { _uniqueName = value; } }

		private long _buyQty;
		public long BuyQty { get { return _buyQty; } set { _buyQty = value; } }

		private long _sellQty;
		public long SellQty { get { return _sellQty; } set { _sellQty = value; } }

		private double _buyCashQty;
		public double BuyCashQty { get { return _buyCashQty; } set { _buyCashQty = value; } }

		private double _sellCashQty;
		public double SellCashQty { get { return _sellCashQty; } set { _sellCashQty = value; } }

		/// <summary>
		/// Returns 0 when nothing was bought, so Utils.CalcPriceFromVolume is never called with a
		/// zero quantity. Otherwise the price comes from that call on this Symbol's quantity and
		/// cash.
		/// </summary>
		public double BuyPx
		{
			get
			{
				long qty = BuyQty;
				if (qty == 0) return 0;
				return Utils.CalcPriceFromVolume(Symbol, qty, BuyCashQty);
			}
		}

		public double SellPx
		{
			get
			{
				long qty = SellQty;
				if (qty == 0) return 0;
				return Utils.CalcPriceFromVolume(Symbol, qty, SellCashQty);
			}
		}

		/// <summary>
		/// Positive when long: buying 300 and selling 100 gives 200.
		/// </summary>
		public long NetQty { get { return (BuyQty - SellQty); } }

		/// <summary>
		/// Uses buy cash minus sell cash so the sign follows NetQty, the opposite of NetCashQty. A
		/// flat position returns 0.
		/// </summary>
		public double NetPx
		{
			get
			{
				long qty = NetQty;
				if (qty == 0) return 0;
				return Utils.CalcPriceFromVolume(Symbol, qty, BuyCashQty - SellCashQty);
			}
		}

		/// <summary>
		/// Cash received minus cash paid, so a net buyer has a negative value.
		/// </summary>
		public double NetCashQty { get { return (SellCashQty - BuyCashQty); } }

		private double _reversionCashQty = double.MinValue;
		public double ReversionCashQty { get { return this._reversionCashQty; } set { this._reversionCashQty = value; } }

		public double NetReversionCashQty { get { return ReversionCashQty + NetCashQty; } }

		private double _netReversionPerc = double.NaN;
		public double NetReversionPerc { get { return this._netReversionPerc; } set { this._netReversionPerc = value; } }

		private double _bidPx = double.MinValue;
		public double BidPx { get { return _bidPx; } set { _bidPx = value; } }

		private double _askPx = double.MinValue;
		public double AskPx { get { return _askPx; } set { _askPx = value; } }

		private int _decimalPlaces;
		public int DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = value; } }

		/// <summary>
		/// Identity equality: two rows with the same UniqueName and values are still unequal.
		/// </summary>
		public bool Equals(InstrumentPosition other)
		{
			return ReferenceEquals(this, other);
		}

		/// <summary>
		/// Key function for the data sync in Position, where rows with the same UniqueName replace
		/// each other.
		/// </summary>
		public static string GetKey(InstrumentPosition pos)
		{
			return pos.UniqueName;
		}

		/// <summary>
		/// Clears quantities, cash and the reversion cash back to its no-value marker. Symbol,
		/// UniqueName, DecimalPlaces, bid, ask and NetReversionPerc are kept.
		/// </summary>
		internal void Reset()
		{
			_buyQty = 0;
			_sellQty = 0;
			_buyCashQty = 0;
			_sellCashQty = 0;
			ReversionCashQty = double.MinValue;
		}

		/// <summary>
		/// Returns true if any of the eight copied fields differed before the copy. BidPx, AskPx
		/// and NetReversionPerc are neither compared nor copied.
		/// </summary>
		internal bool CopyFrom(InstrumentPosition a)
		{
			bool changedFound = this.Symbol != a.Symbol ||
				this.UniqueName != a.UniqueName ||
				this.BuyQty != a.BuyQty ||
				this.SellQty != a.SellQty ||
				this.BuyCashQty != a.BuyCashQty ||
				this.SellCashQty != a.SellCashQty ||
				this.DecimalPlaces != a.DecimalPlaces ||
				this.ReversionCashQty != a.ReversionCashQty;

			Symbol = a.Symbol;
			UniqueName = a.UniqueName;
			BuyQty = a.BuyQty;
			BuyCashQty = a.BuyCashQty;
			SellQty = a.SellQty;
			SellCashQty = a.SellCashQty;
			DecimalPlaces = a.DecimalPlaces;
			ReversionCashQty = a.ReversionCashQty;

			return changedFound;
		}

		public override string ToString()
		{
			// Prints <null> instead of the MinValue marker when no reversion cash is set.
			double revCash = this.ReversionCashQty;
			return string.Format("Symbol={0} NetQty={1} NetPx={2:N4} NetCashQty={3:N2} ReversionCashQty={4}",
				Symbol, NetQty, NetPx, NetCashQty, revCash != double.MinValue ? revCash.ToString("N2") : "<null>");
		}
	}
}
