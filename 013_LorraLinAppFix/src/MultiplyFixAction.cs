/*
 * Multiplies the numeric value of the configured tag by a configurable factor and writes the
 * result back as float data. The factor defaults to 1, is set as the single parameter, and is
 * persisted with invariant culture so it parses the same on any machine.
 */
using System;
using System.Globalization;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
   internal class MultiplyFixAction : FieldFixAction, IFixAction
   {
      private Double _multiplier;

      public MultiplyFixAction()
      {  _multiplier = 1;
      }
      /// <summary>
      /// Copies Tag and factor directly rather than through the base copy constructor.
      /// </summary>
      public MultiplyFixAction(MultiplyFixAction other)
      {  Tag = other.Tag;
         _multiplier = other.Multiplier;
      }

      public Double Multiplier
      {
         get { return _multiplier; }
         set { _multiplier = value; }
      }
      #region Parameters

      public override Int32 NumParameters
      {  get { return 1; }
      }
      /// <summary>
      /// The index is ignored; the factor is the only parameter.
      /// </summary>
      public override Object GetParameter(Int32 index)
      {  return _multiplier;
      }
      /// <summary>
      /// A Double is taken as is. Anything else is parsed from text with invariant culture and
      /// Float style, so "1.5" works while "1,5" fails, is logged, and leaves the factor unchanged.
      /// </summary>
      public override void SetParameter(Int32 index, Object value)
      {  if (value is Double) 
            _multiplier = (Double) value;
         else
         {  String val = value.ToString();
            Double newVal;
            if (Double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out newVal))
               _multiplier = newVal;
            else
               Log.Error("Coult not convert '{0}' to double in MultiplyFixAction.", val);
         }
      }
      #endregion
      #region IFixAction
      /// <summary>
      /// Returns false when the tag is absent or its text is not a number. FloatData is scaled in
      /// place and set back; other data is parsed from its original text, so "100" with factor 0.01
      /// becomes FloatData 1.
      /// </summary>
      public override Boolean Run (IFixClient client, IFieldSet fs, FixActionRunArgs e)
      {  IData val = fs.GetData (_tag);
         if (val == null)
            return false;
         var floatData = val as FloatData;
         if (floatData != null)
         {  floatData.Value *= _multiplier;
            fs.SetData(_tag, floatData);
         }
         else
         {  String origVal = val.OriginalValueString;
            Double origNumericVal;
            if (!Double.TryParse (origVal, NumberStyles.Float, CultureInfo.InvariantCulture, out origNumericVal))
            {  Log.Error ("Could not parse '{0}' to double in MultiplyFixAction.", origVal);
               return false;
            }
            fs.SetData(_tag, new FloatData(origNumericVal*_multiplier));
         }
         return true;
      }
      #endregion

      public override void Load(FixClient client, XmlElement elem)
      {  base.Load(client, elem);
         String multiplierVal = Xml.GetAttributeText(elem, "multiplier");
         // On a failed parse, _multiplier keeps its current value.
         Double newMultiplier;
         if (!Double.TryParse (multiplierVal, NumberStyles.Float, CultureInfo.InvariantCulture, out newMultiplier))
            Log.Error("Could not parse '{0}' to double in MultiplyFixAction.", multiplierVal);
         else
            _multiplier = newMultiplier;
      }
      public override void Save(XmlElement elem)
      {  base.Save(elem);
         // Invariant culture keeps the decimal point, so Load's invariant parse reads the value
         // back.
         Xml.SetAttributeText(elem, "multiplier", _multiplier.ToString(CultureInfo.InvariantCulture));
      }
      public override String ToString()
      {  return String.Format ("Value table for tag {0}: {1}", _tag, GetParameter(0));
      }
      #region IFixAction
      public override Object Clone()
      {  return new MultiplyFixAction(this);
      }
      #endregion
   }
}
