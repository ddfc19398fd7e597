using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// What the server sends in notices (EFNotif) besides the up-to-date marks: holidays, the
	/// user's licence package and counts, the BI drop copy switch.
	/// </summary>
	internal static partial class DataManager
	{
		private static readonly string[] DATE_FORMATS = { "yyyy-MM-dd", "yyyyMMdd", "dd/MM/yyyy" };
		private static readonly string[] YEARLY_DATE_FORMATS = { "MM-dd", "MMdd", "dd/MM" };

		private static List<DateTime> s_holidaysFromServer;
		private static List<DateTime> s_yearlyHolidaysFromServer;
		private static XmlDocument s_userLicenseDetails;
		private static XmlDocument s_userLicensePackages;
		private static string s_userLicenseId;
		private static Dictionary<string, int> s_userLicenseStrategyCount;
		private static UserLicense s_userLicense;
		private static bool s_biDropcopyEnabled;
		private static readonly List<RobotProperties> s_robots = new List<RobotProperties>();

		/// <summary>Handles the notices of this part; true when the code was one of them.</summary>
		private static bool OnDataNotify(EFNotifyMsg msg)
		{
			switch (msg.NotifyCode)
			{
				case NotifyCodes.Holidays:
					s_holidaysFromServer = ParseDates(msg.Text, DATE_FORMATS);
					return true;
				case NotifyCodes.YearlyHolidays:
					// Month and day only: the year 2000 stands for every year.
					s_yearlyHolidaysFromServer = ParseDates(msg.Text, YEARLY_DATE_FORMATS);
					return true;
				case NotifyCodes.UserLicense_UserDetails:
					s_userLicenseDetails = ParseXml(msg.Text);
					ResetUserLicense();
					return true;
				case NotifyCodes.UserLicense_Packages:
					s_userLicensePackages = ParseXml(msg.Text);
					ResetUserLicense();
					return true;
				case NotifyCodes.UserLicense_PackageId:
					s_userLicenseId = msg.Text;
					ResetUserLicense();
					return true;
				case NotifyCodes.UserLicense_MonthStrategyCounts:
					s_userLicenseStrategyCount = ParseCounts(msg.Text);
					return true;
				case NotifyCodes.RobotIdAvailable:
					SetRobot(msg);
					return true;
				case NotifyCodes.RobotIdUnavailable:
					lock (s_robots)
						s_robots.RemoveAll(robot => robot.RobotId == msg.Text);
					return true;
				case NotifyCodes.BiDropcopyEnabled:
					s_biDropcopyEnabled = IsNoticeOn(msg);
					return true;
			}
			return false;
		}

		/// <summary>The robot of the notice (its id is the text) is added or replaced.</summary>
		private static void SetRobot(EFNotifyMsg msg)
		{
			var robot = new RobotProperties();
			robot.RobotId = msg.Text;
			robot.FullName = msg.RobotName ?? msg.Text;
			robot.CustomName = msg.RobotCustomName;
			robot.EnteringFirmName = msg.RobotEnteringFirm;
			robot.OverrideRobotStartAndEndOfTradingDay = msg.OverrideRobotStartAndEndOfTradingDay;
			robot.StartOfTradingDayBvsp = msg.StartOfTradingDayBvsp;
			robot.StartOfTradingDayBmf = msg.StartOfTradingDayBmf;
			robot.EffectiveEndOfTradingDayBvsp = msg.EffectiveEndOfTradingDayBvsp;
			robot.EffectiveEndOfTradingDayBmf = msg.EffectiveEndOfTradingDayBmf;
			lock (s_robots)
			{
				s_robots.RemoveAll(r => r.RobotId == robot.RobotId);
				s_robots.Add(robot);
			}
		}

		/// <summary>The robots the server announced (a copy).</summary>
		public static List<RobotProperties> Robots
		{
			get
			{
				lock (s_robots)
					return new List<RobotProperties>(s_robots);
			}
		}

		/// <summary>A switch notice: on unless its text is "false" or "0".</summary>
		public static bool IsNoticeOn(EFNotifyMsg msg)
		{
			return msg.Text == null || !string.Equals(msg.Text, "false", StringComparison.OrdinalIgnoreCase) && msg.Text != "0";
		}

		/// <summary>Dates split by ';' or ',', ascending.</summary>
		private static List<DateTime> ParseDates(string text, string[] formats)
		{
			var dates = new List<DateTime>();
			if (text == null)
				return dates;
			foreach (string item in text.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				DateTime date;
				if (DateTime.TryParseExact(item.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
					dates.Add(date);
				else
					Log.Warning("Invalid holiday '{0}' from server", item);
			}
			dates.Sort();
			return dates;
		}

		private static XmlDocument ParseXml(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			var doc = new XmlDocument();
			// The server sends the XML filtered for the tag=value line (EFFixClient.FilterXmlToSerialize).
			doc.LoadXml(LorraLin.ClientServer.EFFix.EFFixClient.FilterXmlFromSerialize(text));
			return doc;
		}

		/// <summary>"Strategy:count" pairs split by ';' (a notice's text holds no '=').</summary>
		private static Dictionary<string, int> ParseCounts(string text)
		{
			if (text == null)
				return null;
			var counts = new Dictionary<string, int>();
			foreach (string item in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = item.Split(':');
				int count;
				if (pair.Length == 2 && int.TryParse(pair[1].Trim(), out count))
					counts[pair[0].Trim()] = count;
			}
			return counts;
		}

		/// <summary>
		/// The licence data changed: the user licence is made when its package id is known and
		/// reads its packages again on next use.
		/// </summary>
		private static void ResetUserLicense()
		{
			if (s_userLicenseId == null || s_userLicensePackages == null)
				return;
			if (s_userLicense == null)
			{
				var license = new UserLicense(ClientManager.RobotClient.Context);
				license.Init();
				s_userLicense = license;
				ClientManager.RobotClient.Context.Set<IUserLicense>(license);
			}
			else
			{
				s_userLicense.ResetPackages();
			}
		}

		public static bool HasHolidaysFromServer
		{
			get { return s_holidaysFromServer != null || s_yearlyHolidaysFromServer != null; }
		}

		public static IList<DateTime> HolidaysFromServer
		{
			get { return s_holidaysFromServer; }
		}

		public static IList<DateTime> YearlyHolidaysFromServer
		{
			get { return s_yearlyHolidaysFromServer; }
		}

		/// <summary>The user's licence (packages limiting new robot orders); null when the server sent none.</summary>
		public static IUserLicense UserLicense
		{
			get { return s_userLicense; }
		}

		public static XmlDocument UserLicenseDetails
		{
			get { return s_userLicenseDetails; }
		}

		public static XmlDocument UserLicensePackages
		{
			get { return s_userLicensePackages; }
		}

		public static string UserLicenseId
		{
			get { return s_userLicenseId; }
		}

		/// <summary>Robot orders placed this month per strategy name; null when unknown.</summary>
		public static Dictionary<string, int> UserLicenseStrategyCount
		{
			get { return s_userLicenseStrategyCount; }
		}

		public static bool BiDropcopyEnabled
		{
			get { return s_biDropcopyEnabled; }
		}
	}
}
