using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Workbook.Header;
using System.Security.Permissions;

namespace Autodesk.Takeoff.Workbook.TabControl
{
    /// <summary>
    /// Strip of four 13x13 buttons laid out left to right as Home, Prev, Next, End at x = 2, 15,
    /// 28, 41, so the control is 56x17. A left press on a button raises NavigationStateChanged with
    /// that button's state; the control does not track the current page.
    /// </summary>
    public class WorkbookPaginationControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The home page panel
        /// </summary>
        private NavigationPanel mHomePagePanel;

        /// <summary>
        /// The next page panel
        /// </summary>
        private NavigationPanel mNextPagePanel;

        /// <summary>
        /// The last page panel
        /// </summary>
        private NavigationPanel mEndPagePanel;

        /// <summary>
        /// The previous page panel
        /// </summary>
        private NavigationPanel mPrevPagePanel;

        #endregion

        #region Properties

        /// <summary>
        /// On Workbook Navigation State Changed
        /// </summary>
        public event EventHandler<NavigationStateChangedEventArgs> NavigationStateChanged;

        /// <summary>
        /// Gets or sets a value indicating whether [enable].
        /// </summary>
        /// <value><c>true</c> if [enable]; otherwise, <c>false</c>.</value>
        public bool Enable
        {
            get
            {
                return this.Enabled;
            }

            // Setting this also sets each button's own Enabled flag, so the buttons follow this
            // value even when they are read on their own.
            set
            {
                this.Enabled = value;
                mHomePagePanel.Enabled = value;
                mNextPagePanel.Enabled = value;
                mEndPagePanel.Enabled = value;
                mPrevPagePanel.Enabled = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the WorkbookPaginationControl class.
        /// </summary>
        public WorkbookPaginationControl()
        {
            // Initialize the component.
            this.InitializeComponent();
        }

        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHomePagePanel = new NavigationPanel(NavigationState.Home);
            this.mNextPagePanel = new NavigationPanel(NavigationState.Next);
            this.mEndPagePanel = new NavigationPanel(NavigationState.End);
            this.mPrevPagePanel = new NavigationPanel(NavigationState.Prev);
            this.SuspendLayout();
            this.mHomePagePanel.Location = new System.Drawing.Point(2, 2);
            this.mHomePagePanel.Name = "mHomePagePanel";
            this.mHomePagePanel.Size = new System.Drawing.Size(13, 13);
            this.mHomePagePanel.TabIndex = 0;
            this.mHomePagePanel.MouseDown += new MouseEventHandler(mHomePagePanel_MouseDown);

            this.mPrevPagePanel.Location = new System.Drawing.Point(15, 2);
            this.mPrevPagePanel.Name = "mPrevPagePanel";
            this.mPrevPagePanel.Size = new System.Drawing.Size(13, 13);
            this.mPrevPagePanel.TabIndex = 1;
            this.mPrevPagePanel.MouseDown += new MouseEventHandler(mPrevPagePanel_MouseDown);

            this.mNextPagePanel.Location = new System.Drawing.Point(28, 2);
            this.mNextPagePanel.Name = "mNextPagePanel";
            this.mNextPagePanel.Size = new System.Drawing.Size(13, 13);
            this.mNextPagePanel.TabIndex = 2;
            this.mNextPagePanel.MouseDown += new MouseEventHandler(mNextPagePanel_MouseDown);

            this.mEndPagePanel.Location = new System.Drawing.Point(41, 2);
            this.mEndPagePanel.Name = "mEndPagePanel";
            this.mEndPagePanel.Size = new System.Drawing.Size(13, 13);
            this.mEndPagePanel.TabIndex = 3;
            this.mEndPagePanel.MouseDown += new MouseEventHandler(mEndPagePanel_MouseDown);

            //
            // WorkbookPaginationControl
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mEndPagePanel);
            this.Controls.Add(this.mNextPagePanel);
            this.Controls.Add(this.mPrevPagePanel);
            this.Controls.Add(this.mHomePagePanel);
            this.Name = "WorkbookPaginationControl";
            this.Size = new System.Drawing.Size(56, 17);
            this.ResumeLayout(false);
        }

        #endregion
        
        #region Operations

        /// <summary>
        /// Raises the <see cref="NavigationStateChanged"/> event.
        /// </summary>
        /// <param name="args">A <see cref="NavigationStateChangedEventArgs"/> that contains the event data.</param>
        private void OnNavigationStateChanged(NavigationStateChangedEventArgs args)
        {
            // Checking for null keeps a press from throwing when nothing has subscribed yet.
            if (NavigationStateChanged != null)
            {
                NavigationStateChanged(this, args);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the MouseDown event of the mHomePagePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mHomePagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button navigates, so a right or middle press raises nothing. The event
            // fires on press, not on release.
            if (e.Button == MouseButtons.Left)
            {
                NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.Home);
                this.OnNavigationStateChanged(args);
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the mPrevPagePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mPrevPagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // The event fires on a left press only, as for Home.
            if (e.Button == MouseButtons.Left)
            {
                NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.Prev);
                this.OnNavigationStateChanged(args);
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the mNextPagePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mNextPagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // The event fires on a left press only, as for Home.
            if (e.Button == MouseButtons.Left)
            {
                NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.Next);
                this.OnNavigationStateChanged(args);
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the mEndPagePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mEndPagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // The event fires on a left press only, as for Home.
            if (e.Button == MouseButtons.Left)
            {
                NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.End);
                this.OnNavigationStateChanged(args);
            }
        }
        #endregion
    }
}
