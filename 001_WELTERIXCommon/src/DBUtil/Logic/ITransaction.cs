namespace WELTERIX.Common.DBUtil.Logic
{
    /// <summary>
    /// A unit of work on one database: Begin opens it, Commit or RollBack ends it.
    /// </summary>
    public interface ITransaction
    {
        void Begin();

        void Commit();

        void RollBack();
    }
}
