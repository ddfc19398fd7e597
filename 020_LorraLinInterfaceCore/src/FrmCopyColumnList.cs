/*
 * Lets the user maintain a list of copy column sets: the left list holds the sets and the right
 * checked list edits the columns of one set. Callers register the known columns with
 * SetColumnNameToDescription, fill Items, show the dialog, and then read Items back in displayed
 * order. Any change to the editor enters edit mode, which enables Save and Undo and disables the
 * set list. Save then writes the checked columns into the set at _editIndex, or appends a new set.
 * While _selfUpdate is locked, the change handlers skip their work, so updates made by code do not
 * count as user edits.
 */
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
  public partial class FrmCopyColumnList : Form {
    /// <summary>
    /// While locked, the selection, text and item-check handlers return at once, and the
    /// automatic-name handler only recolors the text.
    /// </summary>
    private BoolLock _selfUpdate = new BoolLock();
    /// <summary>
    /// Registration order, used to append unchecked columns after a set's own columns; registering
    /// a name twice lists it twice here, while the map keeps the last description.
    /// </summary>
    private List<string> _columnNameOrder = new List<string>();

    private Dictionary<string, ColumnDescription> _columnNameToDescriptionMap =
      new Dictionary<string, ColumnDescription>();

    /// <summary>
    /// Index in lstColumnSets of the set the editor writes back to; -1 makes Save append a new set.
    /// </summary>
    private int _editIndex = -1;

    public FrmCopyColumnList() {
      InitializeComponent();
    }

    /// <summary>
    /// Description feeds automatic set names; ExtendedDescription is the text shown in the column
    /// list.
    /// </summary>
    private class ColumnDescription {
      public string Description;
      public string ExtendedDescription;

      public ColumnDescription(string description, string extendedDescription) {
        Description = description;
        ExtendedDescription = extendedDescription;
      }

      public override string ToString() {
        return String.Format("{0} - {1}", Description, ExtendedDescription);
      }
    }

    /// <summary>
    /// Register before loading a set, since LoadColumnSet reads both collections.
    /// </summary>
    public void SetColumnNameToDescription(string columnName, string columnDescription, string extendedDescription) {
      _columnNameOrder.Add(columnName);
      _columnNameToDescriptionMap[columnName] = new ColumnDescription(columnDescription, extendedDescription);
    }

    /// <summary>
    /// The getter returns sets in current list order, so moves and saves show up; the setter
    /// appends to existing entries without clearing.
    /// </summary>
    public IList<CopyColumnSet> Items {
      get {
        var result = new List<CopyColumnSet>();
        foreach (DataItem<CopyColumnSet> item in lstColumnSets.Items) {
          result.Add(item.Value);
        }

        return result;
      }
      set {
        UpdateLstColumnSets(value);
      }
    }

    /// <summary>
    /// Edit mode is stored only as btnSave.Enabled; disabling Panel1 stops the user from changing
    /// set selection mid-edit.
    /// </summary>
    bool EditMode {
      get {
        return btnSave.Enabled;
      }
      set {
        btnSave.Enabled = value;
        btnUndo.Enabled = value;
        btnNew.Enabled = !value;
        btnCopy.Enabled = !value;
        btnUpColumnSet.Enabled = !value;
        btnDownColumnSet.Enabled = !value;
        splitContainer.Panel1.Enabled = !value;
        btnExclude.Enabled = !value && lstColumnSets.SelectedIndex != -1;
      }
    }

    /// <summary>
    /// Null when nothing is selected.
    /// </summary>
    CopyColumnSet CurrentColumnSet {
      get {
        if (lstColumnSets.SelectedIndex == -1) {
          return null;
        }

        var item = lstColumnSets.Items[lstColumnSets.SelectedIndex];
        if (item == null) {
          return null;
        }

        var di = (DataItem<CopyColumnSet>)item;
        var value = di.Value;
        return value;
      }
    }

    /// <summary>
    /// Example: columns A and B, where A is registered as "Alpha" and B is not, give "Colunas:
    /// Alpha, B"; a set with no columns gives "Colunas: ".
    /// </summary>
    public string BuildAutoColumnSetName(CopyColumnSet s) {
      var sb = new StringBuilder();
      sb.Append("Colunas: ");
      var isFirst = true;
      foreach (var n in s.ColumnNames) {
        if (!isFirst) {
          sb.Append(", ");
        }
        isFirst = false;
        var d = Collections.Get(_columnNameToDescriptionMap, n);
        if (d != null) {
          sb.Append(d.Description);
        } else {
          // no description found, append the simple name
          sb.Append(n);
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Acts on highlighted rows, not checked ones; each change raises ItemCheck, which starts the
    /// edit-mode timer.
    /// </summary>
    private void btnCheck_Click(object sender, EventArgs e) {
      for (var i = 0; i < lstColumns.Items.Count; i++) {
        if (lstColumns.GetSelected(i)) {
          lstColumns.SetItemChecked(i, true);
        }
      }
    }

    private void btnUncheck_Click(object sender, EventArgs e) {
      for (var i = 0; i < lstColumns.Items.Count; i++) {
        if (lstColumns.GetSelected(i)) {
          lstColumns.SetItemChecked(i, false);
        }
      }
    }

    private void btnUp_Click(object sender, EventArgs e) {
      MoveItemUp(lstColumns);
    }

    private void btnDown_Click(object sender, EventArgs e) {
      MoveItemDown(lstColumns);
    }

    /// <summary>
    /// _editIndex follows the moved selection, so a later Save writes to the right entry.
    /// </summary>
    private void btnUpColumnSet_Click(object sender, EventArgs e) {
      MoveItemUp(lstColumnSets);
      _editIndex = lstColumnSets.SelectedIndex;
    }

    private void btnDownColumnSet_Click(object sender, EventArgs e) {
      MoveItemDown(lstColumnSets);
      _editIndex = lstColumnSets.SelectedIndex;
    }

    /// <summary>
    /// Each unselected item directly above a run of selected items moves to just below that run,
    /// which lifts the run by one. Example: A,B,C,D with B and C selected: candidate stops at 3, A
    /// is inserted at 2, giving B,C,A,D. A run already at the top stays put. The check state is
    /// read first and applied again at the new index.
    /// </summary>
    private void MoveItemUp(ListBox lst) {
      for (var i = 0; i < lst.Items.Count - 1; i++) {
        if (lst.GetSelected(i)) {
          continue;
        }

        if (lst.GetSelected(i + 1)) {
          var candidate = i + 2;
          for (; candidate < lst.Items.Count; candidate++) {
            if (!lst.GetSelected(candidate)) {
              break;
            }
          }

          var chklst = lst as CheckedListBox;
          var wasChecked = false;
          if (chklst != null) {
            wasChecked = chklst.GetItemChecked(i);
          }

          // move up only one position
          var description = lst.Items[i];
          lst.Items.RemoveAt(i);
          lst.Items.Insert(candidate - 1, description);
          if (chklst != null) {
            chklst.SetItemChecked(candidate - 1, wasChecked);
          }
        }
      }
    }

    /// <summary>
    /// Mirror of MoveItemUp. Example: A,B,C,D with B and C selected: from i=3, candidate stops at
    /// 0, and D is inserted at 1, giving A,D,B,C.
    /// </summary>
    private void MoveItemDown(ListBox lst) {
      for (var i = lst.Items.Count - 1; i > 0; i--) {
        if (lst.GetSelected(i)) {
          continue;
        }

        if (lst.GetSelected(i - 1)) {
          var candidate = i - 2;
          for (; candidate >= 0; candidate--) {
            if (!lst.GetSelected(candidate)) {
              break;
            }
          }

          var chkLst = lst as CheckedListBox;
          var wasChecked = false;
          if (chkLst != null) {
            wasChecked = chkLst.GetItemChecked(i);
          }

          object col = lst.Items[i];

          lst.Items.RemoveAt(i);
          lst.Items.Insert(candidate + 1, col);

          if (chkLst != null) {
            chkLst.SetItemChecked(candidate + 1, wasChecked);
          }
        }
      }
    }

    /// <summary>
    /// With unsaved edits, Yes saves, No drops the edits, and Cancel keeps the dialog open.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e) {
      if (btnSave.Enabled) {
        var res = MessageBox.Show(this, "Salvar edição?", FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (res == DialogResult.Cancel) {
          return;
        }
        if (res == DialogResult.Yes) {
          Save();
        }
      }
      DialogResult = DialogResult.OK;
      Close();
    }

    private void btnCancel_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    void UpdateLstColumnSets(ICollection<CopyColumnSet> items) {
      foreach (var s in items) {
        var item = CreateColumnSetItem(s);
        lstColumnSets.Items.Add(item);
      }
    }

    /// <summary>
    /// Named sets show their name; unnamed sets show the generated one.
    /// </summary>
    DataItem<CopyColumnSet> CreateColumnSetItem(CopyColumnSet s) {
      var item = new DataItem<CopyColumnSet>();
      item.Value = s;
      if (!String.IsNullOrEmpty(s.Name)) {
        item.Description = s.Name;
      } else {
        item.Description = BuildAutoColumnSetName(s);
      }

      return item;
    }

    /// <summary>
    /// Saving here runs before LoadCurrentColumnSet, so _editIndex still points at the previous set
    /// and the edits land there.
    /// </summary>
    private void lstColumnSets_SelectedIndexChanged(object sender, EventArgs e) {
      if (_selfUpdate.Locked) {
        return;
      }
      if (EditMode) {
        var res = MessageBox.Show(this, "Salvar alterações?", "Salvar alterações", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (res == DialogResult.Yes) {
          btnSave_Click(null, null);
        }
      }
      btnExclude.Enabled = lstColumnSets.SelectedIndex != -1;
      LoadCurrentColumnSet();
    }

    /// <summary>
    /// With no selection, the editor contents and mode are left as they are.
    /// </summary>
    private void LoadCurrentColumnSet() {
      var currentColumnSet = CurrentColumnSet;
      if (currentColumnSet == null) {
        return;
      }
      _editIndex = lstColumnSets.SelectedIndex;
      LoadColumnSet(currentColumnSet);
      EditMode = false;
    }

    /// <summary>
    /// Sorted is turned off so the list order matches the set order: first the set's columns,
    /// checked and in set order, then the other registered columns, unchecked. Unregistered columns
    /// show their raw name. Runs under the lock, so filling the list does not start edit mode.
    /// </summary>
    private void LoadColumnSet(CopyColumnSet set) {
      using (_selfUpdate.CreateLock()) {
        lstColumns.Sorted = false;
        if (!String.IsNullOrEmpty(set.Name)) {
          txtColumnSetName.Text = set.Name;
          chkAutomatic.Checked = false;
        } else {
          txtColumnSetName.Text = BuildAutoColumnSetName(set);
          chkAutomatic.Checked = true;
        }

        lstColumns.Items.Clear();
        foreach (var columnName in set.ColumnNames) {
          var d = Collections.Get(_columnNameToDescriptionMap, columnName);
          string desc;
          if (d != null) {
            desc = d.ExtendedDescription;
          } else {
            desc = columnName;
          }
          var item = new DataItem<string>(columnName, desc);
          lstColumns.Items.Add(item, true);
        }

        foreach (var columnName in _columnNameOrder) {
          if (set.ColumnNames.Contains(columnName)) {
            continue;
          }

          var d = Collections.Get(_columnNameToDescriptionMap, columnName);
          string desc;
          if (d != null) {
            desc = d.ExtendedDescription;
          } else {
            desc = columnName;
          }
          var item = new DataItem<string>(columnName, desc);
          lstColumns.Items.Add(item, false);
        }
      }
    }

    /// <summary>
    /// Automatic naming stores a null Name so the label is rebuilt from the columns. Columns are
    /// replaced by the checked rows in displayed order, so reordering the list reorders the set.
    /// </summary>
    private void SaveColumnSet(CopyColumnSet set) {
      if (chkAutomatic.Checked) {
        set.Name = null;
      } else {
        set.Name = txtColumnSetName.Text;
      }
      set.ColumnNames.Clear();
      for (var i = 0; i < lstColumns.Items.Count; i++) {
        var col = ((DataItem<string>)lstColumns.Items[i]);
        var ck = lstColumns.GetItemChecked(i);
        if (ck) {
          set.ColumnNames.Add(col.Value);
        }
      }
    }

    /// <summary>
    /// Typing switches off automatic naming; that CheckedChanged also runs unlocked and sets edit
    /// mode.
    /// </summary>
    private void txtColumnSetName_TextChanged(object sender, EventArgs e) {
      if (_selfUpdate.Locked) {
        return;
      }
      EditMode = true;
      chkAutomatic.Checked = false;
    }

    /// <summary>
    /// The color is set before the lock check so loaded sets show the right shade. The name is
    /// regenerated under the lock so its TextChanged does not uncheck the box again.
    /// </summary>
    private void chkAutomatic_CheckedChanged(object sender, EventArgs e) {
      if (chkAutomatic.Checked) {
        txtColumnSetName.ForeColor = Color.Gray;
      } else {
        txtColumnSetName.ForeColor = Color.Black;
      }
      if (_selfUpdate.Locked) {
        return;
      }
      using (_selfUpdate.CreateLock()) {
        if (chkAutomatic.Checked) {
          UpdateAutoColumnSetName();
        }
        EditMode = true;
      }
    }

    private void btnSave_Click(object sender, EventArgs e) {
      Save();
    }

    /// <summary>
    /// The lock keeps the SelectedIndex assignment for a new set from prompting or reloading.
    /// Replacing the list entry with a fresh DataItem refreshes its label.
    /// </summary>
    private void Save() {
      using (_selfUpdate.CreateLock()) {
        CopyColumnSet item = null;
        var isNew = false;
        if (_editIndex != -1) {
          item = ((DataItem<CopyColumnSet>)lstColumnSets.Items[_editIndex]).Value;
        }
        if (item == null) {
          item = new CopyColumnSet();
          isNew = true;
        }

        SaveColumnSet(item);
        string description;
        if (item.Name != null) {
          description = item.Name;
        } else {
          description = BuildAutoColumnSetName(item);
        }

        if (!isNew) {
          lstColumnSets.Items[_editIndex] = new DataItem<CopyColumnSet>(item, description);
        } else {
          lstColumnSets.Items.Add(new DataItem<CopyColumnSet>(item, description));
          lstColumnSets.SelectedIndex = lstColumnSets.Items.Count - 1;
          _editIndex = lstColumnSets.SelectedIndex;
        }

        EditMode = false;
      }
    }

    /// <summary>
    /// Reloads the stored set and drops the edits; with nothing selected it picks the first set,
    /// and with an empty list edit mode stays on.
    /// </summary>
    private void btnUndo_Click(object sender, EventArgs e) {
      using (_selfUpdate.CreateLock()) {
        if (lstColumnSets.SelectedIndex == -1 && lstColumnSets.Items.Count != 0) {
          lstColumnSets.SelectedIndex = 0;
        }
        LoadCurrentColumnSet();
      }
    }

    private void FrmCopyColumnList_Load(object sender, EventArgs e) {
      EditMode = false;
    }

    /// <summary>
    /// ItemCheck fires before the check state changes, so reading the checks here would see old
    /// values; the 50 ms timer defers the work until they are updated.
    /// </summary>
    private void lstColumns_ItemCheck(object sender, ItemCheckEventArgs e) {
      if (_selfUpdate.Locked) {
        return;
      }
      // change updated after update
      tmItemCheck.Enabled = true;
    }

    /// <summary>
    /// Turning the timer off first makes it fire once per burst of checks.
    /// </summary>
    private void tmItemCheck_Tick(object sender, EventArgs e) {
      tmItemCheck.Enabled = false;
      using (_selfUpdate.CreateLock()) {
        if (!EditMode) {
          EditMode = true;
        }
        if (chkAutomatic.Checked) {
          UpdateAutoColumnSetName();
        }
      }
    }

    /// <summary>
    /// Builds a throwaway set from the current checks, so the name follows them without changing
    /// the stored set.
    /// </summary>
    private void UpdateAutoColumnSetName() {
      var set = new CopyColumnSet();
      SaveColumnSet(set);
      txtColumnSetName.Text = BuildAutoColumnSetName(set);
    }

    /// <summary>
    /// An empty set lists all registered columns unchecked; clearing the selection under the lock
    /// avoids the save prompt, and _editIndex -1 makes Save append.
    /// </summary>
    private void btnNew_Click(object sender, EventArgs e) {
      using (_selfUpdate.CreateLock()) {
        var set = new CopyColumnSet();
        LoadColumnSet(set);
        lstColumnSets.SelectedIndex = -1;
        _editIndex = -1;
        EditMode = true;
      }
    }

    /// <summary>
    /// Edits a new set built from the selected one; Save appends it as a new entry.
    /// </summary>
    private void btnCopy_Click(object sender, EventArgs e) {
      using (_selfUpdate.CreateLock()) {
        var set = new CopyColumnSet(CurrentColumnSet);
        LoadColumnSet(set);
        lstColumnSets.SelectedIndex = -1;
        _editIndex = -1;
        EditMode = true;
      }
    }

    /// <summary>
    /// Removal under the lock skips the selection handler. Selecting index 0 afterwards runs it
    /// normally and loads the first set; when the list becomes empty, the editor keeps its last
    /// contents.
    /// </summary>
    private void btnExclude_Click(object sender, EventArgs e) {
      var res = MessageBox.Show(this, String.Format("Remover '{0}'?", lstColumnSets.SelectedItem), "Confirme remoção do item", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      if (res != DialogResult.Yes) {
        return;
      }

      using (_selfUpdate.CreateLock()) {
        lstColumnSets.Items.RemoveAt(lstColumnSets.SelectedIndex);
        _editIndex = -1;
        btnExclude.Enabled = false;
      }
      if (lstColumnSets.Items.Count != 0) {
        lstColumnSets.SelectedIndex = 0;
      }
    }
  }
}
