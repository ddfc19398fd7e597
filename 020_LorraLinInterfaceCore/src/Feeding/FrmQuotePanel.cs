using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.UiControls;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Quotes of a few securities side by side in one panel. Each symbol the user confirms is
    /// subscribed and gets a row; the symbols are saved with the window.
    /// </summary>
    public class FrmQuotePanel : FrmBase
    {
        SubscriptionSet _subscriptions = new SubscriptionSet();
        List<string> _symbols = new List<string>();

        UcSecurityQuotes ucQuotes;
        UcSymbolInput ucSymbolInput;
        Button btnAddSymbol;

        public FrmQuotePanel(IRegistry context)
        {
            _subscriptions.Source = SubscriptionSource.QuotePanel;
            _subscriptions.SubscribeReason = "Quote panel";
            _subscriptions.AddType(MDEntryType.Bid, MDEntryType.Offer, MDEntryType.Trade);

            ucQuotes = new UcSecurityQuotes(context);
            ucQuotes.Dock = DockStyle.Fill;

            ucSymbolInput = new UcSymbolInput();
            ucSymbolInput.Active = true;
            ucSymbolInput.OkButtonEnabled = true;
            ucSymbolInput.Anchor = AnchorStyles.Bottom;
            ucSymbolInput.Location = new System.Drawing.Point(10, 80);
            ucSymbolInput.Size = new System.Drawing.Size(150, 58);
            ucSymbolInput.SymbolSet += new RetDeleg<bool, object, string>(OnSymbolConfirmed);

            btnAddSymbol = new Button();
            btnAddSymbol.Dock = DockStyle.Bottom;
            btnAddSymbol.Text = "&Sel. Ativo";
            btnAddSymbol.Click += delegate { ucSymbolInput.ShowAndFocus(); };

            ClientSize = new System.Drawing.Size(600, 170);
            Controls.Add(ucSymbolInput);
            Controls.Add(ucQuotes);
            Controls.Add(btnAddSymbol);
            Name = "FrmQuotePanel";
            Text = "Painel de cotações";
        }

        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            base.SaveState(doc, elem);
            foreach (string symbol in _symbols)
                Xml.CreateNewElement(elem, "Security").InnerText = symbol;
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            foreach (XmlElement child in elem.ChildNodes)
            {
                if (child.Name == "Security")
                    AddSymbol(child.InnerText);
            }
            if (_symbols.Count != 0)
                ucSymbolInput.Hide();

            base.LoadState(doc, elem);
        }

        protected override void OnClosed(EventArgs e)
        {
            _subscriptions.UnsubscribeAll();
            base.OnClosed(e);
        }

        bool AddSymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol) || _symbols.Contains(symbol))
                return false;

            // Symbols the feed does not know get no subscription and no row.
            if (_subscriptions.Subscribe(symbol) == null)
                return false;
            _symbols.Add(symbol);
            ucQuotes.AddSymbols(symbol);
            return true;
        }

        bool OnSymbolConfirmed(object sender, string symbol)
        {
            return AddSymbol(symbol.Trim().ToUpperInvariant());
        }
    }
}
