/*
 * Moves a field's data from the configured tag to the other tag inherited from
 * FieldRefOtherFixAction, describing what it did.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   //Will move the value of a specified tag to another tag
   internal class MoveValueToTagFixAction : FieldRefOtherFixAction, IFixAction
   {
      public MoveValueToTagFixAction()
      {
      }
      public MoveValueToTagFixAction(MoveValueToTagFixAction other) : base(other)
      {
      }
      #region Parameters

      /// <summary>
      /// Relabels the inherited single parameter as the destination tag.
      /// </summary>
      public override String GetParameterDescription(Int32 index)
      {  if (index == 0)
            return "Move target tag";
         return base.GetParameterDescription(index);
      }
      #endregion
      #region IFixAction
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  IData val = fs.GetData (_tag);
         // Returns true even when there is nothing to move, so FixActionSet still counts the run
         // as a change.
         if (val == null)
         {  e.Description = String.Format ("No data on field '{0}' to move to '{1}'", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
            return true;
         }
         e.Description = String.Format ("Data '{2}' on field '{0}' moved to '{1}'", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue(), val);
         // The same data object is removed from the source tag and then set on the target.
         fs.Remove (_tag);
         fs.SetData (_otherTag, val);
         return true;
      }
      public override String ToString()
      {  return String.Format("MoveValueToTag '{0}' to '{1}'", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
      }
      public override Object Clone()
      {  return new MoveValueToTagFixAction(this);
      }
      #endregion
   }
}
