/*
 * A read-only news item: id, sequence number, headline, body, symbol, source, origin time.
 */
using System;

namespace LorraLin.Interface.Core.Feeding
{
    public interface IUiNews
    {
        string Id { get; }
        int SeqNum { get; }
        string Headline { get; }
        string Text { get; }
        string Symbol { get; }
        string SourceAgency { get; }
        DateTime OrigTime { get; }
    }
}
