/*
 * Carries one instrument's status change as a mutable, serializable record: a symbol, three
 * one-character status codes and two timestamps. Each is exposed through a plain get/set property
 * that stores the value without checks or conversion.
 */
using System;
namespace IxnoZa.Structures
{
    /// / <summary>
    /// <para>
    /// StockStatusChangeInfo.</para>
    /// </summary>
    [Serializable]
    public class StockStatusChangeInfo
	{
		string stockSymbol;//(ex: "PETR4")
		char stockNegotiationStatus;//([A]pen, [C]losed )
		char stockStatus;// (ex: [N]ormal, suspende[D])
		char stockType;// ([F]requence, [C]onsulta)
		/// <summary>
		/// Both timestamps stay at DateTime.MinValue, the struct's default, until a setter assigns
		/// them. The char codes likewise start as '\0'.
		/// </summary>
		DateTime stockOpeningTime;
		DateTime statusChangeTime;


        public String StockSymbol
		{
			get { return stockSymbol; }
			set { stockSymbol = value; }
		}
	
	    public char StockNegotiationStatus 
	    {
		    get { return stockNegotiationStatus; }
		    set { stockNegotiationStatus = value; }
	    }
		
	    public char StockStatus 
	    {
		    get { return stockStatus; }
		    set { stockStatus = value; }
	    }
		
	    public char StockType 
	    {
		    get { return stockType; }
		    set { stockType = value; }
	    }
		
	    public DateTime StockOpeningTime 
	    {
		    get { return stockOpeningTime; }
		    set { stockOpeningTime = value; }
	    }
		
	    public DateTime StatusChangeTime 
        {
		    get { return statusChangeTime; }
		    set { statusChangeTime = value; }
	    }
	}
}
