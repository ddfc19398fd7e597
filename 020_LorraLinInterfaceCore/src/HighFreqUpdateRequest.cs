using LorraLin.ClientServer;

namespace LorraLin.Interface.Core
{
  /// <remarks>
  /// Thread safe
  /// While an instance of this class exists, high frquency updates are requested from individual robots.
  /// To request high frequency updates:
  ///   using( HighFreqUpdateRequest.Request() ) { ... }
  /// </remarks>
  internal class HighFreqUpdateRequest : System.IDisposable
  {
    /// <summary>
    /// Protected constructor
    /// Increases count of high frequency update requestors.
    /// </summary>
    protected HighFreqUpdateRequest()
    {
      _active = 1;
      // Increment returns the new count, so only the first live request (count 0 to 1) switches
      // the client to the fast heartbeat and echo.
      lock ( s_lock )
      {
      int activated = System.Threading.Interlocked.Increment( ref s_count );
      if ( activated == 1 )
      {
        ClientServer.EFFix.EFFixClient client = ClientManager.RobotClient.EfFixClient;
        client.HeartbeatSendInterval  = Config.Application.HeartbeatSendIntervalHighFreq * 1000d;
        client.RequestHeartbeatEcho   = true;
      }
      }
    }

    /// <summary>
    /// Factory method to get a high frequency update request instance.
    /// </summary>
    internal static HighFreqUpdateRequest Request()
    {
      return new HighFreqUpdateRequest();
    }

    #region IDisposable Members
    /// <summary>
    /// Ends this request and turns off high frequency updates when no request is left.
    /// </summary>
    public void Dispose()
    {
      // Exchange makes Dispose idempotent: a second call sees 0 and returns, so each instance
      // lowers the count only once.
      int deactivated = System.Threading.Interlocked.Exchange( ref _active, 0 );
      if ( deactivated == 0 ) return;

      // Release this request.
      lock ( s_lock )
      {
      int previousCount = System.Threading.Interlocked.Decrement( ref s_count );
      // Decrement returns the new count, so 0 means this was the last live request.
      if ( previousCount == 0 )
      {
        // Turn off high frequency operation.   
        ClientServer.EFFix.EFFixClient client = ClientManager.RobotClient.EfFixClient;
        double slowSendInterval = Config.Application.HeartbeatSendIntervalConnectedToIs * 1000d;
        // The slow interval never exceeds the server's requested interval, e.g. a config value of
        // 30 s with a server value of 20 s gives 20,000 ms. A server that requested none (-1) leaves
        // the config value, as at logon.
        if ( client.ServerReqHeartbeatInterval >= 0 && slowSendInterval > client.ServerReqHeartbeatInterval )
        {
          slowSendInterval = client.ServerReqHeartbeatInterval;
        }
        client.HeartbeatSendInterval  = slowSendInterval;
        client.RequestHeartbeatEcho   = false;
      }
      }
    }
    #endregion


    /// <summary>
    /// Only decrement the active count once. 
    /// This set to 0 once
    /// </summary>
    private int _active;

    /// <summary>
    /// Count of threads requesting high frequency updates from individual robots.
    /// High frequency only turned on while count is non-zero.
    /// </summary>
    private static int s_count;

    /// <summary>
    /// Serialises count changes with the client settings they apply.
    /// </summary>
    private static readonly object s_lock = new object();
  }
}
