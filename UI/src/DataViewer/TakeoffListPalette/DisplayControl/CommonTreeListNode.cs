namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl
{
    using System.Drawing;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Common;
    using DevExpress.XtraTreeList.Nodes;
    using System.Globalization;

    /// <summary>
    /// Common tree list node. 
    /// </summary>   
    public class CommonTreeListNode : TreeListNode
    {
        /// <summary>
        /// Lock.
        /// </summary>
        private bool mLocked;

        /// <summary>
        /// Show.
        /// </summary>
        private bool mShow;

        /// <summary>
        /// Color.
        /// </summary>
        private Color mColor;

        /// <summary>
        /// Color opacity.
        /// </summary>
        private string mColorOpacity;

        /// <summary>
        /// CanHasChildren.
        /// </summary>
        private bool mCanHasChildren;

        /// <summary>
        /// AbsoluteId.
        /// </summary>
        private int mAbsoluteId;

        /// <summary>
        /// ParentId.
        /// </summary>
        private int mParentId;
        
        /// <summary>
        /// Defines whether tree list node is instances node.
        /// </summary>
        private bool mIsInstances;

        /// <summary>
        /// TakeoffEntity.
        /// </summary>
        private ITakeoffEntity mTakeoffEntity;

        /// <summary>
        /// The count of objects.
        /// </summary>
        private int mObjectCount;
                       
        /// <summary>
        /// Initializes a new instance of the CommonTreeListNode class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="owner">Owner of node.</param>
        public CommonTreeListNode(int id, TreeListNodes owner): base(id, owner)
        {
            // Every new node starts shown and unlocked, and is not an instances node; colour, ids
            // and counts keep their type defaults until set.
            this.mShow = true;
            this.mLocked = false;
            this.mIsInstances = false;
        }
        
        /// <summary>
        /// Get the value of tree list node.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Return the object value.</returns>
        public object GetValue(string columnName)
        {
            // Looks the column up by its Name, not by caption or field name, so a renamed column
            // makes this return null instead of throwing.
            DevExpress.XtraTreeList.Columns.TreeListColumn column = base.TreeList.Columns.ColumnByName(columnName);
            if (column != null)
            {
                return base.GetValue(column);
            }

            return null;
        }

        /// <summary>
        /// Set the value of tree list node.
        /// </summary>
        /// <param name="columnName">Column name.</param>
        /// <param name="val">Value.</param>
        public void SetValue(string columnName, object val)
        {
            DevExpress.XtraTreeList.Columns.TreeListColumn column =
                base.TreeList.Columns.ColumnByName(columnName);
            // Cast with "as", so a non-string value becomes null and, for the Description column,
            // only the count suffix is stored.
            string text = val as string;

            if (column == null)
            {
                return;
            }

            // The Description cell stores the name with the object count appended, for example
            // "Walls (12)"; read back through GetValue, it includes that suffix.
            if (column.Name == "Description")
            {
                // The suffix is taken from ObjectCount at this moment, so setting ObjectCount
                // later does not refresh the text until Description is set again.
                base.SetValue(column, text + ObjectCountSuffix);
            }
            else
            {
                base.SetValue(column, val);
            }
        }

        /// <summary>
        /// Show the display text.
        /// </summary>
        /// <returns>Return the display text as a string.</returns>
        public override string ToString()
        {
            // Column index 0 is used, so the text follows whichever column is first in the tree
            // list.
            return this.GetDisplayText(0);
        }

        #region public properties
        
        /// <summary>
        /// Gets suffix for object count.
        /// </summary>
        public string ObjectCountSuffix
        {
            get
            {
                // Zero and negative counts give no suffix, so a node with no objects shows only
                // its name.
                if (ObjectCount > 0)
                {
                    // Formatted with the shared no-decimals format in the current culture, so
                    // large counts may carry group separators, such as " (1,234)" under an English
                    // culture.
                    return " (" + this.ObjectCount.ToString(
                        TakeoffUISettings.NumberDisplayFormat.NoneDecimalPlaces,
                        CultureInfo.CurrentCulture) + ")";
                }

                return string.Empty;
            }
        }
        
        /// <summary>
        /// Gets or sets Takeoff entity.
        /// </summary>
        public ITakeoffEntity TakeoffEntity
        {
            get
            {
                return this.mTakeoffEntity;
            }

            set
            {
                this.mTakeoffEntity = value;
            }
        }
        
        /// <summary>
        /// Gets first node of this tree list node.
        /// </summary>
        public CommonTreeListNode FirstNode
        {
            get
            {
                // Yields null when there are no children, or when the first child is not a
                // CommonTreeListNode.
                return this.Nodes.FirstNode as CommonTreeListNode;
            }
        }
        
        /// <summary>
        /// Gets or sets object count.
        /// </summary>
        public int ObjectCount
        {
            get
            {
                return mObjectCount;
            }

            set
            {
                // Assignments are ignored while the entity is a takeoff object, so only item and
                // group nodes carry a count; set TakeoffEntity before ObjectCount.
                if (!(this.TakeoffEntity is ITakeoffObject))
                {
                    this.mObjectCount = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.mColor;
            }

            set
            {
                this.mColor = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the opacity of color.
        /// </summary>
        public string ColorOpacity
        {
            get
            {
                return this.mColorOpacity;
            }

            set
            {
                this.mColorOpacity = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the node has been locked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return this.mLocked;
            }

            set
            {
                this.mLocked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the node can be show.
        /// </summary>
        public bool Show
        {
            get
            {
                return this.mShow;
            }

            set
            {
                this.mShow = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the node can have children.
        /// </summary>
        public bool CanHasChildren
        {
            get
            {
                return this.mCanHasChildren;
            }

            set
            {
                this.mCanHasChildren = value;
            }
        }
        
        /// <summary>
        /// Gets or sets absolute ID.
        /// </summary>
        public int AbsoluteId
        {
            get
            {
                return this.mAbsoluteId;
            }

            set
            {
                this.mAbsoluteId = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ID of parent.
        /// </summary>
        public int ParentId
        {
            get
            {
                return this.mParentId;
            }

            set
            {
                this.mParentId = value;
            }
        }
        
        /// <summary>
        /// Gets the tree list control which contain this node.
        /// </summary>
        public ACommonTreeList TreeList
        {
            get
            {
                // Hides the base TreeList property and yields null when the owning control is not
                // an ACommonTreeList.
                return base.TreeList as ACommonTreeList;
            }
        }
        
        /// <summary>
        /// Gets or sets the value indicating whether the tree list node is instances node.
        /// </summary>
        public bool IsInstances
        {
            get
            {
                return this.mIsInstances;
            }

            set
            {
                this.mIsInstances = value;
            }
        }
        #endregion
    }
}
