/*
 * Flag values are distinct powers of two, so options can be combined with bitwise OR.
 */
namespace LorraLin.Logging
{
    public enum LogOptions
    {
        None = 0,
        RequestConfirmation = 0x0001,
        NoPopup = 0x0002,
        NoApplicationErrorEmailAlert = 0x0004,
        Default = None
    }
}
