namespace LorraLin.Fix
{
    /// <summary>
    /// NewOrderMultileg (35=AB).
    /// </summary>
    public interface INewOrderMultileg : IMultilegOrder, IOrder2
    {
    }
}
