/*
 * Holds a serializable snapshot of per-symbol numeric measures as public mutable fields that
 * callers write directly, with no validation. AnyValueNonZero reports whether any of the float and
 * double measures carries data. ToString renders only the symbol, the three prices and the
 * timestamp, so most fields never appear in the text.
 */
using System;
namespace IxnoZa.Structures
{
    /// / <summary>
    /// <para>
    /// StrategyValue.</para>
    /// </summary>
    [Serializable]
    public class StrategyValue
    {
        /// <summary>
        /// Zero serves as the empty price, the same 0f that AnyValueNonZero treats as no data.
        /// </summary>
        public const float NULL_PX = 0f;
        public bool opening;
        public RequestTypes requestType;
        public string securitySymbol;
        public DateTime dateTime;
        public float currTime;
        public float vWapDay;
        public float vWapShort;
        public float vWapLong;
        public float vWapMid;
        public float tWapDay;
        public float tWapShort;
        public float tWapLong;
        public float tWapMid;
        public float volShort;
        public float volLong;
        public float volDay;
        public float volMid;
        public float tradePrice;
        public float bidPrice;
        public float askPrice;
        public float currVol;
        public float med_;
        public float desv1Min;
        public float desv3Min;
        public float desv5Min;
        public float price1Min;
        public float price3Min;
        public float price5Min;
        public float maxShort;
        public float minShort;
        public float maxMid;
        public float minMid;
        public float maxLong;
        public float minLong;
        public float desv1MinExp;
        public float desv3MinExp;
        public float desv5MinExp;
        public float price1MinExp;
        public float price3MinExp;
        public float price5MinExp;
        public float volatilityShort;
        public float volatilityMid;
        public float volatilityLong;
        public float volatilityDay;
        public float volatilityReturn;
        public int id;
        public double Hz_mid;
        public double Hz_long;
        public double Hz_short;

        public bool AnyValueNonZero
        {
            get
            {
                // Checks every float measure and the three double fields against zero, but leaves
                // out opening, requestType, securitySymbol, dateTime, currTime and id. So an
                // instance with only a symbol and currTime = 5 returns false, while askPrice =
                // 10.5 alone returns true. A NaN field also counts as data, because NaN != 0f is
                // true.
                return this.vWapDay != 0f || this.vWapShort != 0f || this.vWapLong != 0f || this.vWapMid != 0f || this.tWapDay != 0f || this.tWapShort != 0f || this.tWapLong != 0f || this.tWapMid != 0f || this.volShort != 0f || this.volLong != 0f || this.volDay != 0f || this.volMid != 0f || this.tradePrice != 0f || this.bidPrice != 0f || this.askPrice != 0f || this.currVol != 0f || this.med_ != 0f || this.desv1Min != 0f || this.desv3Min != 0f || this.desv5Min != 0f || this.price1Min != 0f || this.price3Min != 0f || this.price5Min != 0f || this.maxShort != 0f || this.minShort != 0f || this.maxMid != 0f || this.minMid != 0f || this.maxLong != 0f || this.minLong != 0f || this.desv1MinExp != 0f || this.desv3MinExp != 0f || this.desv5MinExp != 0f || this.price1MinExp != 0f || this.price3MinExp != 0f || this.price5MinExp != 0f || this.volatilityShort != 0f || this.volatilityMid != 0f || this.volatilityLong != 0f || this.volatilityDay != 0f || this.volatilityReturn != 0f || this.Hz_mid != 0.0 || this.Hz_long != 0.0 || this.Hz_short != 0.0;
            }
        }

        /// / <summary>
        /// <para>
        /// Provides a readable description about this object.</para>
        /// </summary>
        public override string ToString()
        {
            // Floats and the date are formatted in the current culture, so the decimal separator
            // may be a comma. A null securitySymbol prints as empty text after "symbol=".
            return string.Format("symbol={0} tradePrice={1} bidPrice={2} askPrice={3} dateTime={4}", new object[]
            {
                this.securitySymbol,
                this.tradePrice,
                this.bidPrice,
                this.askPrice,
                this.dateTime
            });
        }
    }
}
