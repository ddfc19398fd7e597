namespace LorraLin.ClientServer.EFFix.Binary
{
    public class IntSerializerDeserializerSettings
    {
        /// <summary> The number to divide a DateTime.Ticks and Quickfix.UtcTimestamp.ticks by </summary>
        public long TransactTimePreision = 10000; /*.Ticks is 100-nanosecond,
                                                   * but this system now requires only millisecond
                                                   * precision. */
    }
}
