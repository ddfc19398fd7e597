using System.Collections.Generic;

namespace IxnoZa.Util
{
    /// <summary>
    /// A class that can be used to parse an array of strings that is intended to be the arguments of a program.
    /// Simply define your parameters by calling AddParameter(), call Parse(args), and the results of parsing
    /// will be accessed via the ParsedArguments property when Parse() is completed.
    /// </summary>
    public class CommandlineProcessor
    {
        private Dictionary<string, int> registeredParameters;
        private Dictionary<string, List<string>> parsedArguments;

        /// <summary>
        /// Create a new instance of the parser.
        /// </summary>
        public CommandlineProcessor()
        {
            registeredParameters = new Dictionary<string, int>();
            parsedArguments = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Gets the results of the last time Parse() was called.
        /// </summary>
        public Dictionary<string, List<string>> ParsedArguments
        {
            get {
                return parsedArguments; }
        }

        /// <summary>
        /// Registers a static parameter that the Parser should search for. When that parameter is found,
        /// it will be removed from the args list, and it's value will be stored in the ParsedArguments
        /// dictionary with paramName being the key and the value being an array of string parameters
        /// passed in exactly the order that they were encountered. Any parameters found in the args list that
        /// were not registered will be ignored.
        /// </summary>
        /// <param name="paramName">The name of the parameter.</param>
        /// <param name="numValues">The number of values that must be passed to this parameter.</param>
        public void AddParameter(string paramName, int numValues)
        {
            // Registering the same name twice throws, since Dictionary.Add rejects duplicate keys.
            registeredParameters.Add(paramName, numValues);
        }

        /// <summary>
        /// Runs through the given set of arguments and parses anything that has been registered.
        /// </summary>
        /// <param name="arguments">An array of strings that represent the arguments by which the program was called.</param>
        /// <returns>The total number of registered parameters found in the given arguments.</returns>
        public int Parse(string[] arguments)
        {
            int totalFound = 0;

            for (int i = 0; i < arguments.Length; i++)
            {
                string cur = arguments[i];
                int numValues;
                // Matching is exact and case-sensitive under the default string comparer;
                // unregistered arguments are passed over one at a time.
                if (registeredParameters.TryGetValue(cur, out numValues))
                {
                    // Stops the whole scan, not just this switch: a switch without enough values
                    // after it, and every argument after it, is left unparsed.
                    if (arguments.Length - i - 1 < numValues)
                    {
                        break;
                    }
                    List<string> values = new List<string>();
                    int j;
                    for (j = 0; j < numValues; j++)
                    {
                        values.Add(arguments[i + j + 1]);
                    }
                    // A repeated switch overwrites the earlier values instead of adding to them,
                    // yet it still counts again in totalFound.
                    parsedArguments[cur] = values;
                    totalFound += 1;
                    // Skips the consumed values so they are not read as switches; the loop's i++
                    // then moves past the last one. With "-p a b" at index 0 and two values, i
                    // becomes 2, then 3.
                    i += j;
                }
            }

            return totalFound;
        }
    }
}
