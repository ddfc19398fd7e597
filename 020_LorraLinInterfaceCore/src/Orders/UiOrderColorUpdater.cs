using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using LorraLin.Common;
using LorraLin.Fix;
using LorraLin.Logging;


namespace LorraLin.Interface.Core.Orders
{

  /// <summary>
  /// When epns on a given list of trading symbols arrive, the order column
  /// containing the symbol will be assigned the given color, and the 'Side'
  /// column will be assigne that color too, if a side was specified.
  /// </summary>
  internal class UiOrderColorUpdater : IUiOrderUpdater
  {

    #region --- Field and Property accessors -----

    private Side _side;
    private Color _color;

    public Side Side
    {
      get { return _side; }
      set { _side = value;}
    }

    public Color Color
    {
      get { return _color; }
      set { _color = value;}
    }

    /// <summary>
    /// Returns the live set, so symbols are added through this collection; an empty set matches no
    /// order.
    /// </summary>
    public ICollection<string> Symbols { get { return _symbols;} }
    /// <summary>
    /// Default string comparison: symbols match case-sensitively and a duplicate is stored once.
    /// </summary>
    private HashSet<string> _symbols = new HashSet<string>();

    #endregion


    #region ----------  Construction ----------

    /// <summary>
    /// Matches orders of either side and colours with Transparent until Color is set.
    /// </summary>
    public UiOrderColorUpdater()
    {
      // initially simply accept any side
      _side = Side.unknown;
      _color = Color.Transparent;
    }

    public UiOrderColorUpdater(Side side, Color color)
    {
      _side = side;
      _color = color;
    }
    #endregion


    #region --- Match/matched -----

    public bool OnUpdate(IUiOrder order)
    {
      // does the received order match our symbol
      if(! _symbols.Contains(order.Symbol))
        return false;

      // if our side is set it had to match so
      // that the total matches will be consistent
      if(_side != Side.unknown  &&  _side != order.SideValue)
        return false;

      // matched: assign our color to both the includes symbols columns
      // and the side column

      order.SetBackColor("Symbol", Color);

      // The Side column is left untouched when any side is accepted.
      if (_side != Side.unknown)
        order.SetBackColor("Side", Color);

      // Returning true tells a composite caller to stop and skip clearing.
      return true;
    }

    #endregion


    #region --- Debug aids ---

    public override string ToString()
    {
      var sb = new StringBuilder("ColorUpdater: Color=", 32);
      sb.Append(_color);
      if (_side != Side.unknown)
      {
        sb.Append(" Side=");
        sb.Append(_side);
      }
      sb.Append(" Symbols=");
      sb.PrintEnumerable(_symbols,", ");
      return sb.ToString();
    }

    #endregion
  }
}
