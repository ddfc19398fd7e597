/*
 * Common base for field actions. It holds the single target tag, supplies default parameter
 * handling that exposes nothing and logs warnings, and persists the tag as the Tag XML attribute.
 * Subclasses implement the field-set Run and Clone; the message overload of Run forwards to the
 * field-set overload unless overridden. Two helpers convert between semicolon-separated text and
 * string sets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   /// <summary>
   /// Implementação padrão do IFixAction
   /// </summary>
   public abstract class FieldFixAction : IFieldFixAction
   {
      protected FieldTag _tag;
      #region IFixAction

      public abstract Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e);
      public abstract Object Clone();

      public FieldFixAction()
      {
      }
      public FieldFixAction(FieldFixAction other)
      {  _tag = other._tag;
      }
      public FieldTag Tag
      {
         get { return _tag; }
         set { _tag = value; }
      }
      public virtual Int32 NumParameters
      {
         get { return 0; }
      }

      public virtual String GetParameterDescription(Int32 index)
      {
         return null;
      }

      public virtual Object GetParameter(Int32 index)
      {
         Log.Warning("IFixAction.GetParameter() is not implemented in class '{0}'.", GetType().FullName);
         return null;
      }

      public virtual void SetParameter(Int32 index, Object value)
      {
         Log.Warning("IFixAction.SetParameter() is not implemented in class '{0}'.", GetType().FullName);
      }
      #endregion

      /// <summary>
      /// Default message path: unwraps the field set, so most actions need only the field-set
      /// overload.
      /// </summary>
      public virtual Boolean Run (IFixClient client, IFieldMapper msg, FixActionRunArgs e)
      {  return Run (client, msg.FieldSet, e);
      }

      public virtual void Load(FixClient client, XmlElement elem)
      {
         // A missing attribute yields tag 0.
         Tag = (FieldTag)Xml.GetAttributeInt(elem, "Tag", 0);
      }
      public virtual void Save(XmlElement elem)
      {
         Xml.SetAttributeText(elem, "Tag", ((Int32)Tag).ToString());
      }
      protected String ToDelimitedString (HashSet<String> h)
      {  if (h != null)
            return Common.Print.PrintEnumerable (h, "; ");
         return null;
      }

      /// <summary>
      /// Null, empty or whitespace text gives an empty set, never null. Otherwise the text is split
      /// on ';', empty pieces are dropped and each piece is trimmed; for example " x ;y" gives {x,
      /// y}.
      /// </summary>
      protected HashSet<String> DelimitedStringToHashSet (String str)
      {  if (str.IsNullOrWhiteSpace())
            return new HashSet<String>();

         String[] valueParts = str.Split (new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
         var hs = Collections.BuildHashSet<String> (valueParts.Length);
         foreach (var val in valueParts)
            hs.Add (val.Trim());
         return hs;
      }
   }
}
