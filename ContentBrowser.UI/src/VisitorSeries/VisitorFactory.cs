/*
 * Applies and releases tree list visitors for one owner tree list. A static table maps each
 * VisitorIdentifier to one visitor instance; it is built by the first factory constructed and
 * shared by all later ones. Each factory's mVisitors records which visitors it has applied, so a
 * visitor is applied at most once per factory and released only if it was applied.
 * SupportedVisitorIDs lazily builds a read-only list of the table's keys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Common.Utils;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    public class VisitorFactory
    {
        #region Data members
        private ContentBrowserTreeList mOwnerTreeList;
        private Hashtable mVisitors;
        private static Hashtable msSupportedVisitors;
        private static ReadOnlyCollection<VisitorIdentifier> msSupportedVisitorIDs;
        #endregion

        #region Constructor
        public VisitorFactory(ContentBrowserTreeList ownerTreeList)
        {
            // The static table is filled only while it is null, so later factories reuse the same
            // visitor instances.
            InitializeStaticFields();

            mOwnerTreeList = ownerTreeList;
            mVisitors = new Hashtable();
        }

        private void InitializeStaticFields()
        {
            if (msSupportedVisitors == null)
            {
                msSupportedVisitors = new Hashtable();
                // Cleared so SupportedVisitorIDs rebuilds its list from the newly filled table.
                msSupportedVisitorIDs = null;

                msSupportedVisitors.Add(VisitorIdentifier.ContextMenu, new ContextMenuVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.DelayedEditor, new EditorDelayVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.DragDrop, new DragDropVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.EnhancedEditor, new EnhancedEditorVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.Hotkey, new HotkeyVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.MultiSelection, new MultiSelectionVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.DynamicColumnWidth, new DynamicColumnWidthVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.Tooltip, new ToolTipVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.Sort, new SortVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.DynamicEditorWidth, new DynamicEditorWidthVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.ValidationEditor, new ValidationEditorVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.TakeoffColumn, new TakeoffColumnVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.SectionsCount, new SectionsCountVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.DataFiller, new DataFillVisitor());
                msSupportedVisitors.Add(VisitorIdentifier.Compare, new Autodesk.Takeoff.ContentBrowser.VisitorSeries.CompareVisitor());
                
                


            }
        }
        #endregion
        #region Public interface
        public void ApplyVisitor(VisitorIdentifier visitorID)
        {
            IFunctor<TreeList> visitor = FindSupportedVisitor(visitorID);
            // Unknown IDs and IDs already applied on this factory do nothing, so calling twice
            // does not subscribe a visitor twice.
            if (visitor != null && !mVisitors.ContainsKey(visitorID))
            {
                mVisitors.Add(visitorID, visitor);
               
                // The instance is shared, so a visitor applied by several factories receives
                // ApplyTo once for each owner tree list.
                visitor.ApplyTo(mOwnerTreeList);
            }
        }

        public void ReleaseVisitor(VisitorIdentifier visitorID)
        {
            // IDs never applied on this factory are ignored.
            if (mVisitors.ContainsKey(visitorID))
            {
                IFunctor<TreeList> visitor = mVisitors[visitorID] as IFunctor<TreeList>;
                visitor.ReleaseFrom(mOwnerTreeList);
                mVisitors.Remove(visitorID); 
            }
        }
        #endregion

        #region help members
        protected IFunctor<TreeList> FindSupportedVisitor(VisitorIdentifier visitorID)
        {
            // The Hashtable indexer returns null for a missing key, so an unsupported ID yields
            // null.
            return msSupportedVisitors[visitorID] as IFunctor<TreeList>;
        }
        #endregion
        #region properties
        public static ReadOnlyCollection<VisitorIdentifier> SupportedVisitorIDs
        {
            get
            {
                // Built once and then reused. Its order follows Hashtable key enumeration, which
                // is not the order in which the visitors were added.
                if (msSupportedVisitorIDs == null)
                {
                    Collection<VisitorIdentifier> supportedVisitorIDs = new Collection<VisitorIdentifier>();
                    foreach (object key in msSupportedVisitors.Keys)
                    {
                        VisitorIdentifier id = (VisitorIdentifier)key;
                        supportedVisitorIDs.Add(id);
                    }

                    msSupportedVisitorIDs = new ReadOnlyCollection<VisitorIdentifier>(supportedVisitorIDs);
                }
                return msSupportedVisitorIDs;
            }
        }
        #endregion
    }
}
