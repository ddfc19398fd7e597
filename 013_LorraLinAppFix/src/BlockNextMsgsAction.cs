/*
 * Blocks follow-up messages. When a message's configured tag holds one of the trigger values, the
 * value of a second, identifying tag is remembered. Every later message carrying that same
 * identifying value is then suppressed through the run arguments' abort flag. The blocking state
 * lives only in this instance and grows as triggers are seen, and outside code can query or lift a
 * block by its identifying value. Parameters and XML attributes configure the trigger values and
 * the identifying tag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   public class BlockNextMsgsAction : FieldFixAction, IFixAction
   {
      /// <summary>
      /// Trigger values compared against the action's Tag; filled from the semicolon-separated
      /// parameter string.
      /// </summary>
      private HashSet<string> _expectedValuesToBlock = new HashSet<string>();
      /// <summary>
      /// Identifying-tag values for which a block is active; entries are added by Run and removed
      /// only through RemoveValuesToIdendifyActiveBlock.
      /// </summary>
      private readonly HashSet<string> _valuesToIdendifyActiveBlock = new HashSet<string> ();
      private FieldTag _tagToIdentifyBlockedMsgs;
      public HashSet<String> ExpectedValuesToBlock
      {  get{ return _expectedValuesToBlock; }
         set { _expectedValuesToBlock = value; }
      }
      /// <summary>
      /// The getter joins the set with "; ", so the text round-trips through the setter.
      /// </summary>
      public String ExpectedValuesToBlockString
      {  get
         {  if (_expectedValuesToBlock != null)
               return Print.PrintEnumerable(_expectedValuesToBlock, "; ");
            return null;
         }
         // Clears and refills the existing set rather than replacing it. The text is split on ';',
         // empty pieces are dropped and each piece is trimmed, so "A; B;;C" becomes {A, B, C}. A
         // null value leaves the set empty.
         set
         {  _expectedValuesToBlock.Clear();
            if (value == null)
               return;
            foreach (var singleVal in value.ToString().Split(new []{';'}, StringSplitOptions.RemoveEmptyEntries))
               _expectedValuesToBlock.Add(singleVal.Trim());
         }
      }
      public FieldTag TagToIdentifyBlockedMsgs
      {  get{ return _tagToIdentifyBlockedMsgs; }
         set{ _tagToIdentifyBlockedMsgs = value; }
      }
      #region IFixAction implementation
      public override Int32 NumParameters
      {
         get { return  2; }
      }
      #endregion

      #region IFixAction implementation
      public override String GetParameterDescription(Int32 index)
      {  switch (index)
         {  case 0: return "Value to block on selected tag (Sep mult. with ;)";
            case 1: return "Tag used to identify blocked messages";
            default: return null;
         }
      }
      #endregion

      public override Object GetParameter(Int32 index)
      {  switch (index)
         {  case 0: return ExpectedValuesToBlockString;
            // Index 1 is exposed as the numeric tag, matching how SetParameter parses it back.
            case 1: return (Int32) _tagToIdentifyBlockedMsgs;
            default: return null;
         }
      }
      public override void SetParameter(Int32 index, Object value)
      {  switch (index)
         {  case 0:
            {  if (value != null) 
                  ExpectedValuesToBlockString = value.ToString();
               else
                  ExpectedValuesToBlockString = null;
               break;
            }
            case 1:
            {  _tagToIdentifyBlockedMsgs = (FieldTag) Int32.Parse(value.ToString());
               break;
            }
         }
      }
      /// <summary>
      /// Works in two stages and always returns true. Example: with trigger set {"8"} and
      /// identifying tag 11, a message whose Tag is "8" and whose tag 11 is "A1" records "A1" but
      /// is itself let through. Any later message with tag 11 = "A1" is aborted and logged.
      /// </summary>
      public override Boolean Run(IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  var valueToIdentify = fs.GetString(TagToIdentifyBlockedMsgs);
         // The block check comes first, so a blocked message is aborted even if it would also be a
         // new trigger.
         if (valueToIdentify != null && _valuesToIdendifyActiveBlock.Contains(valueToIdentify))
         {  e.Abort = true;
            Log.Warning ("Msg ({0}) #{1} suppressed, tag {2}={3}: {4}", 
                         fs.GetCodedIntEnum (FieldTag.MsgType, MsgType.Unknown).PrintDescAndValue(), 
                         fs.GetInt (FieldTag.MsgSeqNum), 
                         TagToIdentifyBlockedMsgs.PrintDescAndValue(), 
                         valueToIdentify, 
                         fs);
            return true;
         }
         String val = fs.GetString (Tag);
         if (_expectedValuesToBlock.Contains (val))
         {  MethodInfo mi = GetType ().GetMethod ("BlockMessages", BindingFlags.Instance | BindingFlags.NonPublic);
            var valueToIdentifyBlock = (String) fs.GetString (TagToIdentifyBlockedMsgs);
            // If the identifying tag is absent, null is recorded; the check above skips null
            // values, so such an entry blocks nothing.
            _valuesToIdendifyActiveBlock.Add (valueToIdentifyBlock);
            Log.Info ("New messages with {0}={1} after this will be suppressed for client '{2}'. Blocked because {3}={4}", 
                      TagToIdentifyBlockedMsgs.PrintDescAndValue(),
                      valueToIdentifyBlock, 
                      client.Name,
                      Tag.PrintDescAndValue(),
                      val);
         }
         return true;
      }
   
      public override void Load(FixClient client, XmlElement elem)
      {
         // The base Load reads the trigger Tag first; a missing TagToIdentifyBlockedMsgs attribute
         // yields tag 0.
         base.Load (client, elem);
         ExpectedValuesToBlockString = Xml.GetAttributeText(elem, "ValueToBlock");
         TagToIdentifyBlockedMsgs = (FieldTag)Xml.GetAttributeInt(elem, "TagToIdentifyBlockedMsgs", 0);
      }
      public override void Save(XmlElement elem)
      {
         base.Save(elem);
         Xml.SetAttributeText(elem, "ValueToBlock", ExpectedValuesToBlockString);
         Xml.SetAttributeInt(elem, "TagToIdentifyBlockedMsgs", (Int32)TagToIdentifyBlockedMsgs);
      }
      /// <summary>
      /// Lets outside code test whether messages with this identifying value are currently blocked.
      /// </summary>
      public Boolean HasValuesToIdentifyActiveBlock (String value)
      {  return _valuesToIdendifyActiveBlock.Contains (value);
      }
      /// <summary>
      /// Lifts a block; returns false when the value was not blocked.
      /// </summary>
      public Boolean RemoveValuesToIdendifyActiveBlock (String value)
      {  return _valuesToIdendifyActiveBlock.Remove(value);
      }
      public override String ToString()
      {  return String.Format("BlockNextMsgsAction {0}: ExpectedValueToBlock={1} TagToMatchBlockedMsgs={2} ", _tag, ExpectedValuesToBlockString ?? "null", TagToIdentifyBlockedMsgs);
      }

      #region IFixAction implementation

      /// <summary>
      /// The clone copies the configuration into a new trigger set but starts with no active
      /// blocks.
      /// </summary>
      public override object Clone()
      {
         var fa = new BlockNextMsgsAction();
         fa.Tag = Tag;
         fa.TagToIdentifyBlockedMsgs = TagToIdentifyBlockedMsgs;
         foreach (var val in ExpectedValuesToBlock)
            fa.ExpectedValuesToBlock.Add(val);
         return fa;
      }

      #endregion
  }
}
