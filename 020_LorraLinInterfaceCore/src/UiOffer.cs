using System;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// One price level (offer) of a book side, as the book grids show it.
	/// </summary>
	public class UiOffer
	{
		public UiOffer()
		{
		}

		public UiOffer(double price, double qty)
		{
			Price = price;
			Qty = qty;
		}

		/// <summary>
		/// Copy, so that writing it back by index makes a BindingList raise ItemChanged.
		/// </summary>
		public UiOffer(UiOffer other)
		{
			Id = other.Id;
			OfferSide = other.OfferSide;
			Price = other.Price;
			Qty = other.Qty;
			Party = other.Party;
			CreateTime = other.CreateTime;
			RemoveTime = other.RemoveTime;
		}

		public string Id { get; set; }
		public Side OfferSide { get; set; }
		public double Price { get; set; }
		public double Qty { get; set; }
		public TradeParty Party { get; set; }
		public DateTime CreateTime { get; set; }
		public DateTime RemoveTime { get; set; }

		/// <summary>
		/// Broker shown in the book grids: its name, else its exchange code.
		/// </summary>
		public string PartyNameOrCode
		{
			get { return Party == null ? null : Party.NameOrExchangeCode; }
		}

		/// <summary>
		/// True when this level lies beyond px (more than tolerance) for an order hitting its side:
		/// a sell level above px, a buy level below px.
		/// </summary>
		public bool IsOut(double px, double tolerance)
		{
			if (OfferSide == Side.Sell)
				return Price > px + tolerance;
			return Price < px - tolerance;
		}
	}
}
