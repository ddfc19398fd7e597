using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Interfaces
{
	/// <summary>
	/// An action with fixed text and icon; Run calls the callback with (action, context). Actions
	/// that share an Id stand for the same command (e.g. on several selected items); by default
	/// the Id is the action itself.
	/// </summary>
	public class StaticAction : IAction
	{
		private readonly string _text;
		private readonly Image _icon;
		private readonly Deleg<object, object> _run;
		private readonly IActionProp[] _props;

		public StaticAction(string text, Deleg<object, object> run)
			: this(text, null, null, run)
		{
		}

		public StaticAction(string text, Image icon, object id, Deleg<object, object> run, params IActionProp[] props)
		{
			_text = text;
			_icon = icon;
			_run = run;
			_props = props;
			Id = id ?? this;
			Visible = true;
			Enabled = true;
		}

		public object Id { get; set; }
		public object Tag { get; set; }
		public bool Visible { get; set; }
		public bool Enabled { get; set; }
		public Keys ShortcutKey { get; set; }

		public bool HasProp(IActionProp prop)
		{
			return System.Array.IndexOf(_props, prop) >= 0;
		}

		public string GetText(object context)
		{
			return _text;
		}

		public Image GetIcon(object context, int preferedWidth, int preferedHeight)
		{
			return _icon;
		}

		public void Run(object context)
		{
			_run(this, context);
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
