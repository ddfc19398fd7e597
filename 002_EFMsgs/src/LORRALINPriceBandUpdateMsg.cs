/*
 * Wraps a PriceBand as an EFMsg whose message type is set to "LORRALIN04" by both constructors.
 * The band can only be read after construction.
 */
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class LORRALINPriceBandUpdateMsg : EFMsg
    {
        public const string msgTypeCode = "LORRALIN04";

        private PriceBand priceBand;

        public LORRALINPriceBandUpdateMsg()
        {
            this.msgType = LORRALINPriceBandUpdateMsg.msgTypeCode;
            // The parameterless form always supplies a new PriceBand, so PriceBand is not null
            // unless null is passed to the other constructor.
            priceBand = new PriceBand();
        }

        public LORRALINPriceBandUpdateMsg(PriceBand priceBand)
        {
            this.msgType = LORRALINPriceBandUpdateMsg.msgTypeCode;
            this.priceBand = priceBand;
        }

        public PriceBand PriceBand
        {
            get { return priceBand; }
        }
    }
}
