using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Shares one strategy value request among several SubStrategyValueRequests: the request asks
	/// for the union of their symbols, and its answers reach every sub-request.
	/// </summary>
	internal class CompositeStrategyValueRequest
	{
		private readonly IStrategyValueRequest _request;
		private readonly List<SubStrategyValueRequest> _subRequests = new List<SubStrategyValueRequest>();

		public CompositeStrategyValueRequest(IStrategyValueRequest request)
		{
			_request = request;
		}

		internal IStrategyValueRequest Request
		{
			get { return _request; }
		}

		internal void Add(SubStrategyValueRequest subRequest)
		{
			_subRequests.Add(subRequest);
		}

		/// <summary>Asks for the symbols of all sub-requests; true when the request's set changed.</summary>
		internal bool UpdateSymbols()
		{
			return _request.SetSymbols(_subRequests.SelectMany(s => s.GetSymbols()).Distinct().ToList());
		}
	}
}
