using System;
namespace IxnoZa.Structures
{
	/// <summary>
	/// Basic security info shared between the server and the client. General cached info which avoids
	/// having the client need to contact the server to get this info.
	/// </summary>
	[Serializable]
	public class SecurityInfo
	{
        public const string _Unknown = "Unknown";
		private byte marketSegmentID;						///< Market segment id for this instrument, in case of Options, it is different than MarketSegment.
		private string symbol;								///< Symbol of the instrument.
		private string securityID = _Unknown;				///< SecurityID for this instrument if applicable (unique fro the instrument), otherwise Unknown.
		private string securityIDSource = _Unknown;			///< Source of the SecurityID, often the Exchange if defined or Unknown.
		private string iSIN = _Unknown;						///< Defines ISIN for a security if required and/or provided for this instrument.
		/// <summary>
		/// Negative values are clamped to zero by the TickSizeDenominator setter; the field default
		/// of 2 is also the value ToString treats as usual and leaves out.
		/// </summary>
		private int tickSizeDenominator = 2;				///< Tick size denomintaor of the instrument (almost always 2).
		private float minPriceIncrement = 0.01f;			///< Defines the granularity allowed for price values for the instrument
		private int minQuantity;							///< Minimun number of contracts allowed for the instrument
		private int minCrossQuantity;						///< Minimum cross order size allowed for the instrument
		private int roundLot = 100;							///< Defines the allowed round lot size for the instrument
		private Exchange exchange;							///< Exchange for this instrument
		private Commodity commodity;						///< Commodity for this instrument
		private SecurityProduct product;					///< Product for this instrument
		private EFSecuritySubType securitySubType;
		private object userData;							///< Generic object reference for user data on clients
        private string securityExchange;                    ///< SecurityExchange Tag 207
        private int maxOrderQty;                            ///< Defines the max number of contracts allowed for this instrument, Tag 111
        private string currency;                            ///< Currency for the security, Tag 15
        private string securityType;                        ///< Tag 167

        /// / <summary>
        /// <para>
        /// Default constructor.</para>
        /// </summary>
        public SecurityInfo() { }

        /// / <summary>
        /// <para>
        /// Copy Contstructor.</para>
        /// </summary>
        /// <param name="other"> Property description.
        /// </param>
        public SecurityInfo(SecurityInfo other)
		{
            // Not every field is copied here: userData, securityExchange and securityType keep
            // their defaults, unlike CopyFrom, which does copy userData.
            MarketSegmentID = other.MarketSegmentID;
			tickSizeDenominator = other.tickSizeDenominator;
			minQuantity = other.minQuantity;
			minCrossQuantity = other.minCrossQuantity;
			minPriceIncrement = other.minPriceIncrement;
			symbol = other.symbol;
			securityID = other.securityID;
			securityIDSource = other.securityIDSource;
			iSIN = other.iSIN;
			roundLot = other.roundLot;
			exchange = other.exchange;
			commodity = other.commodity;
			product = other.product;
			securitySubType = other.securitySubType;
            currency = other.Currency;
            maxOrderQty = other.maxOrderQty;
		}

        /// / <summary>
        /// <para>
        /// Market segment id for this instrument, in case of Options, it is different than MarketSegment.</para>
        /// </summary>
        public byte MarketSegmentID
        {
            get { return marketSegmentID; }
            set { marketSegmentID = value; }
        }


        /// / <summary>
        /// <para>
        /// Tick size denomintaor of the instrument (almost always 2).</para>
        /// </summary>
        public int TickSizeDenominator {
		get { return tickSizeDenominator; }
		set	{
				tickSizeDenominator = value;
				if (tickSizeDenominator <0) {
					tickSizeDenominator=0;
				}
			}
		}
	
        /// / <summary>
        /// <para>
        /// Defines the granularity allowed for price values for the instrument.</para>
        /// </summary>
        public float MinPriceIncrement
        {
            get { return minPriceIncrement; }
            set { minPriceIncrement = value; }
        }

        /// / <summary>
        /// <para>
        /// Symbol of the instrument.</para>
        /// </summary>
        public string Symbol {
			get { return symbol; }
			set 
			{
				// Throws on a null value, so Symbol cannot be cleared through the setter;
				// surrounding whitespace is dropped, so " ABC " and "ABC" compare equal.
				symbol = value.Trim();
			}
		}

