/*
 * Carries a QuantityBand as an EFMsg tagged "LORRALIN05" by both constructors. QtyBand can replace
 * the band at any time.
 */
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class LORRALINQuantityBandUpdateMsg : EFMsg
    {
        public const string msgTypeCode = "LORRALIN05";

        private QuantityBand qtyBand;
        public QuantityBand QtyBand
        {
            get { return qtyBand; }
            set { qtyBand = value; }
        }

        public LORRALINQuantityBandUpdateMsg()
        {
            this.msgType = LORRALINQuantityBandUpdateMsg.msgTypeCode;
            qtyBand = new QuantityBand();
        }

        public LORRALINQuantityBandUpdateMsg(QuantityBand _qtyBand)
        {
            this.msgType = LORRALINQuantityBandUpdateMsg.msgTypeCode;
            // The band is stored by reference as given, so passing null leaves QtyBand null.
            this.qtyBand = _qtyBand;
        }

    }
}
