namespace LorraLin.Fix
{
    /// <summary>
    /// <group name="LinesOfText" required="Y" numInGroupFieldNumber="33" numInGroupFieldRequired="Y" fieldOrder="Text,EncodedTextLen,EncodedText">
    ///     <field name="Text" number="58" required="N"/>
    ///     <field name="EncodedTextLen" number="354" required="N"/>
    ///     <field name="EncodedText" number="355" required="N"/>
    /// </group>
    /// </summary>
    public interface INewsLine : IFieldMapper
    {
        /// <summary>
        /// Each entry is one line of the news text.
        /// </summary>
        string Text { get; set; }
    }
}
