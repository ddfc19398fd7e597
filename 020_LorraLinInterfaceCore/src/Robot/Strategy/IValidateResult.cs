namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Result of a strategy validation (null when there is no problem); its text is the message
    /// shown to the user (ToString).
    /// </summary>
    internal interface IValidateResult
    {
    }
}
