/*
 * Adds a second tag to field actions and uses it to delete the main tag only when that second tag
 * is set on the message. The base class keeps the other tag, exposes it as the single parameter,
 * and persists it as the OtherTag attribute next to the inherited Tag. The derived action supplies
 * the run logic, and clones itself through the copy constructor.
 */
using System;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   public abstract class FieldRefOtherFixAction : FieldFixAction
   {
      protected FieldTag _otherTag;

      protected FieldRefOtherFixAction()
      {
      }

      /// <summary>
      /// Copy constructor used by Clone in subclasses; the base copies Tag and this constructor
      /// copies the other tag.
      /// </summary>
      protected FieldRefOtherFixAction(FieldRefOtherFixAction other) : base(other)
      {
         _otherTag = other._otherTag;
      }

      public override Int32 NumParameters
      {  get { return 1; }
      }
      public override String GetParameterDescription(Int32 index)
      {  if (index == 0)
            return "Other tag";
         return null;
      }
      /// <summary>
      /// Ignores the index and always returns the other tag as an integer.
      /// </summary>
      public override Object GetParameter(Int32 index)
      {  return (Int32)_otherTag;
      }
      public override void SetParameter(Int32 index, Object value)
      {  if (index != 0)
         {  Log.Warning ("Can't SetParameter for index #{0} on a {1} (FieldRefOtherFixAction)", index, GetType().Name);
            return;
         }
         // Parses the text form of the value as an integer tag number.
         _otherTag = (FieldTag)Int32.Parse (value.ToString());
      }
      public override void Load(FixClient client, XmlElement elem)
      {  base.Load(client, elem);
         // A missing attribute yields tag 0.
         _otherTag = (FieldTag)Xml.GetAttributeInt(elem, "OtherTag", 0);
      }
      public override void Save(XmlElement elem)
      {  base.Save(elem);
         // Written as the text of the integer so that GetAttributeInt can read it back on load.
         Xml.SetAttributeText(elem, "OtherTag", ((Int32)_otherTag).ToString());
      }
      public override string ToString()
      {  return String.Format ("FieldRefOtherFixAction (Tag={0} OtherTag={1})", 
                                 _tag.PrintDescAndValue(), 
                                 _otherTag.PrintDescAndValue());
      }
   }
   /// <summary>
   /// Class will remove a given tag when another tag is present
   /// </summary>
   public class ClearFieldIfOtherPresentFixAction : FieldRefOtherFixAction, IFixAction
   {
      public ClearFieldIfOtherPresentFixAction()
      {
      }
      public ClearFieldIfOtherPresentFixAction(ClearFieldIfOtherPresentFixAction other) : base(other)
      {
      }

      #region IFixAction
      /// <summary>
      /// Three outcomes, each with its own description. Other tag absent: returns false without
      /// touching the message. Other present and tag removed: returns true. Other present but tag
      /// absent: returns false.
      /// </summary>
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {
         if (!fs.IsSet (_otherTag))
         {  e.Description = String.Format ("Field '{0}', '{1}' was not present.", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
            return false;
         }
         var ok = fs.Remove (_tag);
         if (ok)
         {  e.Description = String.Format ("Removed '{0}', '{1}' was present.", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
            return ok;
         }
         e.Description = String.Format ("Field '{0}' not found, '{1}' was present.", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
         return ok;
      }
      public override String ToString()
      {  return String.Format ("Clear '{0}' if '{1}' not present", _tag.PrintDescAndValue(), _otherTag.PrintDescAndValue());
      }
      public override Object Clone()
      {  return new ClearFieldIfOtherPresentFixAction (this);
      }
      #endregion
  }
}
