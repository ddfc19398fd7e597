using System;

namespace LorraLin.Fix
{
    /// <summary>
    /// <field name="OrigTime" number="42" required="N"/>
    /// <field name="Urgency" number="61" required="N"/>
    /// <field name="Headline" number="148" required="Y"/>
    /// <field name="EncodedHeadlineLen" number="358" required="N"/>
    /// <field name="EncodedHeadline" number="359" required="N"/>
    /// <field name="URLLink" number="149" required="N"/>
    /// <field name="RawDataLength" number="95" required="N"/>
    /// <field name="RawData" number="96" required="N"/>
    /// <field name="RoutingType" number="214" required="N"/>
    /// <field name="RoutingID" number="215" required="N"/>
    /// <group name="LinesOfText" required="Y" numInGroupFieldNumber="33" numInGroupFieldRequired="Y" fieldOrder="Text,EncodedTextLen,EncodedText">
    ///     <field name="Text" number="58" required="N"/>
    ///     <field name="EncodedTextLen" number="354" required="N"/>
    ///     <field name="EncodedText" number="355" required="N"/>
    /// </group>
    /// <component name="Instrument" required="N"/>
    /// <component name="UnderlyingInstrument" required="N"/>
    /// <component name="OrderQtyData" required="N"/>
    /// </summary>
    public interface INews : IMessage, IFieldMapper
    {
        /// <summary>
        /// The group of text lines is required, so Lines should hold at least one entry.
        /// </summary>
        DateTime OrigTime { get; set; }
        Urgency Urgency { get; set; }
        string Headline { get; set; }
        /// <summary>
        /// Count of the Lines group; it should match the number of entries in Lines.
        /// </summary>
        int LinesOfText { get; set; }
        IGroup<INewsLine> Lines { get; }
        IGroup<IInstrument> Instruments { get; }

        string URLLink { get; set; }
    }
}
