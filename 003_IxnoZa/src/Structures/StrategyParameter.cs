/*
 * Holds a strategy parameter's type together with its text value, and renders both as one
 * space-separated string.
 */
namespace IxnoZa.Structures
{
    public struct StrategyParameter
    {
        public StrategyParameterType parameterType;
        public string parameterValue;

        public StrategyParameter(StrategyParameter other)
        {
            this.parameterType = other.parameterType;
            this.parameterValue = other.parameterValue;
        }

        public override string ToString()
        {
            // A null value joins as an empty string, leaving the type name followed by a trailing
            // space.
            return parameterType.ToString() + " " + parameterValue;
        }
    }
}
