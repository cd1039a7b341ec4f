using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries;
using Autodesk.Takeoff.ContentBrowser.UI;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
	/// <summary>
	/// A visitor that sets up hotkeys for a given <see cref="ContentBrowserTreeList"/>.
	/// </summary>
	internal class HotkeyVisitor : IFunctor<TreeList>
	{
		private ContentBrowserTreeList mCachedTreeList;
		private bool mBindedToTreeList;

		/// <summary>
		/// Initializes a new instance of the <see cref="HotkeyVisitor"/> class.
		/// </summary>
		public HotkeyVisitor()
		{
			mBindedToTreeList = false;
		}

		/// <summary>
		/// Occurs when the <see cref="TreeList"/> detects a keyboard key has been pressed down on 
		/// the currently focused node.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">The KeyEventArgument containing KeyData information.</param>
		private void mTreeList_KeyDown(object sender, KeyEventArgs e)
		{
			ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
			if (treeList != null)
			{
				// Ctrl+A is swallowed so select-all never reaches the tree list.
				if (e.KeyCode == Keys.A && e.Control)
				{
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.Delete)
				{
					// Delete is swallowed here; the tree list never sees it as a key press.
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.Escape)
				{
					// Escape drops both modes, so a later paste cannot reuse the earlier cut or
					// copy state through these flags.
					treeList.Clipboard.CutMode = false;
					treeList.Clipboard.CopyMode = false;
					treeList.Selection.Clear();
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.F10 && e.Modifiers == Keys.Shift)
				{
					if (treeList.FocusedNode != null)
					{
						// The menu is anchored at the lower-left corner of the focused row,
						// mimicking where a mouse right-click would open it.
						RowInfo rowInfo = treeList.ViewInfo.RowsInfo[treeList.FocusedNode];
						if (rowInfo != null)
						{
							Point loc = new Point(rowInfo.Bounds.X, rowInfo.Bounds.Bottom);
							treeList.ShowMenu(MenuFactory.MenuType.Common, treeList.PointToScreen(loc));
							return;
						}
					}
					else
					{
						// With no focused node the empty-area menu goes one row height below the
						// last visible row. This assumes at least one visible node, since
						// VisibleNodesCount - 1 is -1 on an empty list.
						RowInfo rowInfo = treeList.ViewInfo.RowsInfo[treeList.GetNodeByVisibleIndex(treeList.VisibleNodesCount - 1)];
						if (rowInfo != null)
						{
							Point loc = new Point(rowInfo.Bounds.X, rowInfo.Bounds.Bottom + rowInfo.NodeHeight);
							treeList.ShowMenu(MenuFactory.MenuType.EmptyArea, treeList.PointToScreen(loc));
							return;
						}
					}
				}
				else if (e.KeyCode == Keys.Up) 
				{
					// Up and Down move focus and reset the selection to the single focused node on
					// key down. Activation waits for key up.
					treeList.MovePrevVisible();
					treeList.Selection.Set(treeList.FocusedNode);
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.Down)
				{
					treeList.MoveNextVisible();
					treeList.Selection.Set(treeList.FocusedNode);
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Binds to the treeList.RootChanged event.
		/// </summary>
		private void mTreeList_RootChanged(object sender, EventArgs e)
		{
			// This only records that RootChanged has fired once; nothing else reads the flag here.
			if (!mBindedToTreeList)
			{
				mBindedToTreeList = true;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="TreeList"/> detects a keyboard key has been let go on 
		/// the currently focused node.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">The KeyEventArgument containing KeyData information.</param>
		private void treeList_KeyUp(object sender, KeyEventArgs e)
		{
			ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
			if (treeList != null)
			{
				if (e.KeyCode == Keys.Return)
				{
                    // If we are editing a node, we don't want to do anything
                    // Let the node editor process the return key
                    if (treeList.ActiveEditor == null)
                    {
						ContentBrowserTreeListNode cbNode = treeList.FocusedNode as ContentBrowserTreeListNode;
						if (cbNode != null)
						{
							// Enter opens any non-page entry directly. A page is expanded and its
							// first child is opened instead.
							if (cbNode.SectionType != SectionType.Page)
							{
								treeList.Activate(cbNode);
							}
							else
							{
								cbNode.Expanded = true;
								if (cbNode.HasChildren)
								{
									ContentBrowserTreeListNode child = cbNode.FirstNode as ContentBrowserTreeListNode;
									if (child != null)
									{
										treeList.Activate(child);
									}
								}
							}
						}
                        // Handled is set only when no editor is active, so an in-place edit still
                        // receives Enter.
                        e.Handled = true;
                        return;
                    }
				}
				else if (e.KeyValue == (Int32)Keys.PageUp || e.KeyValue == (Int32)Keys.PageDown)
				{
					// PageUp and PageDown are compared by KeyValue. The focused node is activated
					// after the tree list has already moved focus on key down.
					treeList.Activate(treeList.FocusedNode);
					return;
				}
				else if (e.KeyCode == Keys.Left)
				{
					ContentBrowserTreeListNode treeNode = treeList.FocusedNode as ContentBrowserTreeListNode;
					if (treeNode != null)
					{
						// Left first collapses an expanded page. Only when the node is not an
						// expanded page does focus go up to the parent.
						if (treeNode.SectionType == SectionType.Page && treeNode.Expanded)
						{
							treeNode.Expanded = false;
						}
						else if (treeNode.ParentNode != null)
						{
							ContentBrowserTreeListNode parent = treeNode.ParentNode as ContentBrowserTreeListNode;
							if (parent != null)
							{
								treeList.Activate(parent);
							}
						}
					}
					return;
				}
				else if (e.KeyCode == Keys.Right)
				{
					ContentBrowserTreeListNode treeNode = treeList.FocusedNode as ContentBrowserTreeListNode;
					if (treeNode != null)
					{
						// Right mirrors Left: it expands a collapsed page first, and a second
						// press opens the first child.
						if (treeNode.SectionType == SectionType.Page && !treeNode.Expanded)
						{
							treeNode.Expanded = true;
						}
						else if (treeNode.HasChildren)
						{
							ContentBrowserTreeListNode child = treeNode.Nodes[0] as ContentBrowserTreeListNode;
							if (child != null)
							{
								treeList.Activate(child);
							}
						}
					}
					return;
				}
				else if (e.KeyCode == Keys.Up)
				{
                    // Key up activates whatever node the matching key-down handler focused.
                    ContentBrowserTreeListNode cbFocusedNode = treeList.FocusedNode as ContentBrowserTreeListNode;
                    if (cbFocusedNode != null)
                    {
                        treeList.Activate(cbFocusedNode);
                    }
					e.Handled = true;
					return;
				}
				else if (e.KeyCode == Keys.Down)
				{
					ContentBrowserTreeListNode cbFocusedNode = treeList.FocusedNode as ContentBrowserTreeListNode;
                    if (cbFocusedNode != null)
					{
                        treeList.Activate(cbFocusedNode);
					}
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Applies this visitor to the given <see cref="TreeList"/>.
		/// </summary>
		/// <param name="treeList">The treeList.</param>
		public void ApplyTo(TreeList treeList)
		{
			if (treeList != null)
			{
				mCachedTreeList = treeList as ContentBrowserTreeList;

				// RootChanged is hooked only when a takeoff instance exists. ReleaseFrom tests the
				// same condition, so the add and remove stay paired.
				if (mCachedTreeList != null && mCachedTreeList.TakeoffInstance != null)
				{
					mCachedTreeList.RootChanged += new EventHandler(mTreeList_RootChanged);
				}

				// The handlers are instance methods, so ReleaseFrom must be called on this same
				// visitor for the -= to match.
				treeList.KeyDown += new KeyEventHandler(mTreeList_KeyDown);
				treeList.KeyUp += new KeyEventHandler(treeList_KeyUp);
			}
		}

		/// <summary>
		/// Releases this visitor from the given <see cref="TreeList"/>.
		/// </summary>
		/// <param name="treeList">The treeList.</param>
		public void ReleaseFrom(TreeList treeList)
		{
			if (treeList != null)
			{
				// The cached tree list is overwritten with the list being released.
				mCachedTreeList = treeList as ContentBrowserTreeList;
				
				if (mCachedTreeList != null && mCachedTreeList.TakeoffInstance != null)
				{
					mCachedTreeList.RootChanged -= new EventHandler(mTreeList_RootChanged);
				}

				treeList.KeyDown -= new KeyEventHandler(mTreeList_KeyDown);
				treeList.KeyUp -= new KeyEventHandler(treeList_KeyUp);
			}
		}
	}
}
