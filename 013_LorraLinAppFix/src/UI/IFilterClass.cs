using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;


namespace LorraLin.App.Fix.UI
{
	/// <summary>
	/// Interface that must be implemented by a FilterClass, the base of every filter of <see cref="LorraLin.App.Fix.UI.FixHeader"/>
	/// </summary>
	/// 
	public interface IFilterClass
	{
		/// <summary>
		/// Filter name. Displayed in lblName.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// String used to identify this filter in config files. Every filter has a distinct one.
		/// </summary>
		/// 
		string InternalName { get; }

		/// <summary>
		/// String contained in cbTick menu item, to allow all items of this filter to be displayed.
		/// </summary>
		string AcceptAllName { get; }

		/// <summary>
		/// String contained in cbTick menu item, to disallow any item of this filter to be displayed.
		/// </summary>
		string AcceptNoneName { get; }

		/// <summary>
		/// String used to separate SubItems while listing them near the Name in FixHeader.
		/// </summary>
		string Separator { get; }

		/// <summary>
		/// Items available for fast formatting of the string representation of each item in the filter.
		/// </summary>
		IEnumerable<LorraLin.Common.Utils.tuple<object, string>> ItemObjects { get; }

		/// <summary>
		/// States if the user can remove this filter from the FixHeader.
		/// </summary>
		bool RemoveEnabled { get; }

		/// <summary>
		/// If the interface IFilterClass is used, it must be customized to provide its
		/// view (if it has one) and the item set (if it has one). 
		/// </summary>
		/// <param name="owner">Panel that will contain the item set. If not, NULL is used.</param>
		/// <param name="items">Selected items in the item set.</param>
		/// <returns>TRUE if there was any change in the item set, FALSE otherwise.</returns>
		bool ShowCustomForm(System.Windows.Forms.IWin32Window owner, out IEnumerable<object> items);

		/// <summary>
		/// Build the ToolStripItem associated with this filter, made only by the filter.
		/// This method should only be called if the HasCustomToolStripItem property is true.
		/// </summary>
		/// <returns>The ToolStripItem built.</returns>
		System.Windows.Forms.ToolStripItem BuildCustomToolStripItem();

		/// <summary>
		/// States whether the name of the filter must be displayed or not. If it is displayed, it may be overriden in the future.
		/// If false, the full size of the FixHeader can be used to display the filter, and the base class would provide less 
		/// features.
		/// </summary>
		bool AlwaysShowName { get; }

		/// <summary>
		/// States whether this class builds its customized form for the item set.
		/// </summary>
		bool HasCustomForm { get; }

		/// <summary>
		/// States whether this class provides the customized ToolStripItem to display its item set. 
		/// If false, the base class will provide it.
		/// </summary>
		bool HasCustomToolStripItem { get; }

		/// <summary>
		/// States whether an item is enabled or not.
		/// </summary>
		/// <param name="value">Item value.</param>
		/// <returns>True whether the parameter's value is enabled. False otherwise.</returns>
		bool IsItemEnabled(object value);

		/// <summary>
		/// States whether all items are enabled.
		/// </summary>
		bool IsAcceptAll();

		/// <summary>
		/// Set all items enabled.
		/// </summary>
		void SetAcceptAll();

		/// <summary>
		/// Set an item's status.
		/// </summary>
		/// <param name="value">Item value.</param>
		/// <param name="status">New item status.</param>
		/// <param name="unmarkOthers">Specify whether all other items already enabled must be explicitly disabled or not.</param>
		void SetItemEnabled(object value, bool status, bool unmarkOthers);

		/// <summary>
		/// Set the items that are enabled.
		/// </summary>
		/// <param name="values">Item values.</param>
		void SetEnabledItems(IEnumerable<object> values);

		/// <summary>
		/// Indicates if the filter save its items in the xml config file or they are only saved in memory while the program is turned on.
		/// </summary>
		bool SaveRecent { get; set; }

		/// <summary>
		/// States whether the filter must behave normally or inverted. Eg: if Accept is true and FlipBehaviour is true, then the filter
		/// will filter only the items marked to be denied in the item set.
		/// </summary>
		bool InvertBehaviour { get; set; }

		/// <summary>
		/// A shorcut to move the items enabled in the binded <see cref="LorraLin.DataView.FrameSlot"/> to the current filter saving. Eg: if the current
		/// visible items in the binded slot represents 'PipeType=1 or PipeType=2 or PipeType=3', clicking in this shortcut in the filter PipeType will cause
		/// the leaf selection of filter PipeType to be: PipeType=1 and PipeType=2 and PipeType=3, matching the current visible items.
		/// </summary>
		bool Shortcut { get; }

		/// <summary>
		/// Determine wheter 2 items in the item set are consecutive in this filter order.
		/// </summary>
		/// <param name="a">First filter's item.</param>
		/// <param name="b">Second filter's item.</param>
		/// <returns>True if 'a' is followed by 'b' or 'b' is followed by 'a'</returns>
		bool IsAdjascent(object a, object b);
	}

	/// <summary>
	/// Interface that must be implemented by a generic FilterClass, the base of every filter of <see cref="LorraLin.App.Fix.UI.FixHeader"/>.
	/// </summary>
	/// <typeparam name="T"> The class of the item set used in the filter. All values used in this type must have a 
	/// proper override of ToString() method, because it will be called to format how the item should be 
	/// displayed to the user. If the filter does NOT implement the IFilterClass{T} interface, then it MUST
	/// implement the IFilterClass interface.</typeparam>
	public interface IFilterClass<T> : IFilterClass
	{
		/// <summary>
		/// Items available to select in this filter.
		/// </summary>
		IEnumerable<LorraLin.Common.Utils.tuple<T, string>> Items { get; }
		
		/// <summary>
		/// Event triggered whenever the enabled items in this filter changes.
		/// </summary>
		event LorraLin.Common.Utils.Deleg<Object, IEnumerable<T>> EnabledItemsChanged;
	};

}
