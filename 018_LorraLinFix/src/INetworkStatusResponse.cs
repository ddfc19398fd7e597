namespace LorraLin.Fix
{
    /// <summary>
    /// 2005 [quickfixj message="NetworkStatusResponse"]
    /// <field name="NetworkStatusResponseType" number="937" required="Y"/>
    /// <field name="NetworkRequestID" number="933" required="Y"/>
    /// <field name="NetworkResponseID" number="934" required="Y"/>
    /// <field name="LastNetworkResponseID" number="420" required="N"/>
    /// <group name="NoCompIDs" required="Y" numInGroupFieldNumber="936" numInGroupFieldRequired="Y" fieldOrder="RefCompID,RefSubID,LocationID,DeskID,StatusValue,StatusText">
    ///     <field name="RefCompID" number="930" required="Y"/>
    ///     <field name="RefSubID" number="931" required="N"/>
    ///     <field name="LocationID" number="283" required="N"/>
    ///     <field name="DeskID" number="284" required="N"/>
    ///     <field name="StatusValue" number="1594" required="Y"/>
    ///     <field name="StatusText" number="928" required="N"/>
    /// </group>
    /// </summary>
    public interface INetworkStatusResponse : IMessage, IFieldMapper
    {
        /// <summary>
        /// Undefined is 0, which is also the default of an unset value.
        /// </summary>
        NetworkStatusResponseType NetworkStatusResponseType { get; set; }
        string NetworkRequestID { get; set; }
        string NetworkResponseID { get; set; }
        string LastNetworkResponseID { get; set; }

        /// <summary>
        /// Required group; each entry must carry RefCompID and StatusValue.
        /// </summary>
        IGroup<INetworkStatusResponseCompID> CompIDs { get; }
    }
}
