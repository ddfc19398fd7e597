/*
 * Marks its field set as an order cancel reject; Clone builds a new one over the given field set.
 */
namespace LorraLin.Fix
{
    class OrderCancelRejectMapper : MessageMapper, IOrderCancelReject
    {
        public OrderCancelRejectMapper(IFieldSet fields)
            : base(fields, MsgType.OrderCancelReject)
        {
        }

        public override object Clone(IFieldSet fieldSet)
        {
            return new OrderCancelRejectMapper(fieldSet);
        }
    }
}
