namespace LorraLin.ClientServer
{
    /// <summary>
    /// Send figures of a transport since its previous collection (TcpClient.CollectStatistics).
    /// Times are in seconds.
    /// </summary>
    public class SendStatistics
    {
        public double LastSendTime;
        public double MaxSendTime;
        public double AvgSendTime;
        public int NumSends;
        public long NumBytesSent;
        public int NumMessagesSent;
    }
}
