/*
 * Replaces a tree list's tooltip controller with a custom one that shows each hovered node's name
 * and description. ApplyTo saves the list's current controller, creates the custom controller and
 * wires four handlers to it. The handlers then decide which node is under the mouse, place the
 * tooltip at the cursor, hide it when the list is unfocused and draw its text. ReleaseFrom drops
 * the custom controller and puts the saved one back, so ApplyTo must run before it for the restore
 * to mean anything.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraTreeList.ViewInfo;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    class ToolTipVisitor : IFunctor<TreeList>
    {
	// Fields
	private ContentBrowserTooltip mDevToolTipController;
	/// <summary>
	/// This is the controller the list had before ApplyTo, and ReleaseFrom assigns it back.
	/// </summary>
	private ToolTipController mOriginalControl;
	/// <summary>
	/// Only one tree list is tracked at a time, and every handler ignores events raised for any
	/// other control.
	/// </summary>
	private TreeList mSavedTreeList;

	// Methods
	public ToolTipVisitor()
	{
		this.mSavedTreeList = null;
	}

	/// <summary>
	/// Offers a tooltip only when the mouse is over a node of type ContentBrowserTreeListNode.
	/// Empty space, or a node of another type, leaves e.Info unset, and no tooltip appears.
	/// </summary>
	private void mDevToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
	{
		if ((this.mSavedTreeList != null) && (e.SelectedControl == this.mSavedTreeList))
		{
			TreeListHitInfo tlInfo = this.mSavedTreeList.CalcHitInfo(e.ControlMousePosition);
            if ((tlInfo != null) && (tlInfo.Node != null))
            {
                ContentBrowserTreeListNode hoveredNode = tlInfo.Node as ContentBrowserTreeListNode;
                if (hoveredNode != null)
                {
                    e.Info = new ToolTipControlInfo();

                    // Setting the node as the info object lets the controller tell one hovered
                    // node from the next.
                    e.Info.Object = hoveredNode;
                    e.Info.Text = this.GenerateToolTip(hoveredNode);
                }
            }
		}
	}

	/// <summary>
	/// This handler is hooked to the custom controller's ResetPosition event. It moves the tooltip
	/// only when the node has a row in the current view info. Control.MousePosition is in screen
	/// coordinates, so the tooltip is placed at the cursor.
	/// </summary>
	private void mDevToolTipController_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
	{
        if ((this.mSavedTreeList != null) && (e.SelectedControl == this.mSavedTreeList))
		{
            TreeListNode tln = e.SelectedObject as TreeListNode;
            if (tln is TreeListNode)
            {
                RowsInfo ri = this.mSavedTreeList.ViewInfo.RowsInfo;
                if (ri == null)
                {
                    return;
                }

                RowInfo rowInfo = ri[tln];
                if (rowInfo == null)
                {
                    return;
                }

                Point callOut = Control.MousePosition;
                e.Position = callOut;
            }
		}
	}

	/// <summary>
	/// Hides the tooltip while the content browser list lacks focus. Controls of any other type
	/// pass through unchanged.
	/// </summary>
	private void mDevToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
	{
        ContentBrowserTreeList list = e.SelectedControl as ContentBrowserTreeList;
		if (list != null && !list.Focused)
		{
			e.Show = false;
		}
	}

	/// <summary>
	/// Each part of the event data is checked for null before drawing. Setting Handled stops the
	/// default painting, so the text appears once, in the regular style of the appearance font.
	/// </summary>
	private void mDevToolTipController_CustomDraw(object sender, ToolTipControllerCustomDrawEventArgs e)
	{
		if ((((e != null) && (e.Cache != null)) && ((e.Cache.Graphics != null) && (e.ShowInfo != null))) && (e.ShowInfo.ToolTip != null) && (e.ShowInfo.Appearance != null))
		{
			Font targetFont = new Font(e.ShowInfo.Appearance.Font, FontStyle.Regular);
			TextRenderer.DrawText(e.Cache.Graphics, e.ShowInfo.ToolTip, targetFont, e.Bounds, e.ShowInfo.Appearance.ForeColor);
			e.Handled = true;
		}
	}

	/// <summary>
	/// For example, Name "Wall" and Description "Exterior" give "Wall\nExterior". A null field
	/// value is joined as an empty string.
	/// </summary>
	private string GenerateToolTip(ContentBrowserTreeListNode focusedNode)
	{
		if (focusedNode == null)
		{
		    return string.Empty;
		}

	    return string.Concat(
            focusedNode[ContentBrowserColumns.TitleFieldName], "\n",
		    focusedNode[ContentBrowserColumns.DescriptionFieldName]
		);
	}

	/// <summary>
	/// Calling this again with the same list does nothing, so a second call neither replaces the
	/// saved original controller nor subscribes the handlers twice.
	/// </summary>
	public void ApplyTo(TreeList treeList)
	{
		if ((treeList != null) && (treeList != this.mSavedTreeList))
		{
			this.mOriginalControl = treeList.ToolTipController;
			this.mSavedTreeList = treeList;
			this.mDevToolTipController = new ContentBrowserTooltip();
			// The tooltip shows below the target, with a pointer and rounded corners.
			this.mDevToolTipController.ToolTipLocation = ToolTipLocation.BottomCenter;
			this.mDevToolTipController.ShowBeak = true;
			this.mDevToolTipController.Rounded = true;
			this.mDevToolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(this.mDevToolTipController_GetActiveObjectInfo);
			this.mDevToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(this.mDevToolTipController_BeforeShow);
			this.mDevToolTipController.ResetPosition += new ToolTipControllerCalcSizeEventHandler(this.mDevToolTipController_CalcSize);
			this.mDevToolTipController.CustomDraw += new ToolTipControllerCustomDrawEventHandler(this.mDevToolTipController_CustomDraw);
			treeList.ToolTipController = this.mDevToolTipController;
		}
	}

	/// <summary>
	/// The original controller is restored for whatever list is passed in, even if it is not the
	/// saved one.
	/// </summary>
	public void ReleaseFrom(TreeList treeList)
	{
		if (treeList != null)
		{
			this.mDevToolTipController = null;
			this.mSavedTreeList = null;
			treeList.ToolTipController = this.mOriginalControl;
		}
	}

	// Nested Types
	private class ContentBrowserTooltip : ToolTipController
	{
	    // Methods
	    public ContentBrowserTooltip()
	    {
	    }

	    public ContentBrowserTooltip(System.ComponentModel.IContainer container) : base(container)
	    {
	    }

	    protected override void ShowHintCore(ToolTipControllerShowEventArgs eShow)
	    {
	        new ToolTipControllerCalcSizeEventArgs(base.ActiveControl, base.ActiveObject, eShow);
	        bool show = eShow.Show;
	        base.ShowHintCore(eShow);
	    }

	    // Events
	    public event ToolTipControllerCalcSizeEventHandler ResetPosition;

	    /// <summary>
	    /// The null check avoids an exception when no handler is subscribed. Copying the handler to
	    /// a local first keeps it from becoming null between the check and the call.
	    /// </summary>
	    protected virtual void OnResetPosition(ToolTipControllerCalcSizeEventArgs e)
	    {
	        ToolTipControllerCalcSizeEventHandler handler = this.ResetPosition;
	        if (handler != null)
	        {
	            handler(this, e);
	        }
	    }
	}
    }
}
