using System.Windows.Forms;
using System.Drawing;
using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Data;
using Symfonia.Common.Defs.Configuration;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.StructTree;
using Symfonia.Common.Subjects.Interviews;

namespace PrilaDex.Interfaces
{
	/// <summary>
	/// Used to support simple navigation element.
	/// </summary>
	public interface INavigationSimpleElement : INavigationElement
	{
		/// <summary>
		/// Text in RootViewer element.
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// Image in RootViewer element.
		/// </summary>
		System.Drawing.Image Image { get; set; }

		/// <summary>
		/// Load actual datarow which is connected to this element if is not loaded.
		/// </summary>
		void LoadConnectedType();

		/// <summary>
		/// Actual filter used when loading data in control which is in this element.
		/// </summary>
		IListedDetailedElementFeatureFilterSet Filter { get; }
	}
}
