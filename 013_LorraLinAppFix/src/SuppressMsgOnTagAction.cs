/*
 * Suppresses a whole message when the configured tag holds one of a set of values, or when the tag
 * is absent and the set contains the #blank# marker. It sets the run arguments' abort flag and
 * logs the message. The value set is configured as semicolon-separated text, through the single
 * parameter and the ValuesToSuppress attribute.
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
   /// <summary>
   /// Class will suppress a message on a given tag
   /// </summary>
   public class SuppressMsgOnTagAction : FieldFixAction, IFixAction
   {
      private HashSet<String> _valuesToSuppress = new HashSet<String>();

      public HashSet<String> ValuesToSuppress
      {  
         get { return _valuesToSuppress; }
         set { _valuesToSuppress = value; }
      }

      public String ValuesToSuppressString
      {
         get { return ToDelimitedString (_valuesToSuppress); }
         // Replaces the set with a new one; null or blank text gives an empty set, which
         // suppresses nothing.
         set { _valuesToSuppress = DelimitedStringToHashSet (value); }
      }

      public override Int32 NumParameters
      {  get { return 1; }
      }
      public override String GetParameterDescription(Int32 index)
      {  if (index == 0)
            return "Value(s) to block on selected tag. Use #blank# to suppress on an absent tag.";
         return null;
      }
      public override Object GetParameter(Int32 index)
      {  if (index == 0)
            return ValuesToSuppressString;
         return null;
      }
      public override void SetParameter(Int32 index, Object value)
      {  if (index == 0)
         {  if (value != null) 
               ValuesToSuppressString = value.ToString();
            else
               ValuesToSuppressString = null;
         }
      }
      /// <summary>
      /// Returns true only when suppressing. Example with values {D, #blank#}: tag = "D" aborts,
      /// tag = "F" returns false, and an absent tag aborts.
      /// </summary>
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  String foundVal = fs.GetString (Tag);
         if (foundVal != null)
         {  if (!_valuesToSuppress.Contains (foundVal))
               return false;
         }
         else if (!_valuesToSuppress.Contains ("#blank#"))
            return false;
         e.Abort = true;
         Log.Warning ("Msg ({0}) #{1} suppressed, tag {2}={3}: {4}", 
                      fs.GetCodedIntEnum (FieldTag.MsgType, MsgType.Unknown).PrintDescAndValue(), 
                      fs.GetInt  (FieldTag.MsgSeqNum), 
                      Tag.PrintDescAndValue (), 
                      foundVal, 
                      fs);
         return true;
      }
   
      public override void Load(FixClient client, XmlElement elem)
      {
         base.Load (client, elem);
         ValuesToSuppressString = Xml.GetAttributeText(elem, "ValuesToSuppress");
      }
      public override void Save(XmlElement elem)
      {
         base.Save(elem);
         Xml.SetAttributeText(elem, "ValuesToSuppress", ValuesToSuppressString);
      }
      public override String ToString()
      {  return String.Format("SuppressMsgAction {0}: ValuesToSuppress={1} ", _tag, ValuesToSuppressString ?? "null");
      }
      /// <summary>
      /// The clone gets the same set instance, so editing the set through one changes the other.
      /// Assigning ValuesToSuppressString on either replaces only that instance's set.
      /// </summary>
      public override Object Clone()
      {  return new SuppressMsgOnTagAction{Tag = Tag, ValuesToSuppress = ValuesToSuppress};
      }
  }
}
