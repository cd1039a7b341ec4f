/*
 * Carries a cell edit's column and node, through the base class, together with the new and
 * previous values, plus Cancel and Handled flags that handlers can set.
 */
namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class CellValueChangedEventArgs : WorkbookCellEventArgs
    {
        #region Member Variables

        private object mValue;
        private object mOldValue;
        private bool mCancel;
        private bool mHandled;

        #endregion //Member Variables

        #region Constructors

        /// <summary>
        /// Both flags start false, so a handler must set them explicitly; OldValue is fixed here,
        /// while Value stays writable so a handler can replace the new value before it is used.
        /// </summary>
        public CellValueChangedEventArgs(WorkbookTreeListColumn column, WorkbookTreeListNode node, object value, object oldValue)
            : base(column, node)
        {
            mValue = value;
            mOldValue = oldValue;
            mCancel = false;
            mHandled = false;
        }

        #endregion //Constructors

        #region Properties

        public object Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        public object OldValue
        {
            get
            {
                return mOldValue;
            }
        }

        public bool Cancel
        {
            get
            {
                return mCancel;
            }
            set
            {
                mCancel = value;
            }
        }

        public bool Handled
        {
            get
            {
                return mHandled;
            }
            set
            {
                mHandled = value;
            }
        }

        #endregion //Properties
    }
}
