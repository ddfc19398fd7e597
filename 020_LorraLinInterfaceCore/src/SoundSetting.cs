using System.Collections.Generic;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// What an event does: the sound it plays, and whether it also shows in the mini log or a
	/// message box. CustomBools holds the event's own flags by name (null when it has none).
	/// </summary>
	public class SoundSetting
	{
		public SoundSetting()
		{
		}

		public SoundSetting(string soundPath, bool soundEnabled)
		{
			SoundPath = soundPath;
			SoundEnabled = soundEnabled;
		}

		public string SoundPath { get; set; }
		public bool SoundEnabled { get; set; }
		public bool ShowMiniLog { get; set; }
		public bool ShowMessageBox { get; set; }
		public Dictionary<string, bool> CustomBools { get; set; }
	}
}
