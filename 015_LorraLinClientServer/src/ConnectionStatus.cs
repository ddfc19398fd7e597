namespace LorraLin.ClientServer
{
    /// <summary>
    /// The set of connection statuses.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// The connection is stopped. May either be because Stop() was called or the connection has ended due to a timeout or an error.
        /// </summary>
        Stopped,

        /// <summary>
        /// The connection is stopping. A work thread has been aborted and the connection is in the process of reseting its state to begin
        /// a new connection.
        /// </summary>
        Stopping,

        /// <summary>
        /// The connection is starting but not yet started. A work thread has been started or is about to start. Once the connection is complete 
        /// the connection will go self-manage the Started/Error statuses.
        /// </summary>
        Starting,

        /// <summary>
        /// The connection is started. Data is ready to be exchanged. The last connection activity was with a pre-defined time.
        /// </summary>
        Started,

        /// <summary>
        /// The connection is stopped pending a possible restart due to reconnect, error or timeout. This status is only held for a defined time.
        /// Once the time has elapsed the status is changed to Stopped. If a close is reconnected within the given time the status can be changed
        /// to Started.
        /// </summary>
        Error,

        /// <summary>
        /// The initial state of a connector before Start or Stop is called. Can also be set if a connector is in an unknown state.
        /// </summary>
        Undefined,

        /// <summary>
        /// Two-factor-authentication: Status is in connecting state waiting for user to enter second factor.
        /// </summary>
        WaitingFor2FA,

        /// <summary>
        /// Two-factor-authentication: Status failed during processing of second factor.
        /// </summary>
        Error2FA,

        /// <summary>
        /// Connect to server has completed. Waiting for start message from service to finish startup.
        /// </summary>
        Waiting,

        /// <summary>
        /// A listening server waits before trying to accept again after an error.
        /// </summary>
        WaitingToReconnect,

        /// <summary>
        /// Names the states go by in the FIX, EF and binary clients and the interface.
        /// </summary>
        Connected = Started,
        Active = Started,
        Connecting = Starting,
        Disconnected = Stopped,
        NotConnected = Stopped,
        Closed = Stopped,
        Disabled = Stopped,
        Disconnecting = Stopping,
        NotStarted = Undefined,
        InternalError = Error,
        Reconnecting = Error,
        TwoFacAuth = WaitingFor2FA,
        TwoFactorAuthentication = WaitingFor2FA,
        AwaitingTwoFaConfirmation = WaitingFor2FA,
        TwoFaConfirmationFailed = Error2FA,
    }
}
