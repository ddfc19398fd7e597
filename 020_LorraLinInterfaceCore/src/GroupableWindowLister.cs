using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Groups of open windows that follow each other's selection ("Sincronizar com"). The groups
	/// are saved with the windows' unique ids and rebuilt after the windows are loaded.
	/// </summary>
	public class GroupableWindowLister<T> where T : class
	{
		private List<IWindowGroup<T>> _groups = new List<IWindowGroup<T>>();

		public ICollection<IWindowGroup<T>> IWindowGroups
		{
			get { return _groups; }
		}

		/// <summary>
		/// Fills item with "none" and the other open groupable windows; choosing one puts window in
		/// a group with it. Pointing at an entry highlights that window.
		/// </summary>
		public void DropDownOpening(IGroupableWindow<T> window, IWindowGroup<T> group, ToolStripMenuItem item)
		{
			item.DropDownItems.Clear();

			var none = new ToolStripMenuItem("Nenhum");
			none.Checked = group == null;
			none.Click += delegate { Leave(window); };
			item.DropDownItems.Add(none);

			foreach (IGroupableWindow<T> other in OpenWindows())
			{
				if (other == window)
					continue;

				IGroupableWindow<T> target = other;
				var otherItem = new ToolStripMenuItem(target.GroupableDescription);
				otherItem.Checked = group != null && group == target.GroupedTo;
				otherItem.Click += delegate { Join(window, target); };
				otherItem.MouseEnter += delegate { target.Highlight(window, true); };
				otherItem.MouseLeave += delegate { target.Highlight(window, false); };
				item.DropDownItems.Add(otherItem);
			}
		}

		public void SaveState(XmlDocument doc, XmlElement elem)
		{
			elem.RemoveAll();
			foreach (IWindowGroup<T> group in _groups)
			{
				XmlElement groupElem = Xml.CreateNewElement(elem, "Group");
				foreach (IGroupableWindow<T> member in group.Members)
				{
					var frm = member as FrmBase;
					if (frm != null)
						Xml.CreateNewElement(groupElem, "Window", frm.UniqueId.ToString());
				}
			}
		}

		/// <summary>
		/// Windows not open any more are left out; a group left with one window is dropped.
		/// </summary>
		public void LoadState(XmlDocument doc, XmlElement elem)
		{
			var byId = new Dictionary<int, IGroupableWindow<T>>();
			foreach (IGroupableWindow<T> window in OpenWindows())
			{
				var frm = window as FrmBase;
				if (frm != null)
					byId[frm.UniqueId] = window;
			}

			foreach (XmlNode groupNode in elem.ChildNodes)
			{
				IGroupableWindow<T> first = null;
				foreach (XmlNode windowNode in groupNode.ChildNodes)
				{
					int id;
					IGroupableWindow<T> window;
					if (!int.TryParse(windowNode.InnerText, out id) || !byId.TryGetValue(id, out window))
						continue;
					if (first == null)
						first = window;
					else
						Join(window, first);
				}
			}
		}

		private void Join(IGroupableWindow<T> window, IGroupableWindow<T> other)
		{
			if (window.GroupedTo != null && window.GroupedTo == other.GroupedTo)
				return;

			Leave(window);
			IWindowGroup<T> group = other.GroupedTo;
			if (group == null)
			{
				group = new WindowGroup<T>();
				AddMember(group, other);
				_groups.Add(group);
			}
			AddMember(group, window);
		}

		/// <summary>
		/// A window that closes leaves its group.
		/// </summary>
		private void AddMember(IWindowGroup<T> group, IGroupableWindow<T> window)
		{
			group.Members.Add(window);
			window.GroupedTo = group;
			var form = window as Form;
			if (form != null)
			{
				FormClosedEventHandler onClosed = null;
				onClosed = delegate
				{
					form.FormClosed -= onClosed;
					Leave(window);
				};
				form.FormClosed += onClosed;
			}
		}

		private void Leave(IGroupableWindow<T> window)
		{
			IWindowGroup<T> group = window.GroupedTo;
			if (group == null)
				return;

			group.Members.Remove(window);
			window.GroupedTo = null;
			if (group.Members.Count < 2)
			{
				foreach (IGroupableWindow<T> member in group.Members)
					member.GroupedTo = null;
				group.Members.Clear();
				_groups.Remove(group);
			}
		}

		private static List<IGroupableWindow<T>> OpenWindows()
		{
			var windows = new List<IGroupableWindow<T>>();
			foreach (Form form in Application.OpenForms)
			{
				var window = form as IGroupableWindow<T>;
				if (window != null)
					windows.Add(window);
			}
			return windows;
		}
	}
}
