namespace LorraLin.Fix
{
    /// <summary>
    ///  This class is used when the user sets a field in the message, based on the IData (FIX datatype) which will be passed to the user.
    /// </summary>
    internal class DataConversion
    {
        /// <summary> This method converts the result from GetData() to a integer </summary>
        /// <exception cref="FixFieldFormatException">data cannot be converted</exception>
        /// <param name="result"> An IData to be converted to int</param>
        /// <param name="tag">The tag used to access this FixField, for exception reporting</param>
        public static int? ToInt(FieldTag tag, IData result)
        {
            // Only Int, IntEnum and numeric strings convert. Anything else throws, including a
            // string that is not a number.
            switch (result.DataType)
            {
                case DataType.Int:
                case DataType.IntEnum:
                    return ((IntData)result).Value;
                case DataType.String:
                    if (int.TryParse(((StringData)result).Value, out int value))
                        return value;
                    break;
            }
            throw new FixFieldFormatException($"Can't convert FixField ({tag} of type {result.DataType}) to Int32. Field data: '{result}'");
        }

        internal static IData FromObject(object item)
        {
            // Enums are stored as their Int32 value, so an enum with a value outside Int32 fails
            // in Convert. A null item throws at GetType.
            if (item is int intData)
            {
                return new IntData(intData);
            }
            else if (item.GetType().IsEnum)
            {
                return new IntData(System.Convert.ToInt32(item));
            }
            else
            {
                throw new System.InvalidCastException($"Can't cast from type '{item.GetType().FullName}' to an IData");
            }
        }
    }
}
