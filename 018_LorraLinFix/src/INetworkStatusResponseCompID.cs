namespace LorraLin.Fix
{
    /// <summary>
    /// <group name="NoCompIDs" required="Y" numInGroupFieldNumber="936" numInGroupFieldRequired="Y" fieldOrder="RefCompID,RefSubID,LocationID,DeskID,StatusValue,StatusText">
    ///     <field name="RefCompID" number="930" required="Y"/>
    ///     <field name="RefSubID" number="931" required="N"/>
    ///     <field name="LocationID" number="283" required="N"/>
    ///     <field name="DeskID" number="284" required="N"/>
    ///     <field name="StatusValue" number="1594" required="Y"/>
    ///     <field name="StatusText" number="928" required="N"/>
    /// </group>
    /// </summary>
    public interface INetworkStatusResponseCompID : IFieldMapper
    {
        /// <summary>
        /// Required in every entry of the group.
        /// </summary>
        string RefCompID { get; set; }
        string RefSubID { get; set; }
        string LocationID { get; set; }
        string DeskID { get; set; }
        /// <summary>
        /// Required; Undefined (0) is the value of a field that was never set.
        /// </summary>
        NetworkStatusValue StatusValue { get; set; }
        string StatusText { get; set; }
    }
}
