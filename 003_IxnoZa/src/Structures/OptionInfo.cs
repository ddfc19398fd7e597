/*
 * Describes an option contract: underlying symbol, strike, maturity and put or call. Defaults are
 * a strike of 0, DateTime.MinValue as maturity and Call as the type.
 */
using System;

namespace IxnoZa.Structures
{
    public class OptionInfo
    {
        private string underlyingSymbol;
        private float strikePrice = 0.0f;
        private DateTime maturityDate = DateTime.MinValue;
        /// <summary>
        /// Defaults to Call, so an instance whose type was never set reads the same as a real call.
        /// </summary>
        private PutOrCall optionType = PutOrCall.Call;  

        
        public string    UnderlyingSymbol      { get { return underlyingSymbol;      } set { underlyingSymbol = value;      } }
        public float     StrikePrice           { get { return strikePrice;            } set { strikePrice = value;           } }
        public DateTime  MaturityDate          { get { return maturityDate;           } set { maturityDate = value;          } }
        public PutOrCall OptionType            { get { return optionType;             } set { optionType = value;            } }

        
    }
}
