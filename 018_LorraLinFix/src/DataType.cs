namespace LorraLin.Fix
{
    /// <summary>
    /// Kind of value an IData holds; the field sets read and convert values by it. RAW_BYTES is a
    /// field already encoded on the wire (PreencodedBytesData).
    /// </summary>
    public enum DataType
    {
        Int,
        Long,
        IntEnum,
        Float,
        String,
        Char,
        Bool,
        Time,
        DateTime,
        Date,
        RawData,
        CodedInt,
        CodedIntEnum,
        CodedIntEnumArray,
        RAW_BYTES,
    }
}
