/*
 * Declares a public three-member Feature enum and an internal three-state FeatureStatus enum.
 */
#region


#endregion

namespace LorraLin.Interface.Core
{
    public enum Feature
    {
        BrokerageAndFeesCalculation,
        MultilegFastChange,
        MediaPlayerSoundEngine
    }

    enum FeatureStatus
    {
        Enabled,
        Disabled,
        Grayed
    }
}
