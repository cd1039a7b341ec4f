using Autodesk.Takeoff.Common.Interfaces.Documents;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.ContentBrowser.UI
{
	/// <summary>
	/// Defines a set of public methods which perform various clipboard-related operations
	/// within a ContentBrowser.
	/// </summary>
	public class ContentBrowserTreeListClipboard
	{
		private ContentBrowserTreeList mOwnerTreeList;
		private bool mCutMode;
		private bool mCopyMode;
		// This keeps track of whether there is valid data in the clipboard or not.
		private bool mHasData;
		// This stores the name of the takeoff clipboard format in the Windows clipboard:
		private readonly string mNodeClipboardFormat = "CF_TAKEOFF_NODE";

		/// <summary>
		/// Initializes a new instance of the ContentBrowserTreeListClipboard class. 
		/// </summary>
		/// <param name="ownerTreeList">The owner of this object.</param>
		public ContentBrowserTreeListClipboard(ContentBrowserTreeList ownerTreeList)
		{
			mOwnerTreeList = ownerTreeList;
			mHasData = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the clipboard is in Cut mode. 
		/// </summary>
		/// <remarks>Setting this <see cref="Boolean"/> property to a value of <b>true</b> cuts the
		/// current selection and, if that succeeds, activates Cut mode. Setting it to a value of
		/// <b>false</b> has no effect.</remarks>
		public bool CutMode
		{
			get
			{
				return mCutMode;
			}
			set
			{
				// only update the CutMode if CutNodes succeeded.
				if (value && mOwnerTreeList.CutNodes(mOwnerTreeList.CopySelection(), string.Empty))
				{
					// Cut and copy are exclusive: entering one mode always clears the other.
					mCopyMode = false;
					mCutMode = value;
					mHasData = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the clipboard is in Copy mode. 
		/// </summary>
		/// <remarks>Setting this <see cref="Boolean"/> property to a value of <b>true</b> copies the
		/// current selection and, if that succeeds, activates Copy mode. Setting it to a value of
		/// <b>false</b> has no effect.</remarks>
		public bool CopyMode
		{
			get
			{
				return mCopyMode;
			}
			set
			{
				if (value && mOwnerTreeList.CopyNodes(mOwnerTreeList.CopySelection(), string.Empty))
				{
					mCutMode = false;
					mCopyMode = value;
					mHasData = value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the clipboard has data. 
		/// </summary>
		/// <remarks>This would be <b>true</b> if CutMode or CopyMode have been set and the Windows
		/// clipboard still holds node data, and <b>false</b> otherwise.</remarks>
		public bool HasData
		{
			get
			{
				if (mHasData)
				{
					// The Windows clipboard can be overwritten by other programs, so the local
					// flag is checked again against the stored format.
					if (System.Windows.Forms.Clipboard.ContainsData(mNodeClipboardFormat))
					{
						return true;
					}
					else
					{
						// Once the format is gone the flag stays cleared until a new cut or copy
						// succeeds.
						mHasData = false;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Pastes the clipboard data into the specified node.
		/// </summary>
		/// <param name="targetNode">The node to paste the clipboard data into.</param>
		public void PasteToNode(TreeListNode targetNode)
		{
			if (HasData)
			{
				ContentBrowserTreeListNode destination = targetNode as ContentBrowserTreeListNode;
				PasteStyle pasteStyle = PasteStyle.After;

				// Non-page targets such as folders receive the nodes inside. A page or null target
				// pastes after it.
				if (destination != null && destination.SectionType != SectionType.Page)
				{
					pasteStyle = PasteStyle.Into;
				}

				// A null destination is passed through unchanged with PasteStyle.After.
				mOwnerTreeList.PasteNodesTo(destination, pasteStyle, string.Empty);
			}
		}
	}
}
