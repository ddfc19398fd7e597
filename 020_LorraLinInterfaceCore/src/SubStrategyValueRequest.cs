/*
 * Lets several consumers share one underlying strategy value request. Each instance keeps its own
 * symbol list, registers with the composite, and passes status, lookups and requests through to
 * the composite's Request. Changing the symbols calls UpdateSymbols on the composite. Single-value
 * updates are filtered to this instance's symbols, while the all-updated event passes through
 * unfiltered.
 */
using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// A strategy value request with its own symbols, asked through a shared
	/// CompositeStrategyValueRequest; it raises StrategyValueUpdated for its own symbols only.
	/// </summary>
	internal class SubStrategyValueRequest : IStrategyValueRequest
	{
		private readonly CompositeStrategyValueRequest _composite;
		private readonly List<string> _symbols = new List<string>();

		public event DelegVoid AllStrategyValuesUpdated;
		public event Deleg<object, StrategyValue> StrategyValueUpdated;

		public SubStrategyValueRequest(CompositeStrategyValueRequest composite)
		{
			_composite = composite;
			_composite.Add(this);
			// Subscribed in the constructor, so updates are forwarded from creation on.
			_composite.Request.AllStrategyValuesUpdated += OnAllStrategyValuesUpdated;
			_composite.Request.StrategyValueUpdated += OnStrategyValueUpdated;
		}

		public string StatusDesc
		{
			get { return _composite.Request.StatusDesc; }
		}

		public IEnumerable<string> GetSymbols()
		{
			return _symbols;
		}

		public bool HasSymbol(string symbol)
		{
			return _symbols.Contains(symbol);
		}

		public bool AddSymbol(string symbol)
		{
			if (_symbols.Contains(symbol))
				return false;
			_symbols.Add(symbol);
			_composite.UpdateSymbols();
			return true;
		}

		/// <summary>True when this request's symbols changed.</summary>
		public bool SetSymbols(IEnumerable<string> symbols)
		{
			var newSymbols = symbols.Distinct().ToList();
			// Compared as sets after removing duplicates, so a change of order alone returns
			// false. Example: current {A, B} with input A, B, B, A gives {A, B} and false.
			if (newSymbols.Count == _symbols.Count && !newSymbols.Except(_symbols).Any())
				return false;
			_symbols.Clear();
			_symbols.AddRange(newSymbols);
			_composite.UpdateSymbols();
			return true;
		}

		public StrategyValue GetStrategyValue(string symbol)
		{
			return _composite.Request.GetStrategyValue(symbol);
		}

		public void RequestStrategyValues()
		{
			_composite.Request.RequestStrategyValues();
		}

		private void OnAllStrategyValuesUpdated()
		{
			if (AllStrategyValuesUpdated != null)
				AllStrategyValuesUpdated();
		}

		private void OnStrategyValueUpdated(object sender, StrategyValue value)
		{
			// Null values and values for other symbols are dropped; the forwarded sender is this
			// instance, not the composite's request.
			if (StrategyValueUpdated != null && value != null && _symbols.Contains(value.securitySymbol))
				StrategyValueUpdated(this, value);
		}
	}
}
