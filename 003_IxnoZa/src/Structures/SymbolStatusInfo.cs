using System;

namespace IxnoZa.Structures
{
    /// <summary>
    /// One symbol's status as an EF05 (EFSymbolStatusMsg) carries it.
    /// </summary>
    public class SymbolStatusInfo
    {
        public SISecurityStatus SymbolStatus { get; set; }
        public QuotationGroupStatusTypes QuotationGroupStatus { get; set; }
        public DateTime OpeningTime { get; set; }
        public DateTime UpdateDateTime { get; set; }
    }
}
