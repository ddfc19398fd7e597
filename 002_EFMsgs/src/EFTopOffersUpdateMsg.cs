/*
 * Parses and builds the EF07 message that carries one symbol's top offers. The EFMsg-taking
 * constructor reads the split body tokens as code/value pairs into a TopOffersBook. Each offer is
 * a fixed block of five pairs that goes to ParseOffer, which adds one Offer to that shared book.
 * Convert goes the other way and writes the header, symbol, offer count, optional first ask and
 * bid ids, every offer and the update time. ToString runs Convert on the held book, and any parse
 * failure is rethrown as InvalidEFMsgException carrying the source message text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using IxnoZa.Exceptions;
using IxnoZa.Structures;



namespace EFMsgs
{
	public class EFTopOffersUpdateMsg : EFMsg
	{
        

		public const string msgTypeCode = "EF07";


		private const string symbolFieldCode = "55";
		private const string numOffersFieldCode = "268";
		private const string offerTypeFieldCode = "269";
		private const string offerPositionFieldCode = "290";
		private const string offerPriceTypeFieldCode = "5004";
		private const string offerPriceFieldCode = "270";
		private const string offerVolumeFieldCode = "271";
		private const string updateDateTimeFieldCode = "5015";
        private const string FirstBidIdFieldCode = "BOI";
        private const string FirstAskIdFieldCode = "AOI";

        /// <summary>
        /// Pairs per offer are type, position, price type, price and volume, so one offer spans ten
        /// body tokens.
        /// </summary>
        private const int numberOfFieldsInOffer = 5;

		
		/// <summary>
		/// The parsing constructor fills this object in place, and offers read from a message are
		/// appended to its Offers list.
		/// </summary>
		private TopOffersBook topOffersBook = new TopOffersBook();



        
		/// <summary>
		/// Only sets the type code; the public constructors chain here so msgType is ready before
		/// the type check runs.
		/// </summary>
		private EFTopOffersUpdateMsg()
		{
			msgType = msgTypeCode;
		}
		public EFTopOffersUpdateMsg(EFMsg message)
			: this()
		{
			if (msgType != message.msgType)
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTopOffersUpdateMsg because its type does not match the expected.",
												message.ToString());
			}

			// Shares the source message's token list by reference and reads it as alternating
			// field code and value.
			this.bodyContents = message.bodyContents;

			try
			{
				
				for (int i = 0; i < this.bodyContents.Count; i++)
				{
					switch (this.bodyContents[i])
					{
						case symbolFieldCode:
                            // ++i moves onto the value token. If the code is the last token, the
                            // index goes out of range and the first catch reports a missing value.
                            // A repeated code overwrites the earlier value.
                            topOffersBook.Symbol = bodyContents[++i];
							break;
						
						case FirstAskIdFieldCode:
							topOffersBook.FirstAskId = bodyContents[++i];
							break;

                        case FirstBidIdFieldCode:
							topOffersBook.FirstBidId = bodyContents[++i];
							break;

						// The count value is skipped, not checked. Offers are counted by how many
						// 269 blocks appear, and Convert writes Offers.Count back out.
						case numOffersFieldCode:
							i++;
							break;

						case offerTypeFieldCode:
							// Assumes the offer's five pairs follow as one block that starts at
							// its type code, and hands those ten tokens to ParseOffer on their
							// own. If fewer than ten tokens remain, GetRange throws and the
							// catches below take over.
							this.ParseOffer(this.bodyContents.GetRange(i, numberOfFieldsInOffer * 2));
							// This skips nine tokens, and the loop's own i++ skips the tenth, so
							// the next pass lands just after the offer's last value.
							i += 2 * numberOfFieldsInOffer - 1;
							break;

						case updateDateTimeFieldCode:
                            // Read with the invariant culture to match the MM/dd/yyyy HH:mm:ss.fff
                            // form that Convert writes.
                            topOffersBook.BookUpdateDateTime = DateTime.Parse(this.bodyContents[++i],
                                                                              CultureInfo.InvariantCulture);
							break;


						default:
                            // Codes not handled here go to the base handler, which gets the index
                            // by reference and so can move it past the field.
                            OnUnknownField(ref i);
							break;
					}
				}
			}
			catch (ArgumentOutOfRangeException e)
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTopOffersUpdateMsg because one or more of its fields values are missing.",
												message.ToString());
			}
			catch (FormatException e)
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTopOffersUpdateMsg because it has one or more invalid fields.",
												message.ToString());
			}
			catch (InvalidEFMsgException e)
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTopOffersUpdateMsg because it has one or more invalid fields.",
												message.ToString());
			}
			catch
			{
                // Anything else thrown while parsing, such as from GetRange or an overflowing
                // number, becomes the same exception type, so callers see a single kind of
                // failure.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTopOffersUpdateMsg.",
												message.ToString());
			}
		}

        public EFTopOffersUpdateMsg(TopOffersBook book)
            :this()
        {
            topOffersBook = book;
        }

		public TopOffersBook TopOffersBook
		{
			get { return topOffersBook; }
			set { topOffersBook = value; }
		}

        public static string Convert(TopOffersBook topOffersBook)
		{
			return Convert(topOffersBook, null);
		}

		/// <summary>
		/// A builder passed in is cleared and reused, so the result holds only this message; null
		/// makes a new builder.
		/// </summary>
		public static string Convert(TopOffersBook topOffersBook, StringBuilder msg)
		{
			if (msg == null)
			{
				msg = new StringBuilder();
			}
			else
			{
				msg.Length = 0;
			}

			AppendHeader(msg, msgTypeCode);

			AppendBodyField(msg, symbolFieldCode, topOffersBook.Symbol);
			// The count comes from the list, so it always matches the number of offer blocks
			// written below.
			AppendBodyField(msg, numOffersFieldCode, topOffersBook.Offers.Count.ToString());
            // Both ids are written only when set and when Version.Number is at least 77; otherwise
            // the parser never sees these codes.
            if (topOffersBook.FirstAskId != null && Version.Number >= 77)
                AppendBodyField(msg, FirstAskIdFieldCode, topOffersBook.FirstAskId);
            if (topOffersBook.FirstBidId != null && Version.Number >= 77)
                AppendBodyField(msg, FirstBidIdFieldCode, topOffersBook.FirstBidId);
			// Each offer is written in the fixed order ParseOffer expects: type, position, price
			// type, price, volume. The parser's ten-token slicing depends on this order.
			foreach (Offer curOffer in topOffersBook.Offers)
			{
				AppendBodyField(msg, offerTypeFieldCode, ((short) curOffer.OfferSide).ToString());
				AppendBodyField(msg, offerPositionFieldCode, curOffer.Position.ToString());
				AppendBodyField(msg, offerPriceTypeFieldCode, ((short) curOffer.PriceType).ToString());
                // A non-normal price type puts the placeholder "-" in the price slot so the block
                // keeps its five pairs. ParseOffer skips that token rather than parsing it.
                if (curOffer.PriceType == PriceType.Normal)
                    AppendBodyField(msg, offerPriceFieldCode, curOffer.Price.ToString(CultureInfo.InvariantCulture));
                else
                    AppendBodyField(msg, offerPriceFieldCode, "-");
				AppendBodyField(msg, offerVolumeFieldCode, curOffer.Volume.ToString());
			}

            AppendBodyField(msg, updateDateTimeFieldCode, topOffersBook.BookUpdateDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
			return msg.ToString();
		}

		public override string ToString()
		{
			return Convert(this.topOffersBook);
		}

		/// <summary>
		/// Builds a log-style line. Unlike Convert, it formats numbers and dates in the current
		/// culture and shows each offer's Dirty flag, which Convert does not send.
		/// </summary>
		public override string BuildHumanReadableString()
		{
			StringBuilder msg = new StringBuilder();
			msg.Append(base.BuildHumanReadableString());

			msg.Append(" Details: ");
			msg.Append(" msgType=EFTopOffersUpdateMsg");

            msg.Append(" Symbol=" + topOffersBook.Symbol);
            msg.Append(" BookUpdateDateTime=" + topOffersBook.BookUpdateDateTime.ToString());
			msg.Append(" FirstAskId=" + topOffersBook.FirstAskId);
			msg.Append(" FirstBidId=" + topOffersBook.FirstBidId);
			

			msg.Append(" Offers=[");
            foreach (Offer curOffer in topOffersBook.Offers)
			{		
				msg.Append(" Position=" + curOffer.Position.ToString());
				msg.Append(" Price=" + curOffer.Price.ToString());
				msg.Append(" Volume=" + curOffer.Volume.ToString());
                msg.Append(" Dirty=" + (curOffer.Dirty ? 'y' : 'n'));
                switch (curOffer.OfferSide)
				{
					case OrderSide.Buy:
						msg.Append(" Side=B");
						break;
					case OrderSide.Sell:
						msg.Append(" Side=S");
						break;
					case OrderSide.None:
						msg.Append(" Side=?");
						break;
				}
				msg.Append(" PriceType=" + curOffer.PriceType.ToString());
			}
			msg.Append("]");
			return msg.ToString();
		}




		/// <summary>
		/// Turns one ten-token offer block into a new Offer and appends it to the book. The price
		/// type must come before the price, because the price case checks the type already set. A
		/// Normal offer's price is parsed with the invariant culture, and any other type skips the
		/// value. Any other code inside the block throws.
		/// </summary>
		private void ParseOffer(List<string> splittedOffer)
		{
			Offer offer = new Offer();

			for (int i = 0; i < splittedOffer.Count; i++)
			{
				switch (splittedOffer[i])
				{
                    case offerTypeFieldCode:
						// The number is cast to OrderSide without a range check, so an unlisted
						// number gives an unnamed enum value.
						offer.OfferSide = (OrderSide) Int32.Parse(splittedOffer[++i]);
						break;

					case offerPositionFieldCode:
						offer.Position = Int32.Parse(splittedOffer[++i]);
						break;

					case offerPriceTypeFieldCode:
						offer.PriceType = (PriceType) Int32.Parse(splittedOffer[++i]);
						break;

					case offerPriceFieldCode:
                        if (offer.PriceType == PriceType.Normal)
                        {
                            offer.Price = Single.Parse(splittedOffer[++i], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            i++;
                        }
						break;

					case offerVolumeFieldCode:
						offer.Volume = Int64.Parse(splittedOffer[++i]);
						break;


					default:
                        throw new InvalidEFMsgException();
				}
			}

			this.topOffersBook.Offers.Add(offer);
		}
	}
}
