using DevExpress.XtraTreeList;
using System;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
	/// <summary>
	///	A factory to switch between views for the document ContentBrowser.
	/// </summary>
	public class ContentBrowserViewFactory
	{
		/// <summary>
		/// Occurs when the ContentBrowser's view has changed.
		/// </summary> 
		public event EventHandler<ViewChangedEventArgs> ViewChanged;

		private TreeList mTreeList;
		private DocumentViewType mView;
		/// <summary>
		/// The functors are static, so every factory and tree list shares one instance per view
		/// type. Each one must be released from one list before it is applied to another.
		/// </summary>
		private static IFunctor<TreeList> mListView;
		private static IFunctor<TreeList> mLargeThumbnailView;
		private static IFunctor<TreeList> mSmallThumbnailView;
		private static IFunctor<TreeList> mDetailView;
		private static IFunctor<TreeList> mEmptyView;
		
		/// <summary>
		///	Initializes a new instance of the ContentBrowserViewFactory class. 
		/// </summary>
		/// <param name="treeList">The view to render the specified view type.</param>
		public ContentBrowserViewFactory(TreeList treeList)
		{
			mTreeList = treeList;
			// This starts at Empty without applying EmptyView, so the first change releases
			// EmptyView from a list it was never applied to.
			mView = DocumentViewType.Empty;
		}

		/// <summary>
		/// Raises the ContentBrowser's ViewChanged event. 
		/// </summary>
		/// <param name="e">A ViewChangedEventArgs that contains event data.</param>
		protected virtual void OnViewChanged(ViewChangedEventArgs e)
		{
			if (ViewChanged != null)
			{
				ViewChanged(this, e);
			}
		}

		/// <summary>
		/// Gets the ListView functor.
		/// </summary>
		private static IFunctor<TreeList> ListView
		{
			get
			{
				if (mListView == null)
				{
					mListView = new ContentBrowserListView();
				}
				return mListView;
			}
		}

		/// <summary>
		/// Gets the DetailView functor.
		/// </summary>
		private static IFunctor<TreeList> DetailView
		{
			get
			{
				if (mDetailView == null)
				{
					mDetailView = new ContentBrowserDetailView();
				}
				return mDetailView;
			}
		}


		/// <summary>
		/// Gets the ThumbnailView functor.
		/// </summary>
		private static IFunctor<TreeList> LargeThumbnailView
		{
			get
			{
				if (mLargeThumbnailView == null)
				{
					mLargeThumbnailView = new ContentBrowserThumbnailView(ContentBrowserThumbnailView.LargeThumbnailSize);
				}
				return mLargeThumbnailView;
			}
		}

		/// <summary>
		/// Gets the ThumbnailView functor.
		/// </summary>
		private static IFunctor<TreeList> SmallThumbnailView
		{
			get
			{
				if (mSmallThumbnailView == null)
				{
					mSmallThumbnailView = new ContentBrowserThumbnailView(ContentBrowserThumbnailView.SmallThumbnailSize);
				}
				return mSmallThumbnailView;
			}
		}

		/// <summary>
		/// Gets the Empty View functor.
		/// </summary>
		private static IFunctor<TreeList> EmptyView
		{
			get
			{
				if (mEmptyView == null)
				{
					mEmptyView = new ContentBrowserEmptyView();
				}
				return mEmptyView;
			}
		}

		/// <summary>
		/// Creates a view based on the specified view type.
		/// </summary>
		/// <param name="view">The kind of view to create.</param>
		/// <returns>The shared functor for the specified view type.</returns>
		protected virtual IFunctor<TreeList> CreateTreeListView(DocumentViewType view)
		{
			if (view == DocumentViewType.Detail)
			{
				return DetailView;
			}
			else if (view == DocumentViewType.List)
			{
				return ListView;
			}
			else if (view == DocumentViewType.LargeThumbnail)
			{
				return LargeThumbnailView;
			}
			else if (view == DocumentViewType.SmallThumbnail)
			{
				return SmallThumbnailView;
			}
			else if (view == DocumentViewType.Empty)
			{
				return EmptyView;
			}
			// Unknown view types return null; View then skips apply and release but still records
			// the value.
			return null;
		}

		/// <summary>
		///	Gets the View that was last used to render the TreeList displays. 
		/// </summary>
		public DocumentViewType View
		{
			get
			{
				return mView;
			}
			set
			{
				// Assigning the current view again is a no-op and raises no event.
				if (View != value)
				{
					// The old view's functor is released before mView changes, because
					// CreateTreeListView is keyed by the stored value.
					IFunctor<TreeList> visitor = null;
					visitor = CreateTreeListView(mView);

					if(visitor != null)
					{
						visitor.ReleaseFrom(mTreeList);
					}

					DocumentViewType oldView = mView;
					mView = value;

					visitor = CreateTreeListView(mView);

					if (visitor != null)
					{
						visitor.ApplyTo(mTreeList);
					}

					// The event args carry the previous view; the new one is read from View.
					OnViewChanged(new ViewChangedEventArgs(oldView));
				}
			}
		}
	}
}
