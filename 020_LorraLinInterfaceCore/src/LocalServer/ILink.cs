/*
 * A disposable link that presents its value as text.
 */
using System;

namespace LorraLin.Interface.Core.LocalServer
{
    interface ILink : IDisposable
    {
        string ValueAsString { get; }
    }
}
