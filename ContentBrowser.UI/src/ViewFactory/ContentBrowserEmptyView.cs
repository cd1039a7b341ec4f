/*
 * A tree-list view whose apply and release steps do nothing, leaving the list unchanged.
 */
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
	internal class ContentBrowserEmptyView : IFunctor<TreeList>
	{
		#region IFunctor Members
		public void ApplyTo(TreeList treeList)
		{
		}

		public void ReleaseFrom(TreeList treeList)
		{
		}
		#endregion
	}
}
