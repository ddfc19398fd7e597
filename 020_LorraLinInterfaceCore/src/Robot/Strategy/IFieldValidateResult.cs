/*
 * A validation result that also names the field it concerns.
 */
namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal interface IFieldValidateResult : IValidateResult
    {
        string FieldName { get; }
    }
}
