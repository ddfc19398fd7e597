/*
 * Groups several actions so they act as one on a field. It runs each action in list order, reports
 * a change when any of them changed the message, and combines their descriptions. It builds its
 * members from XML child elements named after the action types, writes them back the same way, and
 * clones by cloning every member.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   //Class used to allow multiple actions on a field
   internal class FixActionSet : IFixAction
   {
      private List<IFixAction> _actions = new List<IFixAction>();

      internal List<IFixAction> Actions
      {
         get { return _actions; }
         set { _actions = value; }
      }

      #region IFixAction
      public Int32 NumParameters
      {
         get { return 0; }
      }

      public String GetParameterDescription(Int32 index)
      {
         Log.Warning("IFixAction.GetParameterDescription() is not implemented in class 'FixActionSet'.");
         return null;
      }

      public Object GetParameter(Int32 index)
      {
         Log.Warning("IFixAction.GetParameter() is not implemented in class 'FixActionSet'.");
         return null;
      }

      public void SetParameter(Int32 index, Object value)
      {
         Log.Warning("IFixAction.SetParameter() is not implemented in class 'FixActionSet'.");
      }

      public Boolean Run(IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  Boolean changed = false;
         // Every action runs even after one sets Abort; the flag is left for the caller to act on.
         foreach (IFixAction action in _actions)
         {  if (action.Run (client, fs, e))
               changed = true;
         }
         return changed;
      }

      /// <summary>
      /// Each action sees a cleared description so its own text can be told apart, and the earlier
      /// text is restored when an action sets none. The builder starts only once a second
      /// description appears, then collects all of them joined by "; ". Example: starting with "A",
      /// actions that set "X", nothing and "Y" yield "A; X; Y". Starting with nothing, a single "X"
      /// is left as is.
      /// </summary>
      public Boolean Run (IFixClient client, IFieldMapper msg, FixActionRunArgs e)
      {  Boolean changed = false;
         SeparatorStringBuilder fullDescriptionSB = null;

         foreach (var action in Actions)
         {  String origDescription = e.Description;
            e.Description = null;
            if (action.Run(client, msg, e))
               changed = true;
            if (e.Description != null)
            {  if (origDescription != null || fullDescriptionSB != null)
               {  if (fullDescriptionSB == null)
                  {  fullDescriptionSB = new SeparatorStringBuilder ("; ", (e.Description.Length.ToString()) + origDescription != null ? origDescription.Length:0);
                     fullDescriptionSB.Append (origDescription);
                  }
                  fullDescriptionSB.Append (e.Description);
               }
            }
            else
               e.Description = origDescription;
         }
         if (fullDescriptionSB != null)
            e.Description = fullDescriptionSB.ToString();
         return changed;
      }
      #endregion
      
      public override String ToString()
      {  return Print.PrintEnumerable(_actions, ", ");
      }

      /// <summary>
      /// Each member is copied through its own Clone into a new list.
      /// </summary>
      public Object Clone()
      {  FixActionSet a = new FixActionSet ();
         foreach (IFixAction act in Actions)
            a.Actions.Add ((IFixAction)act.Clone());
         return a;
      }

      #region Persist

      /// <summary>
      /// Reads the direct child elements of the given element; comments and text nodes are skipped.
      /// </summary>
      public void Load(FixClient client, XmlElement elem)
      {  foreach (XmlNode childNode in elem.ChildNodes)
         {  XmlElement subElem = childNode as XmlElement;
            if (subElem == null)
               continue;
            IFixAction newObj = null;
            switch (subElem.Name)
            {  case "NullFieldFixAction":
                  newObj = new NullFieldFixAction();
                  break;
               case "ClearFieldFixAction":
                  newObj = new ClearFieldFixAction();
                  break;
               case "ClearFieldIfEqualToLastFixAction":
                  newObj = new ClearFieldIfEqualToLastFixAction();
                  break;
               case "AssignValueFieldFixAction":
                  newObj = new AssignValueFieldFixAction();
                  break;
               case "AssignValueIfFieldFixAction":
                  newObj = new AssignValueIfFieldFixAction();
                  break;
               case "ClearFieldIfOtherPresentFixAction":
                  newObj = new ClearFieldIfOtherPresentFixAction();
                  break;
               case "ValueTableFixAction":
                  newObj = new ValueTableFixAction();
                  break;
               case "BlockNextMsgsAction":
                  newObj = new BlockNextMsgsAction();
                  break;
               case "MultiplyFixAction":
                  newObj = new MultiplyFixAction();
                  break;
               case "MoveValueToTagFixAction":
                  newObj = new MoveValueToTagFixAction();
                  break;
               case "SuppressMsgOnTagAction":
                  newObj = new SuppressMsgOnTagAction();
                  break;
               // Unknown element names are logged and replaced by a do-nothing action, so loading
               // continues and the list keeps one entry per element.
               default:
                  Log.Error ("Could not instance Action of type '{0}'", subElem.Name);
                  newObj = new NullFieldFixAction();
                  break;
            }
            // Each new action reads its own attributes from its element.
            newObj.Load (client, subElem);
            _actions.Add(newObj);
         }
      }

      /// <summary>
      /// Writes into an Actions child of the given element, one element per action, named by its
      /// runtime type name. That is the same name Load switches on, while Load itself reads the
      /// direct children of whatever element it is given.
      /// </summary>
      public void Save(XmlElement elem)
      {  XmlElement xmlactionsElem = Xml.GetOrCreateElement (elem, "Actions");
         foreach (IFixAction action in _actions)
         {  String elemName = action.GetType().Name;
            XmlElement actionElem = Xml.CreateNewElement (xmlactionsElem, elemName);
            action.Save (actionElem);
         }
      }
      #endregion
   }
}
