/*
 * Writes a value into the action's tag only when another field of the same set holds an expected
 * text. The action has two parameters. Index 0 is the value to assign. Index 1 is a
 * "FieldNumber=ExpectedValue" condition, split into a field tag and an expected string. Both are
 * stored in three XML attributes and read back by Load, and Clone copies all three parts.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using LorraLin.Logging;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Fix.Text;

namespace LorraLin.App.Fix
{
	class AssignValueIfFieldFixAction : FieldFixAction, IFixAction
	{
		#region Private Members

		private IData _dataToAssign;
		private FieldTag _conditionField;
		private string _conditionValue;


		#endregion

		#region Public interface

		public IData DataToAssign
		{
			get { return _dataToAssign; }
			set { _dataToAssign = value; }
		}

		public override int NumParameters
		{
			get { return 2; }
		}

		public override string GetParameterDescription(int index)
		{
			// Indices other than 0 and 1 get a null description.
			switch (index)
			{
				case 0: return "Value to assign to field if condition is met.";
				case 1: return "Condition to be met. Format:   FieldNumber=ExpectedValue." + Environment.NewLine + Environment.NewLine + "Ex.:   150=5";
			}

			return null;
		}

		/// <summary>
		/// Returns the condition as "FieldNumber=ExpectedValue" for index 1, else the value to assign.
		/// </summary>
		public override object GetParameter(int index)
		{
			if (index == 1)
				return _conditionValue == null ? null : ((int)_conditionField).ToString() + "=" + _conditionValue;
			// Any index other than 1, including out-of-range ones, returns the value to assign.
			return _dataToAssign == null ? null : _dataToAssign.ValueObject;
		}

		public override void SetParameter(int index, object value)
		{
			// A null value becomes "". Parameter 0 then stores StringData(""), and parameter 1
			// clears the expected value.
			string strValue= value == null ? "" : value.ToString();
			switch (index)
			{
				case 0: 
                    _dataToAssign = new StringData(strValue);
					break;

				case 1:
					// Parameter 1 leaves the value to assign as it is, so the parameters may be set
					// in any order. Only the first '=' splits the text, so "58=a=b" expects
					// "a=b".
					_conditionValue= null;
					// Only the expected value is cleared here. _conditionField keeps whatever tag
					// it held before.
					if (string.IsNullOrEmpty(strValue))
						break;

					int pos= strValue.IndexOf('=');
					if (pos == -1)
					{
						Log.Error("AssignValueIf has no operator, '=' expected:" + strValue);
						break;
					}

          			int tag;
					// Example: "150=5" gives pos 3, tag 150 and expected "5". "x=5" fails the
					// parse, is logged, and leaves the expected value null.
					if (!int.TryParse(strValue.Substring(0, pos), out tag))
					{
						Log.Error("AssignValueIf could not parse int FieldTag in:" + strValue);
						break;
					}

					_conditionField= (FieldTag)tag;
					_conditionValue= strValue.Substring(pos+1);
						
					break;
			}
			
		}

		public override bool Run(IFixClient client, IFieldSet fs, FixActionRunArgs e)
		{
			// Tag 0 means no condition was configured. Run then returns false without touching the
			// field set.
			if (_conditionField == 0)
				return false;

			// The comparison is plain string equality on the field's text. With condition 150=5, a
			// field holding "05" does not match. A mismatch still returns true, leaving the set
			// unchanged.
			if (fs.GetString(_conditionField) != _conditionValue)
				return true;

			((IWriteableFieldSet)fs).SetData(_tag, _dataToAssign);
			return true;
		}

		#region XML

		public override void Load(FixClient client, XmlElement elem)
		{
			base.Load(client, elem);			
            // DataToAssign is always replaced on Load, whether or not the attribute is present.
            StringData stringData = new StringData(Xml.GetAttributeText(elem, "DataToAssign"));
			DataToAssign= stringData;

			// condition
			string conditionField= Xml.GetAttributeText(elem, "ConditionField");
			// A missing ConditionField, which Save() drops when the field is 0, loads as 0.
			// Throws when ConditionField is not a number.
			_conditionField= string.IsNullOrEmpty(conditionField) ? (FieldTag)0 : (FieldTag)int.Parse(conditionField);
			// The expected value is read as raw text. Unlike the parameter, it is not split again,
			// so it may contain '='.
			_conditionValue= Xml.GetAttributeText(elem, "ConditionValue");
		}

		public override void Save(XmlElement elem)
		{
			base.Save(elem);
			
			if (DataToAssign != null)
				Xml.SetAttributeText(elem, "DataToAssign", DataToAssign.OriginalValueString);
			else
				Xml.RemoveAttribute(elem, "DataToAssign");

			// Tag 0 is not written, which pairs with Load's default of 0 for a missing attribute.
			if (_conditionField != 0)
				Xml.SetAttributeText(elem, "ConditionField", ((int)_conditionField).ToString());
			else
				Xml.RemoveAttribute(elem, "ConditionField");

			if (_conditionValue != null)
				Xml.SetAttributeText(elem, "ConditionValue", _conditionValue);
			else
				Xml.RemoveAttribute(elem, "ConditionValue");
		}

		#endregion

		#endregion

		#region Others

        public override string ToString()
        {
			return string.Format("Assign value to tag {0}: {1}", Tag, DataToAssign != null ? DataToAssign.OriginalValueString : "null");
        }

        #endregion

		#region Clone

		public override object Clone()
		{
			AssignValueIfFieldFixAction obj= new AssignValueIfFieldFixAction();
			obj.Tag= Tag;
			// The tag and the immutable string are copied directly. Only the value to assign is
			// deep-cloned.
			obj._conditionValue= _conditionValue;
			obj._conditionField= _conditionField;

			// DataToAssign stays null when no value has been set.
			obj.DataToAssign= DataToAssign == null ? null : (IData)DataToAssign.Clone();
			return obj;
		}

		#endregion
	}
}
