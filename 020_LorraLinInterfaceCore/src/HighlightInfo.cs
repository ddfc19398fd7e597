using System.Drawing;
using LorraLin.Common.Config;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Colours a robot order row is highlighted with; kept in the user config.
	/// </summary>
	public class HighlightInfo
	{
		public HighlightInfo(Color backColor, Color foreColor)
		{
			BackColor = backColor;
			ForeColor = foreColor;
		}

		public Color BackColor { get; private set; }
		public Color ForeColor { get; private set; }

		public static HighlightInfo Read(IConfig config)
		{
			return new HighlightInfo(config.GetColor("BackColor", Color.Empty), config.GetColor("ForeColor", Color.Empty));
		}

		public void Write(IConfig config)
		{
			config.SetColor("BackColor", BackColor);
			config.SetColor("ForeColor", ForeColor);
		}
	}
}
