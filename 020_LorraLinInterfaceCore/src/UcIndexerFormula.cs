using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Formula of the symbol indexer: "Pr( Ativo ) = m1 x Pr( S1 ) x n1 + a1 + m2 x Pr( S2 ) ...".
	/// Each term has a symbol, a multiplier before and after its price and an adder; a click on a
	/// piece opens its editor (when Editable). Terms are added and removed at the end.
	/// </summary>
	internal class UcIndexerFormula : FlowLayoutPanel
	{
		private const string EMPTY_SYMBOL = "<Ativo>";

		/// <summary>One term of the formula.</summary>
		internal class Term
		{
			public LabelFormulaItem PreMultiplier;
			public LabelFormulaItem Symbol;
			public LabelFormulaItem PostMultiplier;
			public LabelFormulaItem Adder;
			internal Label Plus;

			internal IEnumerable<LabelFormulaItem> Items
			{
				get { return new[] { PreMultiplier, Symbol, PostMultiplier, Adder }; }
			}
		}

		private readonly Label _lblResult;
		private readonly List<Term> _terms = new List<Term>();
		private bool _editable = true;

		public event Deleg<object, IEnumerable<string>> SymbolsUpdated;

		public UcIndexerFormula()
		{
			WrapContents = true;
			_lblResult = new Label { AutoSize = true, Margin = new Padding(0, 3, 0, 0) };
			Controls.Add(_lblResult);
			AddSymbol();
		}

		/// <summary>Registry the formula's form uses (strategy value requests of the terms' symbols).</summary>
		public IRegistry Context { get; set; }

		/// <summary>Side whose price the terms stand for (0 for the last trade).</summary>
		public OrderSide Side { get; set; }

		public string ResultText
		{
			get { return _lblResult.Text; }
			set { _lblResult.Text = value; }
		}

		public bool Editable
		{
			get { return _editable; }
			set
			{
				_editable = value;
				if (!value)
					NotifyOutsideClick();
			}
		}

		public IList<Term> Terms
		{
			get { return _terms; }
		}

		public void AddSymbol()
		{
			var term = new Term();
			if (_terms.Count > 0)
			{
				term.Plus = new Label { AutoSize = true, Text = "+", Margin = new Padding(0, 3, 0, 0) };
				Controls.Add(term.Plus);
			}
			term.PreMultiplier = NewItem("1", new TextBox { Width = 40, Text = "1" }, "{0} x ");
			var cmbSymbol = new ComboBox { Width = 90 };
			cmbSymbol.TextChanged += (s, e) => OnSymbolsUpdated();
			term.Symbol = NewItem("Pr( " + EMPTY_SYMBOL + " )", cmbSymbol, "Pr( {0} )");
			term.PostMultiplier = NewItem("", new TextBox { Width = 40, Text = "1" }, " x {0}");
			term.Adder = NewItem("", new TextBox { Width = 40, Text = "0" }, " + {0}");
			_terms.Add(term);
			SetTermExpanded(_terms.Count - 1);
		}

		public void RemoveLastSymbol()
		{
			if (_terms.Count == 0)
				return;
			var term = _terms[_terms.Count - 1];
			_terms.RemoveAt(_terms.Count - 1);
			if (term.Plus != null)
				Controls.Remove(term.Plus);
			foreach (var item in term.Items)
			{
				Controls.Remove(item.Control);
				Controls.Remove(item.EditControl);
			}
			OnSymbolsUpdated();
		}

		/// <summary>Shows all the pieces of the term at index (the others show only what differs from 1 and 0).</summary>
		public void SetTermExpanded(int index)
		{
			for (int i = 0; i < _terms.Count; i++)
			{
				var term = _terms[i];
				bool expanded = i == index;
				SetItemVisible(term.PreMultiplier, expanded || !IsDefault(term.PreMultiplier, 1));
				SetItemVisible(term.PostMultiplier, expanded || !IsDefault(term.PostMultiplier, 1));
				SetItemVisible(term.Adder, expanded || !IsDefault(term.Adder, 0));
			}
		}

		/// <summary>A click outside the formula closes any open editor.</summary>
		public void NotifyOutsideClick()
		{
			foreach (var term in _terms)
				foreach (var item in term.Items)
					item.HideEditControl();
		}

		private LabelFormulaItem NewItem(string text, Control editControl, string format)
		{
			var item = new LabelFormulaItem(text);
			Controls.Add(item.Control);
			Controls.Add(editControl);
			item.EditControl = editControl;
			item.Label.Click += (s, e) => { if (!_editable) item.HideEditControl(); };
			editControl.TextChanged += (s, e) =>
			{
				string value = editControl.Text.Trim();
				item.Text = string.Format(format, value.Length == 0 && editControl is ComboBox ? EMPTY_SYMBOL : value);
			};
			item.Text = string.Format(format, editControl.Text.Length == 0 ? EMPTY_SYMBOL : editControl.Text);
			return item;
		}

		private static bool IsDefault(LabelFormulaItem item, double value)
		{
			double d;
			string text = item.EditControl.Text.Trim();
			return text.Length == 0 || (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) && d == value);
		}

		private static void SetItemVisible(LabelFormulaItem item, bool visible)
		{
			if (!item.EditControlVisible)
				item.Visible = visible;
		}

		private void OnSymbolsUpdated()
		{
			if (SymbolsUpdated != null)
				SymbolsUpdated(this, _terms.Select(t => t.Symbol.EditControl.Text.Trim()).ToList());
		}
	}
}
