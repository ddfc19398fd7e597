namespace LorraLin.Interface.Core
{
    /// <summary>
    /// The UI-thread delay settings of the application config (Performance/UiDelay): the warning
    /// time in milliseconds (-1: off) and the stack traces printed with it.
    /// </summary>
    internal class UiTreadDelayInfo
    {
        public readonly int WarningMiliseconds;
        public readonly bool PrintStackTraces;
        public readonly int ExtraStackTracesInterval;
        public readonly int NumExtraStackTraces;

        public UiTreadDelayInfo(int warningMiliseconds, bool printStackTraces, int extraStackTracesInterval, int numExtraStackTraces)
        {
            WarningMiliseconds = warningMiliseconds;
            PrintStackTraces = printStackTraces;
            ExtraStackTracesInterval = extraStackTracesInterval;
            NumExtraStackTraces = numExtraStackTraces;
        }
    }
}
