/*
 * Colors an order by offering it to each child updater in turn and stopping at the first one that
 * handles it. If none does, each column listed at construction gets a transparent background.
 * Child updaters are added through Updaters.
 */
using System.Collections.Generic;
using LorraLin.Common;
using LorraLin.Logging;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Drawing;
using LorraLin.Fix;


namespace LorraLin.Interface.Core.Orders
{
  internal class CompositeColorUpdater : IUiOrderUpdater
  {
    private List<string> _clearColumns;

    public IList<string> ClearColumns { get { return _clearColumns; }  }

    internal ICollection<IUiOrderUpdater> Updaters { get { return _updaters; } }
    private List<IUiOrderUpdater> _updaters = new List<IUiOrderUpdater>();

    public CompositeColorUpdater(params string[] clearColumns)
    {
      _clearColumns = new List<string>(clearColumns.Length);
      _clearColumns.AddRange(clearColumns);
    }


    public bool OnUpdate(IUiOrder order)
    {
      foreach (var updater in Updaters)
        if(updater.OnUpdate(order))
          return true;

      bool return_value = false;
      // The non-short-circuiting |= clears every column even after one returns true, so the result
      // is true if any column reported a change.
      foreach (var column in ClearColumns)
        return_value |= order.SetBackColor(column,  Color.Transparent);

      return return_value;
    }
  }
}
