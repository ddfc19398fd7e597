/*
 * Two actions that delete the configured tag from a message. One removes it whenever it is
 * present; the other removes it only when the message repeats the value the client's previous
 * message held for that tag. Both report success by whether a field was actually removed, and set
 * a description only then.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   //Will remove a specified tag from the message
   internal class ClearFieldFixAction : FieldFixAction, IFixAction
   {
      #region IFixAction
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  var ok = fs.Remove (_tag);
         if (ok)
            e.Description = String.Format ("Removed '{0}'", _tag.PrintDescAndValue());
         return ok;
      }
      public override String ToString()
      {  return String.Format("Clear: {0}", _tag);
      }
      public override Object Clone()
      {  return new ClearFieldFixAction {Tag = Tag};
      }
      #endregion
   }
   //Will remove a specified tag from the message
   internal class ClearFieldIfEqualToLastFixAction : FieldFixAction, IFixAction
   {
      #region IFixAction
      /// <summary>
      /// Overrides the message overload because it needs the whole message to look up the previous
      /// one through FixClient.GetLastMsg. Without a previous message the tag is removed
      /// unconditionally and the description shows an empty value. With one, the current message
      /// must hold the tag, and if the previous message holds it too, the two values must be equal;
      /// otherwise nothing changes.
      /// </summary>
      public override Boolean Run (IFixClient client, IFieldMapper fieldMapper, FixActionRunArgs e)
      {  FixClient fixClient = client as FixClient;
         if (fixClient == null)
         {  Log.Error ("Error processing FixAction for client '{0}'. Object is not of type App.Fix.FixClient, type is '{1}'", client.Name, client.GetType().FullName);
            return false;
         }
         IMessage curMsg = fieldMapper as IMessage;
         if (curMsg == null)
            return false;
         String val = null;
         IMessage lastMsg = fixClient.GetLastMsg (curMsg);
         if (lastMsg != null)
         {  IData vlastMsg = lastMsg.FieldSet.GetData (_tag);
            IData curOrderID = curMsg.FieldSet.GetData (_tag);
            if (curOrderID == null || (vlastMsg != null && !curOrderID.Equals (vlastMsg)))
               return false;
            val = curOrderID.OriginalValueString;
         }
         var ok = curMsg.FieldSet.Remove (_tag);
         if (ok)
            e.Description = String.Format ("Removed '{0}', value repeated '{1}'", _tag.PrintDescAndValue(), val);
         return ok;
      }

      /// <summary>
      /// Only the message overload works; callers that pass just a field set get an exception.
      /// </summary>
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  throw new InvalidOperationException ("ClearFieldIfEqualToLastFixAction.Run() can only operate over IFieldMapper, not IFieldSet");
      }

      public override String ToString()
      {  return String.Format("Clear if equal to last: {0}", _tag);
      }
      public override Object Clone()
      {  return new ClearFieldIfEqualToLastFixAction {Tag = Tag};
      }
      #endregion
   }
}
