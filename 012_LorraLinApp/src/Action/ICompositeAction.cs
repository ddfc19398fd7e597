/*
 * Exposes how many child actions a merged action holds.
 */
using System;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.App.Action
{
    internal interface ICompositeAction
    {
        int NumChildActions { get; }
    }
}
