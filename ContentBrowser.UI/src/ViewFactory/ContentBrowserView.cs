/*
 * Provides a base for view objects that act on a DevExpress tree list and a shared text-drawing
 * helper. ApplyTo only refreshes the list and ReleaseFrom does nothing, so derived views override
 * them to add or remove their behaviour. The binding list is exposed only to subclasses, through
 * IsBindTo, Binded and BindedTreeLists.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Utilities;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    internal class ContentBrowserView : IFunctor<TreeList>
	{
		// Fields
		private ArrayList mBindedTreeList;

		// Methods
		public ContentBrowserView()
		{
			this.mBindedTreeList = new ArrayList();
		}

        /// <summary>
        /// Refreshing forces the tree list to repaint with the current view settings.
        /// </summary>
        public virtual void ApplyTo(TreeList treeList)
        {
            treeList.Refresh();
        }

		public virtual void ReleaseFrom(TreeList treeList)
		{
		}

		/// <summary>
		/// The null check keeps the lookup from throwing; the list is matched by reference
		/// equality, since TreeList does not override Equals.
		/// </summary>
		protected bool IsBindTo(TreeList treeList)
		{
			if ((this.mBindedTreeList != null) && this.mBindedTreeList.Contains(treeList))
			{
				return true;
			}
		    return false;
		}

        /// <summary>
        /// Near alignment adds no flag, so the text stays at TextRenderer's default left alignment.
        /// NoPrefix draws an ampersand as itself rather than as a mnemonic underline. WordEllipsis
        /// cuts off text that is too long and ends it with an ellipsis.
        /// </summary>
        protected void DrawText(Graphics g, Rectangle rectClient, string text, Font font, Color color, HorzAlignment HAlignment)
        {
            StringFormat stringFormat = new StringFormat();
            TextFormatFlags textFlags = TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis;

            if (HAlignment == HorzAlignment.Far)
            {
                textFlags |= TextFormatFlags.Right;
            }
            else if (HAlignment == HorzAlignment.Center)
            {
                textFlags |= TextFormatFlags.HorizontalCenter;
            }

            TextRenderer.DrawText(g, text, font, rectClient, color, textFlags);
        }

        // Properties
		protected bool Binded
		{
			get
			{
				// True as soon as at least one tree list has been recorded.
				return (this.mBindedTreeList.Count > 0);
			}
		}

		protected ArrayList BindedTreeLists
		{
			get
			{
				return this.mBindedTreeList;
			}
		}
    }
}
