/*
 * Declares void callback delegates taking zero, one or two generic arguments.
 */
using System;

namespace IxnoZa.Util
{
    public delegate void DelegateVoid();
    public delegate void Delegate<T0>(T0 arg0);
    public delegate void Delegate<T0, T1>(T0 arg0, T1 arg1);
}
