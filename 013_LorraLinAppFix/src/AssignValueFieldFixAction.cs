/*
 * Holds one string value and writes it into the action's tag of a field set when run. The value
 * comes in through the single parameter, or from the "Data" XML attribute, and is written back
 * there on save.
 */
using System.Windows.Forms;
using System.Xml;

using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.App.Fix
{
	class AssignValueFieldFixAction : FieldFixAction, IFixAction
	{
		#region Private Members

		private IData _data;

		#endregion

		#region Public interface

		public IData Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public override int NumParameters
		{
			get { return 1; }
		}

		/// <summary>
		/// The index is ignored because there is only one parameter. Returns null until a value has
		/// been set.
		/// </summary>
		public override object GetParameter(int index)
		{
			return _data == null ? null : _data.ValueObject;
		}

		public override void SetParameter(int index, object value)
		{
			// Any non-null value is stored as its ToString() text. A null value still produces a
			// StringData object rather than a null Data.
			StringData stringData= new StringData(value == null ? null : value.ToString());
            _data = stringData;
		}

		public override bool Run(IFixClient client, IFieldSet fs, FixActionRunArgs e)
		{
			((IWriteableFieldSet)fs).SetData(_tag, _data);
			// Run reports success whatever value is written, including a null Data.
			return true;
		}

 		#region XML

		public override void Load(FixClient client, XmlElement elem)
		{
			base.Load(client, elem);
			// Data is replaced by a new StringData whatever the attribute holds, so earlier values
			// never survive a Load.
			StringData stringData= new StringData(Xml.GetAttributeText(elem, "Data"));
            Data= stringData;
		}

		public override void Save(XmlElement elem)
		{
			base.Save(elem);
			if (Data != null)
				Xml.SetAttributeText(elem, "Data", Data.OriginalValueString);
			else
				Xml.RemoveAttribute(elem, "Data");
		}

		#endregion

		#endregion

		#region Others

        public override string ToString()
        {
			return string.Format("Assign value to tag {0}: {1}", Tag, Data != null ? Data.OriginalValueString : "null");
        }

        #endregion

		#region Clone

		public override object Clone()
		{
			AssignValueFieldFixAction obj= new AssignValueFieldFixAction();
			obj.Tag= Tag;
			// Data stays null when no parameter has been set.
			obj.Data= Data == null ? null : (IData)Data.Clone();
			return obj;
		}

		#endregion
	}
}
