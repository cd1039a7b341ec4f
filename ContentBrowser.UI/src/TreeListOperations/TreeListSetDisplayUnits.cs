using Autodesk.Takeoff.Common.Data;
using System.Globalization;
using Autodesk.Takeoff.Utilities.UOM;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations
{
	/// <summary>
	/// This operation sets units on all calibrateable tree list nodes
	/// </summary>
	class TreeListOperationSetDisplayUnits : TreeListOperation
	{
		private Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement mDisplayUnits;

		/// <summary>
		/// Handle all the applicable nodes
		/// </summary>
		public override void Execute(TreeListNode node)
		{
			ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;

			// Folders carry no drawing scale, so only non-folder nodes get display units.
			if(cbNode != null && cbNode.SectionType != Common.Interfaces.Documents.SectionType.Folder)
			{
				cbNode.DisplayUnits = this.DisplayUnits;
			}

		}

		public UnitOfMeasurement DisplayUnits
		{
			get
			{
				return mDisplayUnits;
			}
			set
			{
				mDisplayUnits = value;
			}
		}

	}

	/// <summary>
	/// This operation accumulates all the activate-able nodes in 
	/// a collection.
	/// </summary>
	internal class TreeListOperationAccumulateActivatables : TreeListOperation
	{
		/// <summary>
		/// Filled by Execute during a traversal; the same instance keeps adding, so use a new
		/// operation for each pass.
		/// </summary>
		private System.Collections.ObjectModel.Collection<TreeListNode> mActivatableNodes;


		/// <summary>
		/// Constructor
		/// </summary>
		public TreeListOperationAccumulateActivatables()
		{
			mActivatableNodes = new System.Collections.ObjectModel.Collection<TreeListNode>();
		}

		#region TreeListOperation overrides

		/// <summary>
		/// Accumulate all the activate-able nodes in a collection
		/// </summary>
		/// <param name="node"></param>
		public override void Execute(TreeListNode node)
		{
			// Only nodes whose Tag is a document element count; nodes with any other tag are
			// skipped.
			Common.Interfaces.Documents.IDocumentElement ide = node.Tag as Common.Interfaces.Documents.IDocumentElement;
			if(ide != null && ide.SectionType != Common.Interfaces.Documents.SectionType.Folder)
			{
				mActivatableNodes.Add(node);
			}
		}

		/// <summary>
		/// Need to visit the children of all parents to reach the leafs
		/// </summary>
		/// <param name="node"></param>
		public override bool NeedsVisitChildren(TreeListNode node)
		{
			return true;
		}

		#endregion

		#region Properties (1)

		/// <summary>
		/// Get the activate-able nodes
		/// </summary>
		public System.Collections.ObjectModel.Collection<TreeListNode> ActivatableNodes
		{
			get
			{				
				return mActivatableNodes;
			}
		}

		#endregion

	}

	/// <summary>
	/// Accumulates node names into a "fine" copy of the original name 
	/// </summary>
	internal class TreeListFineNameOperation : TreeListOperation
	{
		/// <summary>
		/// Works out the lowest free copy suffix among siblings; for example, with "A" and "A(2)"
		/// present, the result is "A(1)".
		/// </summary>
		private ContentBrowserTreeListNode mCachedNode = null;
		private string mOldName = null;
		private string mNewName = null;
		private System.Collections.ArrayList mExistingNumbers = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public TreeListFineNameOperation(TreeListNode targetNode)
		{
			mCachedNode = targetNode as ContentBrowserTreeListNode;
			mOldName = mCachedNode.Title;
			mNewName = mOldName;
			mExistingNumbers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Constructor for when invoking the paste op after a node has modified its name.
		/// </summary>
		/// <param name="targetNode"></param>
		/// <param name="oldName"></param>
		public TreeListFineNameOperation(TreeListNode targetNode, string oldName)
		{
			mCachedNode = targetNode as ContentBrowserTreeListNode;
			mOldName = oldName;
			mNewName = mOldName;
			mExistingNumbers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// For all nodes in the current level
		/// </summary>
		/// <param name="node">The current node</param>
		public override void Execute(TreeListNode node)
		{
			// Always true except for the launching node itself; a null node would fail at the
			// Title read below.
			if((node != null && node != mCachedNode) || node == null) // do not investigate the node from which this operation was launched
			{
				ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;
				string currName = cbNode.Title;
				int foundInt = 0;
				if(IsCopyOfInputName(currName, out foundInt) == true)
				{
					mExistingNumbers.Add(foundInt);
				}
			}
		}

		/// <summary>
		/// Sets the Name field by adding suffix to it
		/// </summary>
		public override void FinalizeOperation()
		{
			base.FinalizeOperation();

			bool conflictExists = false;

			// With no matches the old name stays as it is, so NeedNewName reports false.
			if(mExistingNumbers.Count > 0)
			{
				mExistingNumbers.Sort();

				int mySuffix = 1;
				// The sorted list holds distinct values from 1 up, so the first position that
				// differs from its value is the smallest free suffix.
				for(mySuffix = 1; mySuffix <= mExistingNumbers.Count; mySuffix++)
				{
					if((int)mExistingNumbers[mySuffix-1] != mySuffix)
					{
						conflictExists = true;
						break;
					}
				}
				// All of 1..n are taken, so the next free suffix is n+1: with "A" and "A(2)"
				// present, the result is "A(3)".
				if(mySuffix > mExistingNumbers.Count)
				{
					conflictExists = true;
				}
				if(conflictExists == true)
				{
					mNewName = mOldName + "(" + mySuffix.ToString(CultureInfo.InvariantCulture) + ")";
				}
			}
		}

		/// <summary>
		/// For the present usage, we only need the current level children
		/// </summary>
		/// <param name="node">The current visited node</param>
		public override bool NeedsVisitChildren(TreeListNode node)
		{
			// Only the siblings at the current level can clash with the new name.
			return false;
		}
		/// <summary>
		/// An exact match counts as copy number 1; numbers already recorded return false, so
		/// duplicates never enter the list and the suffix scan above holds.
		/// </summary>
		private bool IsCopyOfInputName(string inputName, out int showingNumberOfCopy)
		{
			showingNumberOfCopy = 0;
			// inputName == mOldName
			if (inputName == mOldName)
			{
				showingNumberOfCopy = 1;
			}
				// inputName == mOldName(x) where x is an int
			else if (inputName.StartsWith(mOldName + "("))
			{
				string remainingString = inputName.Substring(mOldName.Length+1);
				if (remainingString.EndsWith(")"))
				{
					remainingString = remainingString.Substring(0, remainingString.Length-1);
					if (IsAllNumeric(remainingString))
					{
						try
						{
							// Values past int range fail here and stay 0, so that name is not
							// treated as a copy.
							showingNumberOfCopy = int.Parse(remainingString,CultureInfo.InvariantCulture);
						}
						catch (System.OverflowException)
						{
						}
						catch (System.ArgumentException)
						{
						}
						catch (System.FormatException)
						{
						}
					}
				}
			}

			if (showingNumberOfCopy > 0 && !mExistingNumbers.Contains(showingNumberOfCopy))
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Verifies that the object passed in is a string of only integer characters
		/// </summary>
		/// <param name="numberString">Object to check</param>
		/// <returns>
		///		true	- input object is a string of numbers
		///		false	- input object is not a string of numbers or if there is no object at all
		/// </returns>
		private bool IsAllNumeric(string numberString)
		{
			if(numberString == null)
			{
				return false;
			}

			for (int i = 0; i < numberString.Length; i++)
			{
				// char.IsNumber accepts Unicode numeric characters beyond 0-9; int.Parse then
				// rejects those with a FormatException, which is caught above.
				if (!char.IsNumber(numberString,i))
				{
					return false;
				}
			}
			return true;
		}

		public string NewName
		{
			get
			{
				return mNewName;
			}
		}

		public bool NeedNewName
		{
			get
			{
				if (mOldName != mNewName)
				{
					return true;
				}

				return false;
			}
		}


	}
}
