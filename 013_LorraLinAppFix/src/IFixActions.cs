/*
 * Declares the contracts for configurable FIX actions and conditions. Each can run or match
 * against either a field set or a message mapper, exposes indexed parameters for editing, and can
 * be cloned. Actions also load from and save to XML.
 */
namespace LorraLin.App.Fix
{
	using LorraLin.Fix;
	using System.Xml;

	internal interface IFieldFixAction
	{
		FieldTag Tag { get; set; }
	}

	public interface IFixAction
	{
		bool Run(IFixClient client, IFieldSet fs, FixActionRunArgs e);
		bool Run(IFixClient client, IFieldMapper msg, FixActionRunArgs e);
		void Load(FixClient client, XmlElement elem);
		void Save(XmlElement elem);
		int NumParameters { get; }
		string GetParameterDescription(int index);
		object GetParameter(int index);
		void SetParameter(int index, object value);
		object Clone();
	}

	internal interface IFixCondition
	{
		FieldTag Tag { get; set; }
		int NumParameters { get; }
		bool Match(IFixClient client, IFieldSet fs);
		bool Match(IFixClient client, IFieldMapper msg);
		object GetParameter(int index);
		void SetParameter(int index, object value);
		object Clone();
	}
}
