// Stand-in for the robot (strategy) server: the user licence. After the logon the user's package, the
// packages with their limits and the month's placed counts go out as the server's licence notices
// (UserLicense_UserDetails, _Packages, _PackageId, _MonthStrategyCounts), from the data file's license-*
// records. The program checks new robot orders against them; the stand-in unlocks nothing, and as the
// server it refuses (rejects) a new robot order past the package's Placed limits (per day, per month) on its
// strategy or a group it counts in: this run's placed orders, and for the month the license-month counts too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EFMsgs;
using IxnoZa.Structures;

namespace RobotServer
{
	/// <summary>A package of the user licence: its limits by strategy group ("Active" or "Placed/day" ... to the value).</summary>
	public class LicensePackage
	{
		public string Id;
		public int Serial;
		public string Price;
		public string Name;
		public readonly Dictionary<string, List<KeyValuePair<string, int>>> Limits = new Dictionary<string, List<KeyValuePair<string, int>>>();
	}

	public partial class RobotData
	{
		public string LicensePackageId;
		public string LicenseBlockMethod;
		public readonly List<LicensePackage> LicensePackages = new List<LicensePackage>();
		/// <summary>Strategy groups of the packages, in file order: each member (group or strategy) to the group it counts in.</summary>
		public readonly List<KeyValuePair<string, string>> LicenseGroups = new List<KeyValuePair<string, string>>();
		public readonly List<KeyValuePair<string, int>> LicenseMonthCounts = new List<KeyValuePair<string, int>>();

		/// <summary>The license-* records; false for any other.</summary>
		private bool ReadLicense(string[] f)
		{
			switch (f[0])
			{
				case "license-user":
					LicensePackageId = f[1];
					LicenseBlockMethod = f[2];
					return true;
				case "license-package":
					LicensePackages.Add(new LicensePackage { Id = f[1], Serial = int.Parse(f[2], CultureInfo.InvariantCulture), Price = f[3], Name = Rest(f, 4) });
					return true;
				case "license-group":
					for (int i = 2; i < f.Length; i++) LicenseGroups.Add(new KeyValuePair<string, string>(f[i], f[1]));
					return true;
				case "license-limit":
					LicensePackage pack = LicensePackages.FirstOrDefault(p => p.Id == f[1]);
					if (pack == null) throw new System.IO.InvalidDataException("package '" + f[1] + "' not declared before use");
					List<KeyValuePair<string, int>> limits;
					if (!pack.Limits.TryGetValue(f[2], out limits)) pack.Limits[f[2]] = limits = new List<KeyValuePair<string, int>>();
					limits.Add(new KeyValuePair<string, int>(f[3], int.Parse(f[4], CultureInfo.InvariantCulture)));
					return true;
				case "license-month":
					LicenseMonthCounts.Add(new KeyValuePair<string, int>(f[1], int.Parse(f[2], CultureInfo.InvariantCulture)));
					return true;
			}
			return false;
		}

		/// <summary>Whether the strategy (or group) counts in the group: itself, a group above it, or All.</summary>
		public bool CountsIn(string member, string group)
		{
			string parent = LicenseGroups.FirstOrDefault(m => m.Key == member).Value;
			return group == "All" || member == group || (parent != null && CountsIn(parent, group));
		}
	}

	public partial class Session
	{
		/// <summary>The user's licence notices, when the data file gives the user a package.</summary>
		private void SendUserLicense()
		{
			RobotData data = _server.Data;
			if (data.LicensePackageId == null) return;
			Send(new EFNotifyMsg(NotifyCodes.UserLicense_UserDetails, XmlText(
				"<User login=\"" + _login + "\"><Package blockMethod=\"" + data.LicenseBlockMethod + "\">" + data.LicensePackageId + "</Package></User>")));
			var xml = new StringBuilder("<Packages>");
			foreach (LicensePackage pack in data.LicensePackages)
			{
				xml.AppendFormat("<Package id=\"{0}\" serial=\"{1}\"><Name>{2}</Name><MonthlyPrice>R$ {3}</MonthlyPrice><Limits><Strategies>", pack.Id, pack.Serial, pack.Name, pack.Price);
				xml.Append(StrategyNode(pack, "All", null));
				foreach (var member in data.LicenseGroups) xml.Append(StrategyNode(pack, member.Key, member.Value));
				xml.Append("</Strategies></Limits></Package>");
			}
			Send(new EFNotifyMsg(NotifyCodes.UserLicense_Packages, XmlText(xml.Append("</Packages>").ToString())));
			Send(new EFNotifyMsg(NotifyCodes.UserLicense_PackageId, data.LicensePackageId));
			Send(new EFNotifyMsg(NotifyCodes.UserLicense_MonthStrategyCounts, string.Join(";", data.LicenseMonthCounts.Select(c => c.Key + ":" + c.Value))));
			Console.WriteLine("{0} user licence: package '{1}' ({2})", _peer, data.LicensePackageId, data.LicenseBlockMethod);
		}

		/// <summary>Why the user's package refuses a new robot order (a Placed limit reached); null when it allows it.</summary>
		private string CheckLicense(VirtualOrder vo)
		{
			RobotData data = _server.Data;
			LicensePackage pack = data.LicensePackages.FirstOrDefault(p => p.Id == data.LicensePackageId);
			if (pack == null) return null;
			foreach (var group in pack.Limits.Where(g => data.CountsIn(vo.TargetStrategy.ToString(), g.Key)))
			{
				int day = _server.RobotOrders.Values.Count(o => o.Order.Status != VirtualOrderStatus.Rejected && data.CountsIn(o.Order.TargetStrategy.ToString(), group.Key));
				int month = day + data.LicenseMonthCounts.Where(c => data.CountsIn(c.Key, group.Key)).Sum(c => c.Value);
				foreach (var limit in group.Value)
					if ((limit.Key == "Placed/day" && day >= limit.Value) || (limit.Key == "Placed/month" && month >= limit.Value))
						return "Pacote " + pack.Name + ": limite de " + limit.Value + " ordens " + group.Key + (limit.Key == "Placed/day" ? " por dia" : " por mes") + " atingido";
			}
			return null;
		}

		/// <summary>A strategy (group) of a package with the package's limits on it: Placed/day becomes &lt;Placed period="day"&gt;.</summary>
		private static string StrategyNode(LicensePackage pack, string name, string parent)
		{
			var node = new StringBuilder("<" + name + (parent != null ? " childOf=\"" + parent + "\">" : ">"));
			List<KeyValuePair<string, int>> limits;
			if (pack.Limits.TryGetValue(name, out limits))
				foreach (var limit in limits)
				{
					string[] tag = limit.Key.Split('/');
					node.AppendFormat("<{0}{1}>{2}</{0}>", tag[0], tag.Length > 1 ? " period=\"" + tag[1] + "\"" : "", limit.Value);
				}
			return node.Append("</" + name + ">").ToString();
		}

		/// <summary>XML as a notice's text carries it: no '=' (the line's field separator), sent as 0x1F.</summary>
		private static string XmlText(string xml)
		{
			return xml.Replace('=', '\x1F');
		}
	}
}
