/*
 * Describes an object whose Retrieve matches the WaitCallback signature and exposes a WaitHandle
 * plus string lists named Macs and Ips.
 */
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Interface.Core
{
	internal interface IMacRetriever
	{
		WaitHandle Handle { get; }
		List<string> Macs { get; }
        List<string> Ips { get; }
		void Retrieve(object state);
	}
}
