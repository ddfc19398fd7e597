namespace LorraLin.Fix{
     /// <summary>
     /// This message is used by a broker or sell-side to notify their client that the client has attempted to perform a DK'able
     ///	action on an order that is invalid in the brokers system.
     /// Because of the brokers status as an agent, the client may believe that they already have a fill or cancel on a file depending
     /// on the action requested and that they are now long or short an instrument. They would like to know what the broker is 
     /// going to do with the incorrect or invalid request (confirmation, cancel, ect...).
     /// </summary>
     public sealed class DontKnowTradeMapper : MessageMapper, IDontKnowTrade{

		/// <param name="fields">the field set in which this message will be decoded.</param>
		public DontKnowTradeMapper(IFieldSet fields)
			: base(fields, MsgType.DontKnowTrade){}
	}
}
