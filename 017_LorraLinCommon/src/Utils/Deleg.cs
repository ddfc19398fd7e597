namespace LorraLin.Common.Utils
{
	/// <summary>
	/// Callbacks that return nothing, by number of arguments.
	/// </summary>
	public delegate void DelegVoid();
	public delegate void Deleg<T0>(T0 arg0);
	public delegate void Deleg<T0, T1>(T0 arg0, T1 arg1);
	public delegate void Deleg<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void Deleg<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);
	public delegate void Deleg<T0, T1, T2, T3, T4>(T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
	public delegate void Deleg<T0, T1, T2, T3, T4, T5>(T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
	/// <summary>
	/// The 2nd and 3rd arguments are passed by reference, so the callee may change them.
	/// </summary>
	public delegate void DelegRef12<T0, T1, T2>(T0 arg0, ref T1 arg1, ref T2 arg2);

	/// <summary>
	/// Callbacks that return a value; the first type argument is the return type.
	/// </summary>
	public delegate R RetDeleg<R>();
	public delegate R RetDeleg<R, T0>(T0 arg0);
	public delegate R RetDeleg<R, T0, T1>(T0 arg0, T1 arg1);
	public delegate R RetDeleg<R, T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate R RetDeleg<R, T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);
	public delegate R RetDeleg<R, T0, T1, T2, T3, T4>(T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}
