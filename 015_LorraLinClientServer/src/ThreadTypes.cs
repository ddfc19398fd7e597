namespace LorraLin.ClientServer
{
    public enum ThreadTypes
    {
        /// <summary>
        /// The thread is started and stopped only through explicit calls. AutoStartAndStop ties it
        /// to the first and last receiver.
        /// </summary>
        ManualStarting,

        AutoStart,

        AutoStartAndStop,

        /// <summary>
        /// Names the receivers use: a short-lived thread lives while it has receivers, a
        /// long-lived (always on) one stays once started.
        /// </summary>
        ShortLived = AutoStartAndStop,
        LongLived = AutoStart,
        AlwaysOn = AutoStart,

        /// <summary>
        /// A server's poll thread (a background or local-process server): nothing starts it
        /// explicitly, so it runs while it has receivers.
        /// </summary>
        Background = AutoStartAndStop,
        LocalProcess = AutoStartAndStop,
    }
}
