/*
 * Builds a text report of the robot orders that DataManager holds. A single pass tallies the
 * total, the history orders, and counts per status and per strategy. The report then prints
 * today's count as the total minus the history count. SortedDictionary keeps each section in key
 * order.
 */
using System.Collections.Generic;
using System.Text;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Counts the robot orders in memory (diagnostics menu): in all, per status and per strategy,
    /// today's and history's apart.
    /// </summary>
    internal class RobotOrderCountStatistics
    {
        public string Collect()
        {
            int total = 0;
            int history = 0;
            SortedDictionary<string, int> byStatus = new SortedDictionary<string, int>();
            SortedDictionary<string, int> byStrategy = new SortedDictionary<string, int>();

            foreach (VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
            {
                total++;
                Increment(byStatus, item.StatusValue.ToString());
                // Orders without a VirtualOrder count in the total and by status, but never as
                // history or under a strategy.
                if (item.VirtualOrder != null)
                {
                    if (HistoryManager.IsHistoryVo(item.VirtualOrder))
                    {
                        history++;
                    }
                    Increment(byStrategy, Utils.GetUiStrategy(item.VirtualOrder).ToString());
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Ordens robô: {0:N0} (hoje: {1:N0}, histórico: {2:N0})", total, total - history, history);
            Append(sb, "Por status", byStatus);
            Append(sb, "Por estratégia", byStrategy);
            return sb.ToString();
        }

        private static void Increment(IDictionary<string, int> counts, string key)
        {
            int count;
            // A missing key leaves count at 0, so the first occurrence stores 1.
            counts.TryGetValue(key, out count);
            counts[key] = count + 1;
        }

        private static void Append(StringBuilder sb, string title, IDictionary<string, int> counts)
        {
            // The two line breaks leave a blank line before each section title.
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(title).Append(':');
            foreach (KeyValuePair<string, int> kv in counts)
            {
                sb.AppendLine();
                sb.AppendFormat("  {0}: {1:N0}", kv.Key, kv.Value);
            }
        }
    }
}
