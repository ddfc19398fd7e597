namespace LorraLin.Fix
{
    /// <summary>
    /// NewOrderSingle (35=D).
    /// </summary>
    public interface INewOrderSingle : IOrder2
    {
    }
}
