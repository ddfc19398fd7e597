using System;
using System.IO;
using System.Media;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Alerts of the program's events (robot and exchange orders, BI orders, server status). Each
	/// event has a tag ("Order/Status/Error", "ExchangeOrder/Buy/Executed", ...) whose setting in the
	/// user config says whether it plays a sound, writes to the mini log or shows a message box.
	/// Tags ending in "/Strategies/STRATEGY" customize an order event per strategy.
	/// </summary>
	internal static class EventManager
	{
		private const string STRATEGIES_TAG = "/Strategies/";
		private const string SOUNDS_FOLDER = "../sounds/";

		/// <summary>What happened (text) and, optionally, what to open when the user asks for details.</summary>
		public class Args
		{
			public readonly string Text;
			public readonly Deleg<object> DetailsCallback;
			public readonly object UserData;
			/// <summary>The level the mini log shows the event with.</summary>
			public Log.Level LogLevel = Log.Level.Info;
			/// <summary>Set when the event must not play its sound (e.g. the first status seen of an order).</summary>
			public bool SuppressSound;
			/// <summary>Whether the text also goes to the info log.</summary>
			public bool PrintInfoLog = true;

			public Args(string text)
			{
				Text = text;
			}

			public Args(string format, params object[] values)
			{
				Text = string.Format(format, values);
			}

			public Args(string text, Deleg<object> detailsCallback, object userData)
			{
				Text = text;
				DetailsCallback = detailsCallback;
				UserData = userData;
			}
		}

		/// <summary>Plays .wav files.</summary>
		private class WavPlayer : IPlayer
		{
			public string Filter
			{
				get { return "Arquivos de som (*.wav)|*.wav|Todos os arquivos (*.*)|*.*"; }
			}

			public void Play(string sound)
			{
				using (var player = new SoundPlayer(sound))
				{
					// Mono loads in Play on a worker thread, where a missing file ends the program: loaded here, its
					// error reaches PlaySound's catch.
					player.Load();
					player.Play();
				}
			}
		}

		private static IPlayer s_engine = new WavPlayer();
		private static bool s_active = true;

		/// <summary>Off: no event alerts (all sounds muted).</summary>
		public static bool Active
		{
			get { return s_active; }
			set { s_active = value; }
		}

		public static IPlayer Engine
		{
			get { return s_engine; }
		}

		/// <summary>The user config was loaded: the alerts follow its settings.</summary>
		public static void Init()
		{
			ReloadPlayer();
			s_active = !Config.Application.MuteAllSounds;
		}

		/// <summary>The sound engine setting changed.</summary>
		public static void ReloadPlayer()
		{
			s_engine = new WavPlayer();
		}

		/// <summary>Plays a sound file (a name alone is looked for in ../sounds/).</summary>
		public static void PlaySound(string sound, string description)
		{
			if (string.IsNullOrEmpty(sound))
				return;
			string path = Path.IsPathRooted(sound) ? sound : Path.Combine(SOUNDS_FOLDER, sound);
			try
			{
				Log.Trace("Playing sound '{0}' ({1})", path, description);
				s_engine.Play(path);
			}
			catch (Exception ex)
			{
				Log.Warning("Unable to play sound '{0}' ({1}): {2}", path, description, ex.Message);
			}
		}

		/// <summary>
		/// Alerts the event as its setting says; returns the setting (null without a user config).
		/// </summary>
		public static SoundSetting ActivateEventTag(string tag, Args args)
		{
			if (Config.User == null)
				return null;
			SoundSetting setting = Config.User.GetSoundSettingsFor(tag);
			if (!s_active || setting == null)
				return setting;

			if (args.PrintInfoLog)
				Log.Info(args.Text);
			if (setting.SoundEnabled && !Config.Application.MuteAllSounds && !args.SuppressSound)
				PlaySound(setting.SoundPath, tag);
			if (setting.ShowMiniLog && Config.Application.EventMiniLogEnabledFor.Contains(tag))
			{
				if (args.DetailsCallback != null)
					FrmMiniLog.Instance.ForceLogMessage(args.LogLevel, args.Text, args.DetailsCallback, args.UserData);
				else
					FrmMiniLog.Instance.ForceLogMessage(args.LogLevel, args.Text);
			}
			if (setting.ShowMessageBox && Config.Application.EventMessageBoxEnabledFor.Contains(tag))
				FrmMain.Instance.ShowMsgBox(args.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return setting;
		}

		#region Per strategy settings

		/// <summary>Robot order events may be customized per strategy.</summary>
		public static bool SupportsPerStrategyCustomization(string tag)
		{
			return tag != null && tag.StartsWith("Order/", StringComparison.Ordinal) && !IsPerStrategyCustomization(tag);
		}

		public static bool IsPerStrategyCustomization(string tag)
		{
			return tag != null && tag.Contains(STRATEGIES_TAG);
		}

		/// <summary>The title of a custom option of an event setting.</summary>
		public static string GetCustomFieldTitle(string tag, string field)
		{
			switch (field)
			{
				case "ShortLegAlertToAllLegs":
					return "Alertar em todas as pernas";
				default:
					return field;
			}
		}

		#endregion

		#region Events

		public static SoundSetting OnBI_PendingNewOrderReceived(Args args) { return ActivateEventTag("BI/PendingNewOrderReceived", args); }
		public static SoundSetting OnBI_PendingReplaceOrderReceived(Args args) { return ActivateEventTag("BI/PendingReplaceOrderReceived", args); }
		public static SoundSetting OnBI_PendingCancelOrderReceived(Args args) { return ActivateEventTag("BI/PendingCancelOrderReceived", args); }

		public static SoundSetting OnVirtualOrderCompleted(Args args) { return ActivateEventTag("Order/Status/Completed", args); }
		public static SoundSetting OnVirtualOrderCompletedOtherUser(Args args) { return ActivateEventTag("Order/OtherUsers/Status/Completed", args); }
		public static SoundSetting OnVirtualOrderFinished(Args args) { return ActivateEventTag("Order/Status/Finished", args); }
		public static SoundSetting OnVirtualOrderFinishedOtherUser(Args args) { return ActivateEventTag("Order/OtherUsers/Status/Finished", args); }
		public static SoundSetting OnVirtualOrderError(Args args) { return ActivateEventTag("Order/Status/Error", args); }
		public static SoundSetting OnVirtualOrderErrorOtherUser(Args args) { return ActivateEventTag("Order/OtherUsers/Status/Error", args); }
		public static SoundSetting OnVirtualOrderOutOfLimPrice(Args args) { return ActivateEventTag("Order/OutOfLimPrice", args); }
		public static SoundSetting OnOrderSpreadLegNotClosed(Args args) { return ActivateEventTag("Order/Spread/LegNotClosed", args); }
		public static SoundSetting OnOrderSpreadLegNotClosedOtherUser(Args args) { return ActivateEventTag("Order/OtherUsers/Spread/LegNotClosed", args); }
		public static SoundSetting OnSentOrderOverrun(Args args) { return ActivateEventTag("Order/Overrun", args); }
		public static SoundSetting OnMaxReplacementAchieved(Args args) { return ActivateEventTag("Order/MaxReplacement", args); }
		public static SoundSetting OnMaxReplacementAchievedOtherUsers(Args args) { return ActivateEventTag("Order/OtherUsers/MaxReplacement", args); }
		public static SoundSetting OnVoRequiresApproval(Args args) { return ActivateEventTag("Order/RequiresApproval", args); }
		public static SoundSetting OnPushOrderPendingConfirmed(Args args) { return ActivateEventTag("PushOrder/PendingConfirmed", args); }

		public static SoundSetting OnStatusRobotError(Args args) { return ActivateEventTag("Status/RobotError", args); }
		public static SoundSetting OnStatusRobotUpdating(Args args) { return ActivateEventTag("Status/RobotUpdating", args); }
		public static SoundSetting OnStatusLiveFeederError(Args args) { return ActivateEventTag("Status/LiveFeederError", args); }
		public static SoundSetting OnStatusDataFeedSourceError(Args args) { return ActivateEventTag("Status/DataFeedSource", args); }
		public static SoundSetting OnStatusIsError(Args args) { return ActivateEventTag("Status/IsError", args); }

		#endregion
	}
}
