/*
 * Looks up or creates broker statistics for a security.
 */
namespace LorraLin.Interface.Core.Feeding
{
    interface IUiBrokerStatisticsSource
    {
        UiBrokerStatisticsGroup GetOrCreate(ISecurity sec);
    }
}
