/*
 * Validates the client account and symbol combo boxes of an order form and wires the symbol boxes
 * to the form's update logic. Each configured symbol box gets a SymbolData that is kept in
 * _symbols and in the box's Tag. Every handler casts Tag back to SymbolData, so a box must pass
 * through ConfigureSymbolCtrl before its events fire. Symbol edits all lead to OnSymbolChanged,
 * which revalidates, refreshes prices, book depth and work days, signals an account update and
 * raises SymbolChanged. Account checks report through _errorValidator and stop at the first error.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
  public partial class OrderFormUtils {

    /// <summary>
    /// Takes the XBSP account from account.First and the XBMF account from account.Second. Success
    /// is posted only after every check passes. With no _errorValidator, nothing is validated.
    /// </summary>
    private void ValidateCmbClient(ComboBox cmbClient, tuple<string, string> account) {
      if (_errorValidator == null)
        return;

      // A disabled box counts as valid, which also clears any earlier error shown on it.
      if (!cmbClient.Enabled) {
        _errorValidator.ValidateSuccess(cmbClient);
        return;
      }

      // If _context is null, an empty box gets neither success nor error, so whatever state it had
      // before stays on the box.
      if (string.IsNullOrWhiteSpace(cmbClient.Text)) {
        if (_context == null)
          return;

        var perms = _context.Get<PermissionSet>();

        if (perms.Has("Interface.Accounts.AllowEmpty")) {
          _errorValidator.ValidateSuccess(cmbClient);
          return;
        }
        else {
          _errorValidator.ValidateError(cmbClient,
            Interface.Core.Properties.Resources.FieldX0MustBeFilledNoPermissionX1,
            Resources.ClientAccount,
            "Interface.Accounts.AllowEmpty");
          return;
        }
      }

      bool isBvsp, isBmf;
      // Both flags can be false. In that case any non-empty text passes, unless the
      // restricted-user lookup below rejects it.
      GetSymbolTypesExchanges(out isBvsp, out isBmf);

      // When the form involves both exchanges, both halves are required before either half is
      // examined.
      if (isBvsp & isBmf) {
        if (string.IsNullOrEmpty(account.First) || string.IsNullOrEmpty(account.Second)) {
          _errorValidator.ValidateError(cmbClient, Resources.FillBvspAndBmfAccountsSeparatedByDash);
          return;
        }
      }

      // For each exchange the account must be present and then pass ValidateAccount, which posts
      // its own error when it fails.
      if (isBvsp) {
        if (string.IsNullOrEmpty(account.First)) {
          _errorValidator.ValidateError(cmbClient, Resources.AccountOfExchangeXMustBeFilled, Utils.GetExchangeName(LorraLin.Fix.Exchange.XBSP));
          return;
        }
        else {
          if (!ValidateAccount(cmbClient, account.First, IxnoZa.Structures.Exchange.XBSP)) {
            return;
          }
        }
      }

      if (isBmf) {
        if (string.IsNullOrEmpty(account.Second)) {
          _errorValidator.ValidateError(cmbClient, Resources.AccountOfExchangeXMustBeFilled, Utils.GetExchangeName(LorraLin.Fix.Exchange.XBMF));
          return;
        }
        else {
          if (!ValidateAccount(cmbClient, account.Second, IxnoZa.Structures.Exchange.XBMF)) {
            return;
          }
        }
      }

      if (isBvsp && !ValidateAccount(cmbClient, account.First, IxnoZa.Structures.Exchange.XBSP)) {
        return;
      }

      if (isBmf && !ValidateAccount(cmbClient, account.Second, IxnoZa.Structures.Exchange.XBMF)) {
        return;
      }

      // Restricted users may only use accounts listed in ClientsFromServer. Because of the
      // else-if, the BMF account is looked up only when the BVSP account was found. Example: both
      // exchanges, First found, Second missing → found is false and the message shows "First /
      // Second".
      if (Config.User.IsRestricted) {
        var clients = DataManager.ClientsFromServer;

        bool found = true;

        if (isBvsp && !clients.Exists(c => c.BvspAccount == account.First)) {
          found = false;
        }
        else if (isBmf && !clients.Exists(c => c.BmfAccount == account.Second)) {
          found = false;
        }

        if (!found) {
          Log.Trace("Accounts - Client Account {0} / {1} not found on ClientsFromServer list: {2}", account.First, account.Second, Print.PrintEnumerable(clients, "; "));

          string accountStr;

          if (isBvsp && isBmf) {
            accountStr = $"{account.First} / {account.Second}";
          }
          else if (isBvsp) {
            accountStr = account.First;
          }
          else if (isBmf) {
            accountStr = account.Second;
          }
          else {
            accountStr = account.ToString();
          }

          _errorValidator.ValidateError(cmbClient, Resources.AccountXIsNotEnabledForYourUser, accountStr);
          return;
        }
      }

      if (_errorValidator != null) {
        _errorValidator.ValidateSuccess(cmbClient);
      }
    }

    /// <summary>
    /// Returns true when the account passes. The checks run in this order: the restricted
    /// typed-account lookup, then the characters, then the digit counts. It usually posts an error
    /// before returning false. The one exception is a too-short account while PadLeftWithZeroes is
    /// on, which returns false silently.
    /// </summary>
    private bool ValidateAccount(ComboBox cmb, string account, IxnoZa.Structures.Exchange exchange) {
      // The lookup runs only when the box accepts typing. A DropDownList box, as set by
      // UpdateClientAccountStyle for restricted users, already limits the choice to listed items.
      if (Config.User.IsRestricted && cmb.DropDownStyle != ComboBoxStyle.DropDownList && _checkTypedAccount) {
        bool found = false;
        foreach (var client in DataManager.Clients) {
          if (client.HasAccount(account, Utils.GetExchangeName(exchange))) {
            found = true;
            break;
          }
        }
        if (!found) {
          _errorValidator.ValidateError(cmb, Resources.AccountXIsNotEnabledForYourUser, account + " (" + Utils.GetExchangeName(exchange) + ")");
          return false;
        }
      }

      // CheckAccountChars returns default(char) when every character is accepted.
      char invalidChar = CheckAccountChars(account);

      if (invalidChar != default(char)) {
        // In a multi-edit master with nothing selected, text that exactly matches an existing item
        // is handed to cmbClientAccount_Validating and accepted despite the flagged character.
        if (_parentFrmOrder.IsMultiEditMaster) {
          if (cmb.SelectedIndex == -1) {
            for (int i = 0, iend = cmb.Items.Count; i < iend; ++i) {
              if (cmb.Items[i].ToString() == account) {
                cmbClientAccount_Validating(cmb, new CancelEventArgs());
                return true;
              }
            }
          }
        }
        _errorValidator.ValidateError(cmb, Resources.InvalidCharacter + ": '" + invalidChar + "'");
        return false;
      }

      var strAcc = account.Trim();

      // The text before the first dash is the account number and the text after it holds the
      // verification digits. Example: "12345-6" gives idxSep 5, accNumDigits 5 and
      // verificationDigitsHave 7-5-1 = 1. "123456" gives 6 and 0.
      int idxSep = strAcc.IndexOf('-');

      int verificationDigitsHave = 0;

      int accNumDigits;
      if (idxSep == -1) {
        accNumDigits = strAcc.Length;
      }
      else {
        accNumDigits = idxSep;
        verificationDigitsHave = strAcc.Length - accNumDigits - 1;
      }

      if (accNumDigits > Config.Application.MaxClientAccountDigits) {
        _errorValidator.ValidateError(cmb, $"O código do cliente deve ter  no máximo {Config.Application.MaxClientAccountDigits} dígitos.");
        return false;
      }

      // Setting ClientAccountVerificationDigits to int.MaxValue turns this check off. Otherwise
      // the count must match exactly, so with a setting of 1 the text "123456" fails.
      if (Config.Application.ClientAccountVerificationDigits != int.MaxValue && verificationDigitsHave != Config.Application.ClientAccountVerificationDigits) {
        _errorValidator.ValidateError(cmb, $"O código do cliente deve ter  {Config.Application.ClientAccountVerificationDigits} dígito(s) verificador(es).");
        return false;
      }

      // With PadLeftWithZeroes on, a short account returns false with no error posted. The caller
      // then returns without posting success either.
      if (accNumDigits < Config.Application.MinClientAccountDigits) {
        if (!Config.Application.PadLeftWithZeroes) {
          _errorValidator.ValidateError(cmb, $"O código do cliente deve ter no mínimo {Config.Application.MinClientAccountDigits} dígitos.");
        }
        return false;
      }

      return true;
    }


    /// <summary>
    /// Restricted users get a pick-only list unless forceUnrestrictedAccount is set. Everyone else
    /// can also type an account.
    /// </summary>
    public static void UpdateClientAccountStyle(ComboBox cmb, bool forceUnrestrictedAccount) {
      if (Config.User.IsRestricted && !forceUnrestrictedAccount) {
        cmb.DropDownStyle = ComboBoxStyle.DropDownList;
      }
      else {
        cmb.DropDownStyle = ComboBoxStyle.DropDown;
      }
    }

    private void UpdateClientAccountStyle(ComboBox cmb) {
      UpdateClientAccountStyle(cmb, _forceUnrestrictedAccount);
    }
    /// <summary>
    /// Reapplies the style to every account box in _cmbAccounts, using this instance's
    /// _forceUnrestrictedAccount.
    /// </summary>
    private void UpdateAllClientAccountStyles() {
      for (int i = 0; i < _cmbAccounts.Count; ++i) {
        var data = _cmbAccounts[i];
        UpdateClientAccountStyle(data.Cmb);
      }
    }

    /// <summary>
    /// Calling this a second time on the same box subscribes every handler again, and a second
    /// SymbolData is added to _symbols.
    /// </summary>
    public void ConfigureSymbolCtrl(ComboBox cmbSymbol, ComboBox cmbSymbolType, SymbolOptions options) {
      cmbSymbol.TextChanged += new EventHandler(cmbSymbol_TextChanged);
      cmbSymbol.DropDownClosed += new EventHandler(cmbSymbol_DropDownClosed);
      cmbSymbol.SelectedIndexChanged += new EventHandler(cmbSymbol_SelectedIndexChanged);
      cmbSymbol.Leave += new EventHandler(cmbSymbol_Leave);
      cmbSymbol.KeyPress += new KeyPressEventHandler(cmbSymbol_KeyPress);
      cmbSymbol.DragEnter += cmbSymbol_DragEnter;
      cmbSymbol.DragDrop += cmbSymbol_DragDrop;
      // The expiry-day check is subscribed before the default validation. Validating handlers run
      // in subscription order, so a cancel from it makes cmbSymbol_Validating skip its not-empty
      // check.
      cmbSymbol.Validating += cmbSymbol_ValidateOptionExpireDay;
      // Keeps the items in the order they are filled rather than sorting them.
      cmbSymbol.Sorted = false;
      cmbSymbol.FormattingEnabled = false;
      cmbSymbol.AllowDrop = true;

      if (cmbSymbolType != null) {
        ConfigureSymbolTypeCtrl(cmbSymbolType);
      }

      var data = new SymbolData(this, cmbSymbol, cmbSymbolType);
      data.Options = options;

      // These flags are read from data after Options is assigned.
      if (data.CmbSymbolDefaultValidation) {
        cmbSymbol.Validating += new CancelEventHandler(cmbSymbol_Validating);
      }

      // The focus fill runs once, because cmbSymbol_GotFocus unsubscribes itself.
      if (data.FillSymbolsOnFocus) {
        cmbSymbol.GotFocus += new EventHandler(cmbSymbol_GotFocus);
      }

      AddSymbolData(data);

      cmbSymbol.Tag = data;
      if (cmbSymbolType != null) {
        cmbSymbolType.Tag = data;
        cmbSymbolType.SelectedIndexChanged += cmbSymbolType_SelectedIndexChanged;
      }
    }

    /// <summary>
    /// true maps to SymbolOptions.DefaultValidation and false to no options at all.
    /// </summary>
    public void ConfigureSymbolCtrl(ComboBox cmbSymbol, ComboBox cmbSymbolType, bool defaultValidation = true) {
      ConfigureSymbolCtrl(cmbSymbol, cmbSymbolType, defaultValidation ? SymbolOptions.DefaultValidation : default(SymbolOptions));
    }

    public void ConfigureSymbolCtrl(ComboBox cmbSymbol, bool defaultValidation = true) {
      ConfigureSymbolCtrl(cmbSymbol, null, defaultValidation);
    }

    /// <summary>
    /// The CmbSymbol variant gets fewer handlers. Its symbol changes reach OnSymbolChanged through
    /// ValidSecuritySet rather than TextChanged.
    /// </summary>
    internal void ConfigureSymbolCtrl(CmbSymbol cmbSymbol, bool defaultValidation) {
      cmbSymbol.ValidSecuritySet += cmbSymbol_ValidSecuritySet;
      if (defaultValidation) {
        cmbSymbol.Validating += cmbSymbol_Validating;
      }
      var data = new SymbolData(this, cmbSymbol, null);
      data.CmbSymbolDefaultValidation = defaultValidation;
      AddSymbolData(data);
      cmbSymbol.Sorted = false;
      cmbSymbol.FormattingEnabled = false;
      cmbSymbol.Tag = data;
    }

    internal void ConfigureSymbolCtrl(UcCmbSymbol cmbSymbol, bool defaultValidation) {
      // Configures the wrapped Cmb with Row -1.
      ConfigureSymbolCtrl(cmbSymbol.Cmb, defaultValidation, -1);
    }

    /// <summary>
    /// Tag is set before any handler is attached. A CmbSymbolWithType also reschedules the
    /// client-account update whenever its security filter changes.
    /// </summary>
    internal void ConfigureSymbolCtrl(CmbSymbol2 cmbSymbol, bool defaultValidation, int row = -1) {
      var data = new SymbolData(this, cmbSymbol, null);
      data.Row = row;
      data.CmbSymbolDefaultValidation = defaultValidation;

      cmbSymbol.Tag = data;
      cmbSymbol.Leave += cmbSymbol_Leave;
      cmbSymbol.GotFocus += cmbSymbol_GotFocus;
      cmbSymbol.DragDrop += cmbSymbol_DragDrop;
      cmbSymbol.DragEnter += cmbSymbol_DragEnter;
      cmbSymbol.AllowDrop = true;
      cmbSymbol.Validating += cmbSymbol_Validating;
      cmbSymbol.TextChanged += cmbSymbol_TextChanged;
      cmbSymbol.DropDownClosed += cmbSymbol_DropDownClosed;
      cmbSymbol.ValidSecuritySet += cmbSymbol_ValidSecuritySet;

      if (cmbSymbol is CmbSymbolWithType symbolType) {
        symbolType.SecurityFilterChanged += ScheduleUpdateClientAccounts;
      }

      AddSymbolData(data);
    }

    /// <summary>
    /// Returns null when there is no error. Holding both exchange permissions returns null, and so
    /// does holding neither, because the inner check is skipped. With exactly one, the symbol's
    /// exchange decides. Example: only XBSP granted and the symbol is on XBMF gives a message
    /// naming Robot.Exchange.XBMF and the trader id.
    /// </summary>
    internal static string GetSymbolExchangePermissionsValidatingError(PermissionSet perms, string symbol) {
      bool authXBSP = perms.Has("Robot.Exchange.XBSP");
      bool authXBMF = perms.Has("Robot.Exchange.XBMF");

      if (authXBSP & authXBMF)
        return null;

      if (authXBSP | authXBMF) {
        var exchange = FeedDataMngr.GetExchangeBySymbol(symbol);

        switch (exchange) {
          case LorraLin.Fix.Exchange.XBMF:
            if (!authXBMF) {
              return string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Robot.Exchange.XBMF", Config.User.TraderId) + " " + Resources.Symbol + ": " + symbol + ".";
            }
            break;
          // A symbol whose exchange cannot be resolved is rejected as not found, whichever
          // permission is held.
          case LorraLin.Fix.Exchange.Unknown:
            return Print.PluralFormat(Resources.SecuritiesNotFoundWhenSendingTicketCantSend, 1, symbol);
          case LorraLin.Fix.Exchange.XBSP:
            if (!authXBSP) {
              return string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Robot.Exchange.XBSP", Config.User.TraderId) + " " + Resources.Symbol + ": " + symbol + ".";
            }
            break;
          default:
            if (!authXBMF) {
              return string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Exchange: " + exchange, Config.User.TraderId) + " " + Resources.Symbol + ": " + symbol + ".";
            }
            break;
        }
      }
      return null;
    }


    public void StopCmbSymbolTimerOnMeRowChanged(CmbSymbol2 symbol) {
      symbol.StopSymbolTimer();
    }

    public void ReassignSymbolCallback(CmbSymbol2 symbol) {
      symbol.ReAssignSymbolCallBack();
    }

    /// <summary>
    /// Unlike ValidateCmbClient, this reads _context without a null check.
    /// </summary>
    internal string GetSymbolExchangePermissionsValidationgError(string symbol) {
      var perms = _context.Get<PermissionSet>();

      return GetSymbolExchangePermissionsValidatingError(perms, symbol);
    }

    /// <summary>
    /// Boxes without default validation always pass. The symbol text is trimmed before the lookup.
    /// </summary>
    internal bool ValidateSymbolExchangePermissions(ComboBox cmbSymbol) {
      var data = (SymbolData)cmbSymbol.Tag;

      if (!data.CmbSymbolDefaultValidation)
        return true;

      string error = GetSymbolExchangePermissionsValidationgError(cmbSymbol.Text.Trim());

      if (!string.IsNullOrEmpty(error)) {
        _errorValidator.ValidateError(cmbSymbol, error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Each permission with the prefix blocks the asset named by its suffix. Example:
    /// "Robot.Strategy.Spread.BlockAsset.PETR" gives the asset "PETR". Using &amp;= keeps checking
    /// every box, so each offending box gets its own error.
    /// </summary>
    internal bool CheckBlockAssetPermission(string stratPermission) {
      bool perm = true;

      var perms = _context.Get<PermissionSet>();

      var prefix = "Robot.Strategy.Spread.BlockAsset.";

      var blockAssetPerms = perms.GetPermissionsStartingWith(prefix);

      foreach (var permission in blockAssetPerms) {
        var asset = permission.Substring(prefix.Length);

        foreach (var symbolData in _symbols) {
          perm &= CheckBlockAssetPermission(symbolData.CmbSymbol, permission, asset);
        }
      }

      return perm;
    }

    /// <summary>
    /// Checks a single box and stops at the first blocking permission.
    /// </summary>
    internal bool CheckBlockAssetPermission(string stratPermission, ComboBox cmbSymbol) {
      var perms = _context.Get<PermissionSet>();

      var prefix = "Robot.Strategy.Spread.BlockAsset.";

      var blockAssetPerms = perms.GetPermissionsStartingWith(prefix);

      foreach (var permission in blockAssetPerms) {
        var asset = permission.Substring(prefix.Length);

        if (!CheckBlockAssetPermission(cmbSymbol, permission, asset))
          return false;
      }

      return true;
    }

    /// <summary>
    /// False, with the error shown on the box, when the box's symbol belongs to the asset the
    /// permission blocks (e.g. asset "PETR" blocks PETR4).
    /// </summary>
    private bool CheckBlockAssetPermission(ComboBox cmbSymbol, string permission, string asset) {
      // A symbol that resolves to no security passes. The asset comparison ignores case.
      ISecurity sec = DataManager.GetSecurity(cmbSymbol.Text.Trim());
      if (sec == null || !string.Equals(sec.Asset, asset, StringComparison.OrdinalIgnoreCase))
        return true;
      _errorValidator.ValidateError(cmbSymbol, string.Format("Ativo {0} bloqueado para esta estratégia ({1}).", asset, permission));
      return false;
    }

    private void AddSymbolData(SymbolData data) {
      _symbols.Add(data);
    }

    /// <summary>
    /// Uppercases only ASCII a–z here; cmbSymbol_TextChanged uppercases the rest. Any key press
    /// closes the drop-down.
    /// </summary>
    private void cmbSymbol_KeyPress(object sender, KeyPressEventArgs e) {
      var cmb = (ComboBox)sender;

      if (e.KeyChar >= 'a' && e.KeyChar <= 'z') {
        e.KeyChar = char.ToUpperInvariant(e.KeyChar);
      }

      cmb.DroppedDown = false;
    }

    private void cmbSymbol_Validating(object sender, CancelEventArgs e) {
      if (_errorValidator == null)
        return;

      var cmb = (ComboBox)sender;

      // Disabled or hidden boxes are marked valid, which clears any earlier error.
      if (!cmb.Enabled || !cmb.Visible) {
        _errorValidator.ValidateSuccess(cmb);
        return;
      }

      var data = (SymbolData)cmb.Tag;

      if (!data.CmbSymbolDefaultValidation)
        return;

      // The exchange-permission check runs even when an earlier handler canceled the event.
      if (!e.Cancel) {
        _errorValidator.ValidateNotEmptyWithName(cmb, Resources.Symbol);
      }

      ValidateSymbolExchangePermissions(cmb);
    }


    /// <summary>
    /// Only a dragged UiSecurity gets the Copy effect. Other data leave Effect as it was.
    /// </summary>
    private void cmbSymbol_DragEnter(object sender, DragEventArgs e) {
      if (e.Data.GetDataPresent(typeof(UiSecurity))) {
        e.Effect = DragDropEffects.Copy;
      }
    }

    private void cmbSymbol_DragDrop(object sender, DragEventArgs e) {
      if (e.Data.GetDataPresent(typeof(UiSecurity))) {
        var sec = (UiSecurity)e.Data.GetData(typeof(UiSecurity));

        var cmb = (ComboBox)sender;

        // Setting Text raises TextChanged, which runs OnSymbolChanged for the dropped symbol.
        cmb.Text = sec.Symbol;
      }
    }

    /// <summary>
    /// The list is filled on the first focus only, and is skipped when data.IsSignaled is already
    /// set.
    /// </summary>
    private void cmbSymbol_GotFocus(object sender, EventArgs e) {
      var cmb = (ComboBox)sender;
      cmb.GotFocus -= new EventHandler(cmbSymbol_GotFocus);

      var data = (SymbolData)cmb.Tag;
      data.FillSymbolsOnFocus = false;

      if (!data.IsSignaled)
        UpdateSymbols(cmb, data.CmbSymbolType);
    }

    /// <summary>
    /// Cancels only for an option whose maturity date equals today's date from ITimeSource, when
    /// the user lacks the permission. Unknown symbols, other segments and a null _context all pass.
    /// Only dates are compared, not times.
    /// </summary>
    public void cmbSymbol_ValidateOptionExpireDay(object sender, CancelEventArgs e) {
      if (e.Cancel)
        return;

      var cmb = (ComboBox)sender;

      var info = DataManager.GetInfo(cmb.Text.Trim());

      if (info != null && info.MarketSegment == MarketSegmentEF.Option
          && _context != null) {
        if (info.MaturityDate.Date == _context.Get<ITimeSource>().GetCurrentDateTime().Date) {
          var perms = _context.Get<PermissionSet>();

          if (!perms.Has("Robot.Order.OperateOptionInExpireDay")) {
            e.Cancel = true;
            _errorValidator.ValidateError(cmb, Resources.OperateOptionInExpireDayValidation + Environment.NewLine + Environment.NewLine +
              string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, "Robot.Order.OperateOptionInExpireDay", Config.User.TraderId));
          }
        }
      }
    }

    private void OnCmbSymbol_UpdateProportionalQty(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;

      UpdateProportionalQtys(cmbSymbol);
    }

    private void OnCmbSymbol_UpdatePrice(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;

      UpdatePriceControlsFromSymbol(cmbSymbol);
    }

    /// <summary>
    /// Assigning the uppercased text raises TextChanged again, and the nested call sees equal text
    /// and proceeds. OnSymbolChanged therefore runs once per change. Example: "petr4" is set to
    /// "PETR4", this call returns, and the nested call handles it.
    /// </summary>
    private void cmbSymbol_TextChanged(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;

      var symbolUpper = cmbSymbol.Text.ToUpper();

      if (symbolUpper != cmbSymbol.Text) {
        cmbSymbol.Text = symbolUpper;
        return;
      }

      OnSymbolChanged(cmbSymbol);
    }

    private void cmbSymbol_DropDownClosed(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;
      OnSymbolChanged(cmbSymbol);
    }

    private void cmbSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec) {
      var cmbSymbol = (ComboBox)sender;
      OnSymbolChanged(cmbSymbol);
    }

    /// <summary>
    /// TextChanged, DropDownClosed, ValidSecuritySet and SelectedIndexChanged all lead here.
    /// _lastSymbol is shared by every symbol box of this instance. It is updated only at the end,
    /// so the steps in between still see the previous text.
    /// </summary>
    private void OnSymbolChanged(ComboBox cmbSymbol) {
      var data = (SymbolData)cmbSymbol.Tag;

      bool symbolChanged = false;
      if (cmbSymbol != null) {
        symbolChanged = cmbSymbol.Text != _lastSymbol;
      }

      string formOrderName;

      if (_parentFrmOrder != null) {
        _parentFrmOrder.UpdateTitle();
        formOrderName = _parentFrmOrder.Text;
      }
      else {
        formOrderName = "<null>";
      }

      if (Log.HasInfo)
        Log.Info("Symbol changed to '{0}' ({1} on {2})", cmbSymbol.Text, cmbSymbol.Name, formOrderName);

      // Validates at once, instead of waiting for the box to lose focus.
      if (data.CmbSymbolDefaultValidation) {
        cmbSymbol_Validating(cmbSymbol, new CancelEventArgs());
      }

      if (data.RelatedPriceNuds.Count > 0 || data.RelatedPriceTxts.Count > 0 ||
        data.RelatedPriceDiffNuds.Count > 0) {
        UpdatePriceControlsFromSymbol(cmbSymbol);
      }

      if (data.CmbBookDepth != null) {
        var info = DataManager.GetInfo(cmbSymbol.Text.Trim());
        if (info != null) {
          if (data.CmbBookDepth != null) {
            CheckFillBookDepth(cmbSymbol, data.CmbBookDepth);
          }
        }
      }

      if (_updateAccountsSignal != null) {
        _updateAccountsSignal.Signal();
      }

      if ((_parentFrmOrder != null && !_parentFrmOrder.UiSelfUpdates) && symbolChanged) {
        UpdateTimeUpdate();
      }

      // Recomputes work days only for visible fields, and only while the auto checkbox is visible
      // and checked.
      foreach (var nud in data.WorkDays) {
        if (data.ChkAutoWorkDays != null &&
        data.ChkAutoWorkDays.Visible &&
          data.ChkAutoWorkDays.Checked &&
          data.WorkDays != null &&
          nud.Visible) {

          UpdateAutoWorkDays(cmbSymbol, data.ChkAutoWorkDays, data.LblWorkDays, nud);
        }
      }

      // Subscribers receive the SymbolData of the box that changed.
      SymbolChanged?.Invoke(this, data);

      if (UpdateStrategyVakuesOnSymbolUpdate) {
        CheckSubscribeSymbols();
      }
      if (cmbSymbol != null) {
        _lastSymbol = cmbSymbol.Text;
      }
    }

    /// <summary>
    /// On leaving the box, the symbol type is inferred from the symbol unless the user assigns
    /// types manually.
    /// </summary>
    private void cmbSymbol_Leave(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;
      var data = (SymbolData)cmbSymbol.Tag;


      if (data != null) {
        var cmbSymbolType = data.CmbSymbolType;

        CheckRate(data);


        if (!Config.User.ManualSymbolTypeAssignment && cmbSymbolType != null) {
          CheckSymbolType(cmbSymbol, cmbSymbolType);
        }

        if (data.CmbBookDepth != null) {
          CheckFillBookDepth(cmbSymbol, data.CmbBookDepth);
        }
      }
    }

    /// <summary>
    /// Does the same rate and book-depth refresh as Leave, without the type inference, then runs
    /// the common change handling.
    /// </summary>
    private void cmbSymbol_SelectedIndexChanged(object sender, EventArgs e) {
      var cmbSymbol = (ComboBox)sender;
      var data = (SymbolData)cmbSymbol.Tag;

      if (data != null) {
        CheckRate(data);

        if (data.CmbBookDepth != null) {
          CheckFillBookDepth(cmbSymbol, data.CmbBookDepth);
        }
      }
      OnSymbolChanged(cmbSymbol);
    }

    /// <summary>
    /// Returns Unknown when nothing is selected. A selected item that is not a
    /// DataItem&lt;SymbolType&gt; makes the cast throw.
    /// </summary>
    public SymbolType GetSymbolType(ComboBox cmbSymbolType) {
      if (cmbSymbolType.SelectedItem == null) {
        return SymbolType.Unknown;
      }

      var item = (DataItem<SymbolType>)cmbSymbolType.SelectedItem;

      return item.Value;
    }

    /// <summary>
    /// Unknown clears the selection. A type missing from the list leaves the current selection
    /// unchanged.
    /// </summary>
    public void SetSymbolType(ComboBox cmbSymbolType, SymbolType type) {
      if (type == SymbolType.Unknown) {
        cmbSymbolType.SelectedIndex = -1;
        return;
      }

      var cmbItems = cmbSymbolType.Items;
      for (int i = 0, iend = cmbItems.Count; i < iend; ++i) {
        var item = cmbItems[i] as DataItem<SymbolType>;
        if (item != null) {
          if (item.Value == type) {
            cmbSymbolType.SelectedIndex = i;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Every item is cast to DataItem&lt;SymbolType&gt;, so an item of any other type throws
    /// InvalidCastException.
    /// </summary>
    public bool HasSymbolType(ComboBox cmbSymbolType, SymbolType symbolType) {

      var items = cmbSymbolType.Items;
      for (int i = 0, iend = items.Count; i < iend; ++i) {
        var item = (DataItem<SymbolType>)items[i];

        if (item.Value == symbolType) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Remove followed by Add keeps the box in _cmbSymbolTypes only once. After the list is
    /// refilled, the previous type stays selected if it is still listed. Otherwise the first item
    /// is selected, and an empty list leaves no selection.
    /// </summary>
    public void ConfigureSymbolTypeCtrl(ComboBox cmbSymbolType, SymbolTypeListOptions options) {
      _cmbSymbolTypes.Remove(cmbSymbolType);
      _cmbSymbolTypes.Add(cmbSymbolType);

      cmbSymbolType.Validating += OnSymbolTypeValidating;

      var prevType = cmbSymbolType.SelectedItem as DataItem<SymbolType>;

      FillSymbolTypeCtrl(cmbSymbolType, options);

      if (prevType == null || !DataItem<SymbolType>.SetSelectedItem(cmbSymbolType, prevType.Value)) {
        if (cmbSymbolType.Items.Count > 0)
          cmbSymbolType.SelectedIndex = 0;
      }

      if (_parentFrmOrder != null && !_parentFrmOrder.UiSelfUpdates) {
        UpdateTimeUpdate();
      }
    }

    /// <summary>
    /// Uses the instance-wide _symbolTypeList as the options.
    /// </summary>
    public void ConfigureSymbolTypeCtrl(ComboBox cmbSymbolType) {
      ConfigureSymbolTypeCtrl(cmbSymbolType, _symbolTypeList);
    }

  }
}
