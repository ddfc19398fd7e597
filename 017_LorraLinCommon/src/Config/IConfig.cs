/*
 * Declares the contract for a tree of configuration nodes addressed by string paths and backed by
 * XML elements. Each node knows its own key name and path, can build configs for sub-paths, and
 * reads and writes typed values such as bools, enums, colours, numbers, times, strings and lists
 * of these. Getters take a default of the same type as their result. Value changes can be
 * announced through the ValueUpdated event, and PendingSave and SyncRoot expose save state and a
 * lock object to callers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Config
{
	public interface IConfig
	{
		/// <summary>
		/// The event's three type arguments match the parameters of NotifyValueUpdated, which are
		/// sender, path and value, in the same order.
		/// </summary>
		event Deleg<object, string, string> ValueUpdated;
		LogLevel LogWhenNodeNotFound { get; set; }
		/// <summary>
		/// Another IConfig held by this one, so instances can be linked one after another.
		/// </summary>
		IConfig ChainedConfig { get; set; }

		// The XML element of a path (020's windows keep their layouts in it)
		System.Xml.XmlElement GetXmlElement(string path, bool printContent);
		System.Xml.XmlElement GetOrCreateXmlElement(string path);

		// Hierarchy
		string KeyName { get; }
		string Path { get; }


		bool PendingSave { get; set; }
		/// <summary>
		/// An object for callers to lock on, as in the .NET SyncRoot convention.
		/// </summary>
		object SyncRoot { get; }

		bool GetBool(string path);
		bool GetBool(string path, bool defaultVal);
		bool GetBool(string path, string propertyName, bool defaultVal);
		bool? GetNullableBool(string path);
		void SetBool(string path, bool defaultVal);
		void SetBool(string path, string propertyName, bool defaultVal);

		T GetEnum<T>(string path, T defaultVal);
		T GetEnum<T>(string path, string propertyName, T defaultVal);
		/// <summary>
		/// The struct constraint is what lets T? mean Nullable&lt;T&gt; here, so the result can be
		/// null rather than a T value.
		/// </summary>
		T? GetEnumOrNull<T>(string path) where T : struct;
		IList<T> GetEnumList<T>(string path, string fieldName);
		void SetEnumList<T>(string path, string fieldName, ICollection<T> values);
		void SetEnum<T>(string path, T value);
		void SetEnum<T>(string path, string propertyName, T value);

		Color GetColor(string path, Color defaultVal);
		void SetColor(string path, Color value);
		/// <summary>
		/// GetColorList takes printContent while SetColorList does not; the same flag is also
		/// passed to GetXmlElement and BuildConfigForKey.
		/// </summary>
		IList<Color> GetColorList(string path, string fieldName, bool printContent);
		void SetColorList(string path, string fieldName, IList<Color> values);

		bool ContainsKey(string path);
		bool RemoveFromParent();
		bool Remove(IConfig child);
		bool RemoveKey(string path);
		void ClearKey(string path);
		bool ClearChildren();
		IConfig BuildConfigForKey(string path, bool printContent);
		IConfig BuildConfigForKey(string path, bool createNodeIfNotExists, bool printContent);
		IConfig BuildConfigForKey(string path, bool createNodeIfNotExists, bool alwaysCreateNode, bool printContent);
		IEnumerable<IConfig> BuildConfigsForKeysIn(string path, bool printContent);

		int GetInt(string path, int defaultVal);
		int GetInt(string path, string attributedName, int defaultVal);
		void SetInt(string path, int value);
		void SetInt(string path, string fieldName, int value);
		/// <summary>
		/// The default is an int?, so null can be passed as the default.
		/// </summary>
		int? GetNullableInt(string path, int? defaultVal);
		void SetNullableInt(string path, int? value);
		uint GetUInt(string path, uint defaultVal);
		void SetUInt(string path, uint value);
		IList<int> GetIntList(string path, string fieldName, IList<int> defaultVal);
		void SetIntList(string path, string fieldName, IEnumerable<int> value);

		double GetDouble(string path, double defaultVal);
		/// <summary>
		/// The overload is chosen by the argument's static type: GetDouble(p, 1.5) binds to the
		/// double overload above, while GetDouble(p, null) or a double? variable binds here.
		/// SetDouble follows the same rule.
		/// </summary>
		double? GetDouble(string path, double? defaultVal);
		double GetDouble(string path, string fieldName, double defaultVal);
		void SetDouble(string path, double value);
		void SetDouble(string path, double? value);
		void SetDouble(string path, string fieldName, double value);

		DateTime GetLocalTime(string path, DateTime defaultVal);
		DateTime GetDateTime(string path, DateTime defaultVal);
		void SetDateTime(string path, DateTime value);
		TimeSpan? GetNullableTime(string path, TimeSpan? defaultVal);
		void SetNullableTime(string path, TimeSpan? defaultVal);
		TimeSpan GetTime(string path, TimeSpan defaultVal);
		TimeSpan GetTime(string path, string attributedName, TimeSpan defaultVal);
		void SetTime(string path, TimeSpan value);
		void SetTime(string path, string attributedName, TimeSpan value);
		void SetLocalTime(string path, DateTime value);

		string GetString(string path, string defaultVal);
		string GetString(string path, string attributedName, string defaultVal);
		void SetString(string path, string value);
		void SetString(string path, string attributedName, string value);
		/// <summary>
		/// The params array takes whatever arguments follow value, so SetStrings(p, "a", "1", "b",
		/// "2") passes { "b", "2" } as additionalNamesAndValues.
		/// </summary>
		void SetStrings(string path, string name, string value, params string[] additionalNamesAndValues);
		decimal GetDecimal(string path, decimal defaultVal);
		decimal GetDecimal(string path, string attributedName, decimal defaultVal);
		void SetDecimal(string path, decimal value);
		void SetDecimal(string path, string attributedName, decimal value);
		long GetLong(string path, long defaultVal);
		void SetLong(string path, long value);

		IList<string> GetStringList(string path, string fieldName);
		void SetStringList(string path, string fieldName, IEnumerable<string> value);

		List<tuple<string, string>> GetStringStringPairList(string path, string field1Name, string field2Name);
		void SetStringStringPairList(string path, string itemName, string field1Name, string field2Name, IEnumerable<tuple<string, string>> list);

		void NotifyValueUpdated(object sender, string path, string value);
	}
}
