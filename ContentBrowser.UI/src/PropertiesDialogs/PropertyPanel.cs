/*
 * Builds a form of name/value rows from the public properties of any object assigned to
 * BindingObject. Assigning it raises BindingObjectChanged, which the constructor routes to
 * RaiseBindingObjectChanged. That handler groups the properties by category into a TreeNode list,
 * measures the widest name label, and stacks one sub-panel per category inside mMainPanel. Only
 * string properties get a value control: a TextBox when writable, a Label otherwise, with its
 * PropertyInfo in Tag so that ApplyChanged and UpdateProperties can write or reread values later.
 * Layout settings are read only during that rebuild, so they must be set before BindingObject.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory;

    #endregion

    /// <summary>
    /// This control is used for generating the dynamic property controls
    /// </summary>
    public partial class PropertyPanel : UserControl
    {
        #region Const Fields

        private const int LabelOffsetText = -3;

        #endregion

        #region Fields
        /// <summary>
        /// Layout spacing in pixels, all set to 10 by InitializeFields and read only while controls
        /// are generated.
        /// </summary>
        private int mLeftIndent;
        private int mRightIndent;
        private int mTopIndent;
        private int mBottomIndent;
        private int mLineSpacing;
        private int mPropertyIndent;
        private int mMiddleIndent;
        private Font mSectionFont;
        private bool mShowSections;
        /// <summary>
        /// X position for every value column; int.MinValue means the column follows the widest
        /// property name instead.
        /// </summary>
        private int mAbstractValueIndent;
        private object mBindingObject;
        /// <summary>
        /// Top-level TreeNodes, one per category, each holding one child node per property name, in
        /// first-seen order.
        /// </summary>
        private ArrayList mCategoriesTree;
        /// <summary>
        /// Widest measured property-name label in pixels, computed for the current binding object
        /// and used as the width of every name label.
        /// </summary>
        private int mBestWidth;
        private string mDefaultCategory;

        /// <summary>
        /// Value TextBoxes for writable string properties; ApplyChanged writes only these back.
        /// </summary>
        private System.Collections.Generic.List<Control> mEditableControls;

        /// <summary>
        /// Controls that store a value based on a binding object.
        /// </summary>
        private System.Collections.ObjectModel.Collection<Control> mValueControls;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the PropertyPanel class.
        /// </summary>
        public PropertyPanel()
        {
            // InitializeComponent must run first: InitializeFields derives the section font from
            // this.Font, and the rebuild handler needs mMainPanel.
            this.InitializeComponent();
            this.InitializeFields();
            // Wires the panel's own event so that every BindingObject assignment rebuilds the
            // rows.
            this.BindingObjectChanged += this.RaiseBindingObjectChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Apply the property chenges to binding object.
        /// </summary>
        public void ApplyChanged()
        {
            System.Reflection.PropertyInfo propInfo;
            // Every control here is a TextBox for a writable string property, so its Text matches
            // the property type expected by SetValue.
            foreach (Control control in this.mEditableControls)
            {
                propInfo = control.Tag as System.Reflection.PropertyInfo;
                if (propInfo != null)
                {
                    propInfo.SetValue(this.BindingObject, control.Text, null);
                }
            }
        }

        /// <summary>
        /// Update the contents of the text controls attached to the
        /// current binding object.
        /// </summary>
        public void UpdateProperties()
        {
            // A BaseProperty binding object is asked to reset its values before they are read back
            // into the controls.
            BaseProperty property = this.BindingObject as BaseProperty;
            if (property != null)
            {
                property.ResetValues();
            }

            System.Reflection.PropertyInfo info;
            // Covers both TextBoxes and read-only Labels, so all displayed values are refreshed;
            // the Tag check skips anything without a PropertyInfo.
            foreach (Control control in this.mValueControls)
            {
                info = control.Tag as System.Reflection.PropertyInfo;
                if (info != null)
                {
                    control.Text = info.GetValue(this.BindingObject, null) as string;
                }
            }
        }

        #region private

        private void InitializeFields()
        {
            // Sections are off by default, which also makes TopIndent and PropertyIndent read as
            // 0.
            this.mShowSections = false;
            this.mLeftIndent = 10;
            this.mRightIndent = 10;
            this.mTopIndent = 10;
            this.mBottomIndent = 10;
            this.mLineSpacing = 10;
            this.mPropertyIndent = 10;
            this.mMiddleIndent = 10;
            this.mBestWidth = 0;

            // Bold variant of the font that InitializeComponent has just applied, used for section
            // headers and for measuring name widths.
            this.mSectionFont = new Font(this.Font, FontStyle.Bold);
            this.mBindingObject = null;
            this.mCategoriesTree = new ArrayList();
            // Sentinel for "no fixed value column"; see GenerateControls.
            this.mAbstractValueIndent = int.MinValue;
            // Category for properties that carry no CategoryAttribute.
            this.mDefaultCategory = "Misc";
            this.mEditableControls = new System.Collections.Generic.List<Control>();
            this.mValueControls = new System.Collections.ObjectModel.Collection<Control>();
        }

        private void RaiseBindingObjectChanged(object sender, EventArgs e)
        {
            // Everything from the previous binding object is discarded before rebuilding, so a
            // null binding object leaves an empty panel.
            this.mMainPanel.Controls.Clear();
            this.mCategoriesTree.Clear();
            this.mEditableControls.Clear();
            this.mValueControls.Clear(); 

            if (this.BindingObject != null)
            {
                Type type = this.BindingObject.GetType();
                // FilterName with "*" matches every name, so this returns all public instance and
                // static properties.
                System.Reflection.MemberInfo[] members = type.FindMembers(
                    System.Reflection.MemberTypes.Property,
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Static,
                    Type.FilterName, "*");

                // Grouping, then width measurement, then generation: the width pass needs the
                // complete tree and generation needs the width.
                this.FillCategoriesTree(members);
                this.mBestWidth = this.CalcBestPropertyWidthbyPixels(this.mCategoriesTree);

                this.GenerateControls(this.mCategoriesTree);
            }
        }

        private void GenerateControls(ArrayList CategoriesTree)
        {
            if (CategoriesTree == null)
            {
                return;
            }

            // Y position of the next category panel; it advances by each panel's height so panels
            // stack top to bottom.
            Point location = new Point(0, 0);

            using (Graphics graphic = this.CreateGraphics())
            {
                foreach (TreeNode node in CategoriesTree)
                {
                    Panel panel = new Panel();
                    panel.BorderStyle = this.BorderStyle;

                    Control control = null;

                    int sectionHeight = 0;
                    // With sections shown, a bold header label sits at (LeftIndent, TopIndent) and
                    // rows start one font height lower.
                    if (this.ShowSections)
                    {
                        sectionHeight = this.Font.Height;

                        Point labelLocation = new Point(this.LeftIndent, this.TopIndent);
                        Size labelSize = new Size(
                            (int)graphic.MeasureString(node.Text, this.SectionFont).Width + 2,
                            sectionHeight);

                        control = this.GenerateControl(panel, node.Text, labelLocation, labelSize, false);
                        control.Font = this.SectionFont;
                    }

                    // Example with defaults and sections hidden: TopIndent and PropertyIndent are
                    // 0, so the first name sits at (10, 10).
                    Point nameLocation = new Point(
                        this.LeftIndent + this.PropertyIndent,
                        sectionHeight + this.TopIndent + this.LineSpacing);
                    Size nameSize = new Size(this.mBestWidth, this.Font.Height);


                    int positionX = 0;
                    // Continuing the example with mBestWidth 80: the value column starts at 10 +
                    // 80 + 10 = 100 and its width is the main panel width minus 10 minus 100.
                    if (this.AbstractValueIndent == int.MinValue)
                    {
                        positionX = nameLocation.X + this.mBestWidth + this.MiddleIndent;
                    }
                    else
                    {
                        positionX = this.AbstractValueIndent;
                    }

                    Point valueLocation = new Point(positionX, nameLocation.Y);
                    Size valueSize = new Size(this.mMainPanel.Width - this.RightIndent - valueLocation.X, this.Font.Height);

                    foreach (TreeNode item in node.Nodes)
                    {
                        // Every property gets a name label; only properties whose type is string
                        // also get a value control below.
                        control = this.GenerateControl(panel, this.GetPropertyDisplayName(item.Text) + ":",
                            nameLocation, nameSize, false);

                        // Looks up the property with a string return type, so properties of other
                        // types yield null here and show a name only.
                        System.Reflection.PropertyInfo info =
                            this.BindingObject.GetType().GetProperty(item.Text, typeof(string));

                        if (info != null)
                        {
                            string value = info.GetValue(this.BindingObject, null) as string;

                            // The value control is a TextBox when the property has a setter and a
                            // Label otherwise; the PropertyInfo in Tag links it back for
                            // ApplyChanged and UpdateProperties.
                            control = this.GenerateControl(panel, value, valueLocation, valueSize, info.CanWrite);
                            control.Tag = info;
                            this.mValueControls.Add(control);

                            if (info.CanWrite)
                            {
                                this.mEditableControls.Add(control);
                            }
                        }

                        // Each row advances by one font height plus LineSpacing, e.g. 10, then 10
                        // + 13 + 10 = 33 for a 13-pixel font.
                        nameLocation.Y += nameSize.Height + this.LineSpacing;
                        valueLocation.Y = nameLocation.Y;
                    }

                    panel.Location = location;
                    // control is the last control created in this category, so the panel ends
                    // BottonIndent pixels below its last row.
                    panel.Size = new Size(this.mMainPanel.Width, control.Bottom + this.BottonIndent);
                    this.mMainPanel.Controls.Add(panel);

                    location.Y = panel.Bottom;
                }
            }

        }

        private Control GenerateControl(Control owner, string sectionName, 
            Point location, Size size, bool CanWrite)
        {
            Control control = null;

            // Writable values become TextBoxes whose edits raise ContentChanged.
            if (CanWrite)
            {
                control = new TextBox();
                control.Location = location;
                // The handler is attached before Text is assigned, so a non-empty initial value
                // also raises ContentChanged, as do later assignments in UpdateProperties.
                control.TextChanged += this.RaiseTextChanged;
            }
            else
            {
                control = new Label();
                control.Location = new Point(location.X, location.Y + PropertyPanel.LabelOffsetText);
            }
            control.Text = sectionName;
            control.Location = location;
            control.Size = size;
            control.Font = this.Font;
            
            owner.Controls.Add(control);

            return control;
        }

        /// <summary>
        /// Returns the BaseProperty display name for the property, falling back to the raw property
        /// name when the object is not a BaseProperty or the display name is null or empty.
        /// </summary>
        private string GetPropertyDisplayName(string propertyName)
        {
            string result = propertyName;
            BaseProperty property = this.BindingObject as BaseProperty;
            if (property != null)
            {
                string displayName = property.GetDisplayName(propertyName);
                if (!string.IsNullOrEmpty(displayName))
                {
                    result = displayName;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the widest "name:" label in pixels plus 2, measured with SectionFont; 0 for a
        /// null or empty tree.
        /// </summary>
        private int CalcBestPropertyWidthbyPixels(ArrayList CategoriesTree)
        {
            int result = 0;
            if (CategoriesTree == null)
            {
                return result;
            }

            using (Graphics graphics = this.CreateGraphics())
            {
                foreach (TreeNode node in CategoriesTree)
                {
                    foreach (TreeNode item in node.Nodes)
                    {
                        int size = TextRenderer.MeasureText(this.GetPropertyDisplayName(item.Text) + ":", this.SectionFont).Width + 2;
                        if (size > result)
                        {
                            result = size;
                        }
                    }
                }
            }

            return result;
        }

        private void FillCategoriesTree(System.Reflection.MemberInfo[] members)
        {
            foreach (System.Reflection.MemberInfo info in members)
            {
                // Inherited attributes are included; if several CategoryAttribute instances are
                // present, the last one found wins.
                object[] attributes = info.GetCustomAttributes(true);

                string categoryName = this.mDefaultCategory;
                string propertyName = info.Name;

                foreach (object item in attributes)
                {
                    System.ComponentModel.CategoryAttribute attribute = item as System.ComponentModel.CategoryAttribute;

                    if (attribute != null)
                    {
                        categoryName = attribute.Category;
                    }
                }

                this.AddtoNode(categoryName, propertyName);
            }
        }

        /// <summary>
        /// Finds the category node by exact text, creating and appending it on first use, then adds
        /// the property as a new child without checking for duplicates.
        /// </summary>
        private void AddtoNode(string name, string property)
        {
            TreeNode categoryNode = null;

            foreach (TreeNode node in this.mCategoriesTree)
            {
                if (node.Text == name)
                {
                    categoryNode = node;
                    break;
                }
            }

            if (categoryNode == null)
            {
                categoryNode = new TreeNode(name);
                this.mCategoriesTree.Add(categoryNode);
            }

            TreeNode propertyNode = new TreeNode(property);
            categoryNode.Nodes.Add(propertyNode);
        }

        /// <summary>
        /// Forwards TextBox edits as the panel-level ContentChanged event.
        /// </summary>
        private void RaiseTextChanged(object sender, EventArgs e)
        {
            this.OnContentChanged(e);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the binding object to which controls will be bound
        /// </summary>
        /// <value>The binding object.</value>
        [System.ComponentModel.Category("Data")]
        public object BindingObject
        {
            get { return this.mBindingObject; }
            set
            {
                // Comparison is by reference, so assigning the same object again does not rebuild;
                // assigning null clears the panel.
                if (this.mBindingObject != value)
                {
                    this.mBindingObject = value;
                    this.OnBindingObjectChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets or sets the Show sections.
        /// </summary>
        /// <value>Default is false.</value>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Layout")]
        public bool ShowSections
        {
            get { return this.mShowSections; }
            set
            {
                this.mShowSections = value;
            }
        }

        /// <summary>
        /// Gets or sets the Left indent.
        /// </summary>
        /// <value>The left indent.</value>
        [System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Category("Layout")]
        public int LeftIndent
        {
            get { return this.mLeftIndent; }
            set
            {
                this.mLeftIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Right indent.
        /// </summary>
        /// <value>The right indent.</value>
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(10)]
        public int RightIndent
        {
            get { return this.mRightIndent; }
            set
            {
                this.mRightIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Top indent.
        /// </summary>
        /// <value>The top indent.</value>
        [System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Category("Layout")]
        public int TopIndent
        {
            // Returns 0 while sections are hidden; the stored value applies only when ShowSections
            // is true.
            get
            {
                if (this.ShowSections)
                {
                    return this.mTopIndent;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.mTopIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Bottom indent.
        /// </summary>
        /// <value>The bottom indent.</value>
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(10)]
        public int BottonIndent
        {
            get { return this.mBottomIndent; }
            set
            {
                this.mBottomIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Line spacing.
        /// </summary>
        /// <value>The line spacing.</value>
        [System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Category("Layout")]
        public int LineSpacing
        {
            get { return this.mLineSpacing; }
            set
            {
                this.mLineSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the Property indent.
        /// </summary>
        /// <value>The property indent.</value>
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(0)]
        public int PropertyIndent
        {
            // Like TopIndent, this returns 0 unless sections are shown, so rows are indented under
            // a header only.
            get
            {
                if (this.ShowSections)
                {
                    return this.mPropertyIndent;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.mPropertyIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Middle indent.
        /// </summary>
        /// <value>The midd indent.</value>
        [System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Category("Layout")]
        public int MiddleIndent
        {
            get { return this.mMiddleIndent; }
            set
            {
                this.mMiddleIndent = value;
            }
        }

        /// <summary>
        /// AbstractValueIndent - the straight indent of all property value lines, calculates from PropertyPanel_Left corner.
        /// If it equals int.MinValue, the value lines are placed after the property names.
        /// </summary>
        [System.ComponentModel.Category("Layout")]
        public int AbstractValueIndent
        {
            get
            {
                return this.mAbstractValueIndent;
            }
            set
            {
                this.mAbstractValueIndent = value;
            }
        }

        /// <summary>
        /// Gets or sets the Section font.
        /// </summary>
        /// <value>The section font.</value>
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.DefaultValue(10)]
        public Font SectionFont
        {
            get { return this.mSectionFont; }
            set
            {
                this.mSectionFont = value; 
            }
        }

        /// <summary>
        /// Collection of editable controls for this panel
        /// </summary>
        public System.Collections.Generic.IEnumerable<Control> EditableControls
        {
            // Exposes the live list, which is replaced in content on each binding-object change.
            get { return this.mEditableControls; }
        }

        #endregion

        /// <summary>
        /// Occurs when [binding object changed].
        /// </summary>
        public event EventHandler BindingObjectChanged;

        #region EventMethods

        private void OnBindingObjectChanged(EventArgs e)
        {
            // Raised synchronously; the panel's own handler rebuilds all controls before any other
            // subscriber added later runs.
            if (this.BindingObjectChanged != null)
            {
                this.BindingObjectChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when [content property changed].
        /// </summary>
        public event EventHandler ContentChanged;

        private void OnContentChanged(EventArgs e)
        {
            // Raised for each text change in any generated TextBox, including programmatic
            // assignments.
            if (this.ContentChanged != null)
            {
                this.ContentChanged(this, e);
            }
        }

        #endregion
    }
}
