/*
 * Does nothing: Run leaves the message untouched and reports no change, and FixActionSet.Load uses
 * it in place of unknown action types.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   internal class NullFieldFixAction : FieldFixAction, IFixAction, IFieldFixAction
   {
      #region IFixAction
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  return false;
      }
      public override String ToString()
      {  return "Null Action";
      }
      #endregion
      #region IFieldFixAction
      public override object Clone()
      {  return new NullFieldFixAction();
      }
      #endregion
   }
}
