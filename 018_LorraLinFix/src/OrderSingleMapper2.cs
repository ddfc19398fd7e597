/*
 * Extends the single-order mapper so that the order also acts as its own single leg, with the leg
 * reference and quantity read from and written to the order's own fields.
 */
namespace LorraLin.Fix
{
    public class OrderSingleMapper2 : OrderSingleMapper, IOrder2, ILeg
    {
        public OrderSingleMapper2(IFieldSet fields, MsgType msgType)
            : base(fields, msgType)
        {}
        public OrderSingleMapper2(OrderSingleMapper2 other)
            : base(other)
        {}

        public ILeg SingleLeg
        {
            get { return this; }
        }

        public string LegRefID
        {
            get { return _fields.GetString(FieldTag.LegRefID); }
            set { _fields.SetString(FieldTag.LegRefID, value); }
        }

        public double Qty
        {
            // A missing OrderQty is reported as double.MinValue rather than null.
            get { return OrderQty ?? double.MinValue; }
            set { OrderQty = value; }
        }

        public IGroup<IAlloc> Allocs
        {
            get { throw new System.NotImplementedException("LorraLin.Fix.OrderSingleMapper2.Allocs is not implemented"); }
        }
    }
}
