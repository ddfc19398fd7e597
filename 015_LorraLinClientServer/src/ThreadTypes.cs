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

        AutoStartAndStop
    }
}
