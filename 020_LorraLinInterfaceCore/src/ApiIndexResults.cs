using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// An index composition as read from the index API's JSON answer: the date it is valid for and
	/// the theoretical quantity of each stock, by stock code.
	/// </summary>
	internal class ApiIndexResults
	{
		public DateTime ValidDate { get; set; }
		public Dictionary<string, double> IbovIndexResults { get; set; }

		/// <summary>
		/// Reads the answer's JSON; null when it is empty.
		/// </summary>
		public ApiIndexResults ConvertToJObject(string data)
		{
			return JsonConvert.DeserializeObject<ApiIndexResults>(data);
		}
	}
}
