/*
 * Decides which sent-order rows stay visible by checking four independent criteria in turn and
 * rejecting on the first one that fails. The id and status sets use null to mean accept
 * everything, while an empty set accepts nothing, so the AcceptAll and Clear methods have opposite
 * effects. The id-and-symbol criterion lives in a DictionaryFilterItem that starts set to all and
 * is given this object as its container.
 */
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Filter of the sent (simple) orders under the robot order list: by robot order id, by robot
	/// order id and symbol (one leg), by status, and without the rows that executed nothing unless
	/// ShowZeroQtyItems. A null ValidStatus or valid id set accepts every order.
	/// </summary>
	internal class RealOrderFilter : IDataFilter<IRealOrderItem>, IFilterItemContainer
	{
		/// <summary>
		/// Readonly, so CopyFrom refills this same filter item instead of replacing it.
		/// </summary>
		private readonly DictionaryFilterItem<vtuple<long, string>> _validVirtualOrderIdAndSymbol;
		private HashSet<long> _validVirtualOrderIds;
		private HashSet<RealOrderStatus> _validStatus;

		public RealOrderFilter()
		{
			_validVirtualOrderIdAndSymbol = new DictionaryFilterItem<vtuple<long, string>>(this);
			_validVirtualOrderIdAndSymbol.SetAll();
			ShowZeroQtyItems = true;
		}

		public DictionaryFilterItem<vtuple<long, string>> ValidVirtualOrderIdAndSymbol
		{
			get { return _validVirtualOrderIdAndSymbol; }
		}

		public IEnumerable<RealOrderStatus> ValidStatus
		{
			get { return _validStatus; }
		}

		public bool ShowZeroQtyItems { get; set; }

		/// <summary>Takes every criterion of the other filter (a duplicated tab).</summary>
		public void CopyFrom(RealOrderFilter other)
		{
			// The sets are copied, so later edits to either filter do not reach the other.
			_validVirtualOrderIds = other._validVirtualOrderIds == null ? null : new HashSet<long>(other._validVirtualOrderIds);
			_validStatus = other._validStatus == null ? null : new HashSet<RealOrderStatus>(other._validStatus);
			ShowZeroQtyItems = other.ShowZeroQtyItems;
			if (other._validVirtualOrderIdAndSymbol.IsSetAll)
				_validVirtualOrderIdAndSymbol.SetAll();
			else
			{
				_validVirtualOrderIdAndSymbol.Clear();
				foreach (var idAndSymbol in other._validVirtualOrderIdAndSymbol.Values)
					_validVirtualOrderIdAndSymbol.Set(idAndSymbol);
			}
		}

		public void NotifyFilterUpdated()
		{
		}

		public void AcceptAllVirtualOrderIds()
		{
			_validVirtualOrderIds = null;
		}

		public void ClearValidVirtualOrderIds()
		{
			_validVirtualOrderIds = new HashSet<long>();
		}

		public void AddValidVirtualOrderIds(IEnumerable<long> voIds)
		{
			if (_validVirtualOrderIds == null)
				_validVirtualOrderIds = new HashSet<long>();
			// Adding to a null set narrows accept-all to just the given ids: after
			// AcceptAllVirtualOrderIds, adding {5} accepts only order 5.
			_validVirtualOrderIds.UnionWith(voIds);
		}

		public bool ContainsValidVirualOrderId(long voId)
		{
			return _validVirtualOrderIds == null || _validVirtualOrderIds.Contains(voId);
		}

		public void AcceptAllStatus()
		{
			_validStatus = null;
		}

		public void ClearValidStatus()
		{
			_validStatus = new HashSet<RealOrderStatus>();
		}

		public void AddValidStatus(RealOrderStatus status)
		{
			if (_validStatus == null)
				_validStatus = new HashSet<RealOrderStatus>();
			_validStatus.Add(status);
		}

		public void SetValidStatus(IEnumerable<RealOrderStatus> statuses)
		{
			// An empty sequence here hides every status, unlike AcceptAllStatus.
			_validStatus = new HashSet<RealOrderStatus>(statuses);
		}

		public bool Filter(IRealOrderItem item)
		{
			if (!ContainsValidVirualOrderId(item.VirtualOrderId))
				return false;
			// A row must pass both the plain id check and this check, keyed by the pair of its
			// order id and its symbol.
			if (!_validVirtualOrderIdAndSymbol.IsSetAll && !_validVirtualOrderIdAndSymbol.Contains(vtuple.Make(item.VirtualOrderId, item.Symbol)))
				return false;
			if (_validStatus != null && !_validStatus.Contains(item.Status))
				return false;
			// A null CumQty counts as zero, so rows with no fill quantity are hidden along with
			// rows that filled zero.
			if (!ShowZeroQtyItems && (item.CumQty ?? 0) == 0)
				return false;
			return true;
		}
	}
}