		/// / <summary>
		/// <para>
		/// SecurityID for this instrument if applicable (unique fro the instrument), otherwise Unknown.</para>
		/// </summary>
		public string SecurityID {
			get { return securityID; }
			set 
			{
                // A numeric id is normalized through ulong, so " 007" is stored as "7"; anything
                // that fails to parse, such as an ISIN-like text, is kept exactly as given,
                // untrimmed.
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        securityID = ulong.Parse(value.Trim()).ToString();
                    }
                    catch
                    {
                        // Catches every parse failure, including overflow past ulong.MaxValue, so
                        // such ids are stored raw.
                        securityID = value;
                    }
                }
                else
                {
                    securityID = value;
                }
            }
		}
	
        /// / <summary>
        /// <para>
        /// Source of the SecurityID, often the Exchange if defined or Unknown.</para>
        /// </summary>
        public string SecurityIDSource
        {
            get { return securityIDSource; }
            set { securityIDSource = value; }
        }

        /// / <summary>
        /// <para>
        /// Defines ISIN for a security if required and/or provided for this instrument.</para>
        /// </summary>
        public string ISIN
        {
            get { return iSIN; }
            set { iSIN = value; }
        }

        /// / <summary>
        /// <para>
        /// Defines the allowed round lot size for the instrument.</para>
        /// </summary>
        public int RoundLot
        {
            get { return roundLot; }
            set { roundLot = value; }
        }
	
		/// / <summary>
		/// <para>
		/// Exchange for this instrument.</para>
		/// </summary>
		public Exchange Exchange {
			get { return exchange; }
			set { exchange = value; }
		}
	
		/// / <summary>
		/// <para>
		/// Commodity for this instrument.</para>
		/// </summary>
		public Commodity Commodity {
			get { return commodity; }
			set { commodity = value; }
		}
	
		/// / <summary>
		/// <para>
		/// Product for this instrument.</para>
		/// </summary>
		public SecurityProduct Product {
			get { return product; }
			set { product = value; }
		}
	
		/// / <summary>
		/// <para>
		/// IxnoZa.Structures.EFSecuritySubType.</para>
		/// </summary>
		public EFSecuritySubType SecuritySubType {
			get { return securitySubType; }
			set { securitySubType = value; }
		}

		/// / <summary>
		/// <para>
		/// Minimun number of contracts allowed for the instrument.</para>
		/// </summary>
		public int MinQuantity {
			get { return minQuantity; }
			set { minQuantity = value; }
		}
	
		/// / <summary>
		/// <para>
		/// Minimum cross order size allowed for the instrument.</para>
		/// </summary>
		public int MinCrossQuantity {
			get { return minCrossQuantity; }
			set { minCrossQuantity = value; }
		}

        /// / <summary>
        /// <para>
        /// Defines the max number of contracts allowed for this instrument, Tag 111.</para>
        /// </summary>
        public int MaxOrderQty
        {
            get { return maxOrderQty; }
            set { maxOrderQty = value; }
        }

        /// / <summary>
        /// <para>
        /// Generic object reference for user data on clients.</para>
        /// </summary>
        public object UserData
        {
            get { return userData; }
            set { userData = value; }
        }

        /// / <summary>
        /// <para>
        /// Indicates SecurityExchange Tag 207.</para>
        /// </summary>
        public string SecurityExchange
        {
            get { return securityExchange; }
            set { securityExchange = value; }
        }

        /// / <summary>
        /// <para>
        /// Gets or sets Currency for the security, Tag 15.</para>
        /// </summary>
        public String Currency
        {
            get { return currency; }
            set { currency = value; }
        }

        public String SecurityType
        {
            get { return securityType; }
            set { securityType = value; }
        }
        /// <summary>
        /// Goes through the property setters, so SecurityID is renormalized; the symbol is copied
        /// as it is, so a source whose Symbol was never set gives null rather than throwing in the
        /// Symbol setter. securityExchange and securityType are not copied.
        /// </summary>
        public void CopyFrom(SecurityInfo other)
		{
            MarketSegmentID = other.MarketSegmentID;
            TickSizeDenominator = other.TickSizeDenominator;
            MinPriceIncrement = other.MinPriceIncrement;
            symbol = other.symbol;
            SecurityID = other.SecurityID;
            SecurityIDSource = other.SecurityIDSource;
            ISIN = other.ISIN;
            RoundLot = other.RoundLot;
            MinQuantity = other.MinQuantity;
            MinCrossQuantity = other.MinCrossQuantity;
            Exchange = other.Exchange;
            Commodity = other.Commodity;
            Product = other.Product;
            SecuritySubType = other.SecuritySubType;
            UserData = other.UserData;
            currency = other.Currency;
            maxOrderQty = other.maxOrderQty;
		}

		public override string ToString()
		{
			return "Symbol=" + Symbol;
		}

		/// <summary>
		/// Compares most copied fields, but not currency, userData, securityExchange or
		/// securityType, so objects differing only there are equal.
		/// </summary>
		public override bool Equals(Object other)
		{
			SecurityInfo o = other as SecurityInfo;
			if (o == null)
			{
				return false;
			}
            if (MarketSegmentID != o.MarketSegmentID)
            {
                return false;
            }
			if (tickSizeDenominator != o.tickSizeDenominator)
			{
				return false;
			}
			// Exact float comparison; increments computed in different ways may compare unequal.
			if (minPriceIncrement != o.minPriceIncrement)
			{
				return false;
			}
			if (securityID != o.securityID)
			{
				return false;
			}
			if (symbol != o.symbol)
			{
				return false;
			}
	
			if (securityIDSource != o.securityIDSource)
			{
				return false;
			}
	
			if (iSIN != o.iSIN)
			{
				return false;
			}
	
			if (roundLot != o.roundLot)
			{
				return false;
			}
			if (this.MinQuantity != o.MinQuantity)
			{
				return false;
			}
			if (this.MinCrossQuantity != o.MinCrossQuantity)
			{
				return false;
			}
            if (this.maxOrderQty != o.maxOrderQty)
            {
                return false;
            }
            if (this.exchange != o.exchange)
			{
				return false;
			}
			if (this.commodity != o.commodity)
			{
				return false;
			}
	
			if (this.product != o.product)
			{
				return false;
			}
			if (this.securitySubType != o.securitySubType)
			{
				return false;
			}
	
			return true;
		}
		
		/// <summary>
		/// Hashing falls back to the object identity while Equals compares values, so two equal
		/// instances normally hash differently and do not match as keys in a hash-based collection.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
