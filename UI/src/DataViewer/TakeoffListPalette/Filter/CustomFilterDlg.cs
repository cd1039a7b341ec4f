/*
 * A fixed modal dialog that builds a composed data-view filter from word searches, object type,
 * mapping text, a modified-date span and fixed category check boxes. The constructor fills the
 * combo boxes and then lets the passed-in filter prefill the controls by calling back into the
 * public SetValueFor methods through InitCustomFilterDlg. When the form closes with DialogResult
 * OK, SetFilter appends one sub-filter per filled-in criterion to a fresh DataViewComposed, which
 * callers read through Filter. The three radio buttons keep exactly one word text box enabled, and
 * only the enabled box contributes a word filter.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public class CustomFilterDlg : Form
    {
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label mLabelCustomFilter;
        private System.Windows.Forms.Label mLabelFindResults;
        private System.Windows.Forms.Label mLabelObjectType;
        private System.Windows.Forms.Label mLabelMapping;
        private System.Windows.Forms.Label mLabelDataModified;
        private System.Windows.Forms.Label mLabelFilter;

        private System.Windows.Forms.TextBox mTextBoxAllWords;
        private System.Windows.Forms.TextBox mTextBoxExactPhrase;
        private System.Windows.Forms.TextBox mTextBoxAtLeastWords;
        private System.Windows.Forms.TextBox mTextBoxMapping;
        private System.Windows.Forms.ComboBox mComboBoxObjectType;
        private System.Windows.Forms.ComboBox mComboBoxDateModified;
        private System.Windows.Forms.Button mButtonFilter;
        private System.Windows.Forms.Button mButtonCancel;

        private System.Windows.Forms.RadioButton mRadioButtonWithAllWords;
        private System.Windows.Forms.RadioButton mRadioButtonWithExactPhrase;
        private System.Windows.Forms.RadioButton mRadioButtonWithAtLeastOneOfTheWords;
        private System.Windows.Forms.CheckBox mCheckBoxFilterAll;
        private System.Windows.Forms.CheckBox mCheckBoxFilterUndefined;
        private System.Windows.Forms.CheckBox mCheckBoxFilterCatalog;
        private System.Windows.Forms.CheckBox mCheckBoxFilterProject;
        private System.Windows.Forms.CheckBox mCheckBoxFilterWithAssignments;
        private System.Windows.Forms.CheckBox mCheckBoxFilterDefined;

        /// <summary>
        /// Replaced with an empty DataViewComposed in InitMember, so it never holds the filter
        /// passed to the constructor; it gains sub-filters only when the form closes with OK.
        /// </summary>
        private ADataView mFilter = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomFilterDlg));
            this.mLabelCustomFilter = new System.Windows.Forms.Label();
            this.mLabelFindResults = new System.Windows.Forms.Label();
            this.mLabelObjectType = new System.Windows.Forms.Label();
            this.mLabelMapping = new System.Windows.Forms.Label();
            this.mLabelDataModified = new System.Windows.Forms.Label();
            this.mLabelFilter = new System.Windows.Forms.Label();
            this.mTextBoxAllWords = new System.Windows.Forms.TextBox();
            this.mTextBoxExactPhrase = new System.Windows.Forms.TextBox();
            this.mTextBoxAtLeastWords = new System.Windows.Forms.TextBox();
            this.mTextBoxMapping = new System.Windows.Forms.TextBox();
            this.mComboBoxObjectType = new System.Windows.Forms.ComboBox();
            this.mComboBoxDateModified = new System.Windows.Forms.ComboBox();
            this.mButtonFilter = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mRadioButtonWithAllWords = new System.Windows.Forms.RadioButton();
            this.mRadioButtonWithExactPhrase = new System.Windows.Forms.RadioButton();
            this.mRadioButtonWithAtLeastOneOfTheWords = new System.Windows.Forms.RadioButton();
            this.mCheckBoxFilterAll = new System.Windows.Forms.CheckBox();
            this.mCheckBoxFilterUndefined = new System.Windows.Forms.CheckBox();
            this.mCheckBoxFilterCatalog = new System.Windows.Forms.CheckBox();
            this.mCheckBoxFilterProject = new System.Windows.Forms.CheckBox();
            this.mCheckBoxFilterWithAssignments = new System.Windows.Forms.CheckBox();
            this.mCheckBoxFilterDefined = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mLabelCustomFilter
            // 
            resources.ApplyResources(this.mLabelCustomFilter, "mLabelCustomFilter");
            this.mLabelCustomFilter.Name = "mLabelCustomFilter";
            // 
            // mLabelFindResults
            // 
            resources.ApplyResources(this.mLabelFindResults, "mLabelFindResults");
            this.mLabelFindResults.Name = "mLabelFindResults";
            // 
            // mLabelObjectType
            // 
            resources.ApplyResources(this.mLabelObjectType, "mLabelObjectType");
            this.mLabelObjectType.Name = "mLabelObjectType";
            // 
            // mLabelMapping
            // 
            resources.ApplyResources(this.mLabelMapping, "mLabelMapping");
            this.mLabelMapping.Name = "mLabelMapping";
            // 
            // mLabelDataModified
            // 
            resources.ApplyResources(this.mLabelDataModified, "mLabelDataModified");
            this.mLabelDataModified.Name = "mLabelDataModified";
            // 
            // mLabelFilter
            // 
            resources.ApplyResources(this.mLabelFilter, "mLabelFilter");
            this.mLabelFilter.Name = "mLabelFilter";
            // 
            // mTextBoxAllWords
            // 
            resources.ApplyResources(this.mTextBoxAllWords, "mTextBoxAllWords");
            this.mTextBoxAllWords.Name = "mTextBoxAllWords";
            // 
            // mTextBoxExactPhrase
            // 
            resources.ApplyResources(this.mTextBoxExactPhrase, "mTextBoxExactPhrase");
            this.mTextBoxExactPhrase.Name = "mTextBoxExactPhrase";
            // 
            // mTextBoxAtLeastWords
            // 
            resources.ApplyResources(this.mTextBoxAtLeastWords, "mTextBoxAtLeastWords");
            this.mTextBoxAtLeastWords.Name = "mTextBoxAtLeastWords";
            // 
            // mTextBoxMapping
            // 
            resources.ApplyResources(this.mTextBoxMapping, "mTextBoxMapping");
            this.mTextBoxMapping.Name = "mTextBoxMapping";
            // 
            // mComboBoxObjectType
            // 
            this.mComboBoxObjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxObjectType.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBoxObjectType, "mComboBoxObjectType");
            this.mComboBoxObjectType.Name = "mComboBoxObjectType";
            // 
            // mComboBoxDateModified
            // 
            this.mComboBoxDateModified.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxDateModified.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBoxDateModified, "mComboBoxDateModified");
            this.mComboBoxDateModified.Name = "mComboBoxDateModified";
            // 
            // mButtonFilter
            // 
            this.mButtonFilter.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.mButtonFilter, "mButtonFilter");
            this.mButtonFilter.Name = "mButtonFilter";
            this.mButtonFilter.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonWithAllWords
            // 
            resources.ApplyResources(this.mRadioButtonWithAllWords, "mRadioButtonWithAllWords");
            this.mRadioButtonWithAllWords.Name = "mRadioButtonWithAllWords";
            this.mRadioButtonWithAllWords.UseVisualStyleBackColor = true;
            this.mRadioButtonWithAllWords.CheckedChanged += new System.EventHandler(this.mRadioButtonWithAllWords_CheckedChanged);
            // 
            // mRadioButtonWithExactPhrase
            // 
            resources.ApplyResources(this.mRadioButtonWithExactPhrase, "mRadioButtonWithExactPhrase");
            this.mRadioButtonWithExactPhrase.Name = "mRadioButtonWithExactPhrase";
            this.mRadioButtonWithExactPhrase.UseVisualStyleBackColor = true;
            this.mRadioButtonWithExactPhrase.CheckedChanged += new System.EventHandler(this.mRadioButtonWithExactPhrase_CheckedChanged);
            // 
            // mRadioButtonWithAtLeastOneOfTheWords
            // 
            resources.ApplyResources(this.mRadioButtonWithAtLeastOneOfTheWords, "mRadioButtonWithAtLeastOneOfTheWords");
            this.mRadioButtonWithAtLeastOneOfTheWords.Name = "mRadioButtonWithAtLeastOneOfTheWords";
            this.mRadioButtonWithAtLeastOneOfTheWords.UseVisualStyleBackColor = true;
            this.mRadioButtonWithAtLeastOneOfTheWords.CheckedChanged += new System.EventHandler(this.mRadioButtonWithAtLeastOneOfTheWords_CheckedChanged);
            // 
            // mCheckBoxFilterAll
            // 
            resources.ApplyResources(this.mCheckBoxFilterAll, "mCheckBoxFilterAll");
            this.mCheckBoxFilterAll.Name = "mCheckBoxFilterAll";
            this.mCheckBoxFilterAll.UseVisualStyleBackColor = true;
            // 
            // mCheckBoxFilterUndefined
            // 
            resources.ApplyResources(this.mCheckBoxFilterUndefined, "mCheckBoxFilterUndefined");
            this.mCheckBoxFilterUndefined.Name = "mCheckBoxFilterUndefined";
            this.mCheckBoxFilterUndefined.UseVisualStyleBackColor = true;
            // 
            // mCheckBoxFilterCatalog
            // 
            resources.ApplyResources(this.mCheckBoxFilterCatalog, "mCheckBoxFilterCatalog");
            this.mCheckBoxFilterCatalog.Name = "mCheckBoxFilterCatalog";
            this.mCheckBoxFilterCatalog.UseVisualStyleBackColor = true;
            // 
            // mCheckBoxFilterProject
            // 
            resources.ApplyResources(this.mCheckBoxFilterProject, "mCheckBoxFilterProject");
            this.mCheckBoxFilterProject.Name = "mCheckBoxFilterProject";
            this.mCheckBoxFilterProject.UseVisualStyleBackColor = true;
            // 
            // mCheckBoxFilterWithAssignments
            // 
            resources.ApplyResources(this.mCheckBoxFilterWithAssignments, "mCheckBoxFilterWithAssignments");
            this.mCheckBoxFilterWithAssignments.Name = "mCheckBoxFilterWithAssignments";
            this.mCheckBoxFilterWithAssignments.UseVisualStyleBackColor = true;
            // 
            // mCheckBoxFilterDefined
            // 
            resources.ApplyResources(this.mCheckBoxFilterDefined, "mCheckBoxFilterDefined");
            this.mCheckBoxFilterDefined.Name = "mCheckBoxFilterDefined";
            this.mCheckBoxFilterDefined.UseVisualStyleBackColor = true;
            // 
            // CustomFilterDlg
            // 
            this.AcceptButton = this.mButtonFilter;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.mButtonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mCheckBoxFilterDefined);
            this.Controls.Add(this.mCheckBoxFilterWithAssignments);
            this.Controls.Add(this.mCheckBoxFilterProject);
            this.Controls.Add(this.mCheckBoxFilterCatalog);
            this.Controls.Add(this.mCheckBoxFilterUndefined);
            this.Controls.Add(this.mCheckBoxFilterAll);
            this.Controls.Add(this.mRadioButtonWithAtLeastOneOfTheWords);
            this.Controls.Add(this.mRadioButtonWithExactPhrase);
            this.Controls.Add(this.mRadioButtonWithAllWords);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonFilter);
            this.Controls.Add(this.mComboBoxDateModified);
            this.Controls.Add(this.mComboBoxObjectType);
            this.Controls.Add(this.mTextBoxMapping);
            this.Controls.Add(this.mTextBoxAtLeastWords);
            this.Controls.Add(this.mTextBoxExactPhrase);
            this.Controls.Add(this.mTextBoxAllWords);
            this.Controls.Add(this.mLabelFilter);
            this.Controls.Add(this.mLabelDataModified);
            this.Controls.Add(this.mLabelMapping);
            this.Controls.Add(this.mLabelObjectType);
            this.Controls.Add(this.mLabelFindResults);
            this.Controls.Add(this.mLabelCustomFilter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFilterDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomFilterDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public CustomFilterDlg(ADataView usingFilter)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent, because InitMember fills and selects controls that
            // are created there.
            InitMember(usingFilter);
        }

        /// <summary>
        /// Stays an empty composed filter unless the dialog was closed with OK.
        /// </summary>
        public ADataView Filter
        {
            get { return mFilter; }
        }

        /// <summary>
        /// Checking the radio button fires its CheckedChanged handler, which enables this text box
        /// and disables the other two; null or empty input changes nothing, so the all-words
        /// default from InitMember remains.
        /// </summary>
        public void SetValueForAllOfWords(String value)
        {
            if (String.IsNullOrEmpty(value) == false)
            {
                mTextBoxAllWords.Text = value;
                mRadioButtonWithAllWords.Checked = true;
            }
        }
        public void SetValueForExactPhrase(String value)
        {
            if (String.IsNullOrEmpty(value) == false)
            {
                mTextBoxExactPhrase.Text = value;
                mRadioButtonWithExactPhrase.Checked = true;
            }
        }
        public void SetValueForAtLeastOneOfWords(String value)
        {
            if (String.IsNullOrEmpty(value) == false)
            {
                mTextBoxAtLeastWords.Text = value;
                mRadioButtonWithAtLeastOneOfTheWords.Checked = true;
            }
        }

        /// <summary>
        /// Matches by runtime type rather than by instance, because the combo items are separate
        /// instances created in InitMember; value must not be null since GetType is called on it,
        /// and with no match the selection is left for SetDefaultValues to fill.
        /// </summary>
        public void SetValueForObjectType(ATakeoffObjectType value)
        {
            Type type = value.GetType();
            int itemCount = mComboBoxObjectType.Items.Count;
            for (int i = 0; i < itemCount; ++i )
            {
                if (mComboBoxObjectType.Items[i].GetType() == type)
                {
                    mComboBoxObjectType.SelectedItem = mComboBoxObjectType.Items[i];
                    break;
                }
            }
        }
        /// <summary>
        /// Null or empty input keeps the current text.
        /// </summary>
        public void SetValueForMapping(String value)
        {
            if (String.IsNullOrEmpty(value) == false)
            {
                mTextBoxMapping.Text = value;
            }
        }
        /// <summary>
        /// Items that are not ModifiedTimeSpan are skipped; the first item with an equal
        /// BuiltInTimeSpan is selected, and with no match the selection is unchanged.
        /// </summary>
        public void SetValueForDateModified(BuiltInTimeSpan builtInTimeSpan)
        {
            int itemCount = mComboBoxDateModified.Items.Count;
            for (int i = 0; i < itemCount; ++i)
            {
                var item = mComboBoxDateModified.Items[i] as ModifiedTimeSpan;
                if (item != null && item.BuiltInTimeSpan == builtInTimeSpan)
                {
                    mComboBoxDateModified.SelectedItem = mComboBoxDateModified.Items[i];
                    break;
                }
            }
        }
        /// <summary>
        /// Type tests run in order and the first match checks one box and returns, so null checks
        /// the All box; other boxes are never cleared, so repeated calls can leave several checked.
        /// </summary>
        public void SetValueForFilter(ADataView usingFilter)
        {
            if (usingFilter == null || usingFilter is DataViewAll)
            {
                mCheckBoxFilterAll.Checked = true;
                return;
            }
            if (usingFilter is DataViewCatalog)
            {
                mCheckBoxFilterCatalog.Checked = true;
                return;
            }
            if (usingFilter is DataViewAssignment)
            {
                mCheckBoxFilterWithAssignments.Checked = true;
                return;
            }
            if (usingFilter is DataViewProject)
            {
                mCheckBoxFilterProject.Checked = true;
                return;
            }
            if( usingFilter is DataViewUndefined)
            {
                mCheckBoxFilterUndefined.Checked = true;
                return;
            }
            if( usingFilter is DataViewDefined)
            {
                mCheckBoxFilterDefined.Checked = true;
            }
        }

        #region Event Handler
        /// <summary>
        /// Any result other than OK skips SetFilter, leaving mFilter without sub-filters.
        /// </summary>
        void CustomFilterDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                SetFilter();
        }

        /// <summary>
        /// Only the newly checked button reacts; the handler of the button that was unchecked does
        /// nothing, because the checked one sets the state of all three boxes.
        /// </summary>
        void mRadioButtonWithAllWords_CheckedChanged(object sender, EventArgs e)
        {
            if (mRadioButtonWithAllWords.Checked)
            {
                mTextBoxAllWords.Enabled = true;
                mTextBoxExactPhrase.Enabled = false;
                mTextBoxAtLeastWords.Enabled = false;
            }
        }

        void mRadioButtonWithExactPhrase_CheckedChanged(object sender, EventArgs e)
        {
            if (mRadioButtonWithExactPhrase.Checked)
            {
                mTextBoxExactPhrase.Enabled = true;
                mTextBoxAllWords.Enabled = false;
                mTextBoxAtLeastWords.Enabled = false;
            }
        }

        void mRadioButtonWithAtLeastOneOfTheWords_CheckedChanged(object sender, EventArgs e)
        {
            if (mRadioButtonWithAtLeastOneOfTheWords.Checked)
            {
                mTextBoxAtLeastWords.Enabled = true;
                mTextBoxExactPhrase.Enabled = false;
                mTextBoxAllWords.Enabled = false;
            }
        }
        
        #endregion

        #region Help Function
        /// <summary>
        /// Order matters: the default radio is checked first, then both combos are filled, and only
        /// then can SetDefaultValues select items among them.
        /// </summary>
        private void InitMember(ADataView usingFilter)
        {
            mFilter = new DataViewComposed();
            mRadioButtonWithAllWords.Checked = true;
            //Fill Object Type
            mComboBoxObjectType.Items.AddRange(new ATakeoffObjectType[] {
                                        new UndefinedObject(),
                                        new LinearObject(),
                                        new AreaObject(),
                                        new VolumeObject(),
                                        new CountObject()
                                      });
            //Add null object type
            mComboBoxObjectType.Items.Add(EmptyObject.Instance);
            //Fill Date Modified
            int index = 0;
            // Each item gets its position as second argument: AnyTime 0, Last24Hours 1,
            // Last36Hours 2, Last48Hours 3, PastWeek 4.
            mComboBoxDateModified.Items.AddRange(new ModifiedTimeSpan[] {
                                    new ModifiedTimeSpan(BuiltInTimeSpan.AnyTime, index++),
                                    new ModifiedTimeSpan(BuiltInTimeSpan.Last24Hours, index++),
                                    new ModifiedTimeSpan(BuiltInTimeSpan.Last36Hours, index++),
                                    new ModifiedTimeSpan(BuiltInTimeSpan.Last48Hours, index++),
                                    new ModifiedTimeSpan(BuiltInTimeSpan.PastWeek, index++)
                                  });

            SetDefaultValues(usingFilter);
        }

        /// <summary>
        /// The incoming filter pushes its values through the SetValueFor methods; any combo still
        /// unselected then falls back, object type to the last item (EmptyObject.Instance, index 5
        /// of 6) and date to index 0 (AnyTime).
        /// </summary>
        private void SetDefaultValues(ADataView usingFilter)
        {
            if (usingFilter != null)
                usingFilter.InitCustomFilterDlg(this);

            if (mComboBoxObjectType.SelectedIndex == -1)
                mComboBoxObjectType.SelectedIndex = mComboBoxObjectType.Items.Count - 1;

            if (mComboBoxDateModified.SelectedIndex == -1)
                mComboBoxDateModified.SelectedIndex = 0;
        }

        /// <summary>
        /// Sub-filters accumulate in mFilter in this order: word search, object type, mapping,
        /// date, then the fixed categories last.
        /// </summary>
        private void SetFilter()
        {
            SetAllWordsFilter();
            SetExactPhraseFilter();
            SetAtLeastOneWordFilter();
            SetObjectTypeFilter();
            SetMappingFilter();
            SetDateModifiedTimeFilter();

            SetFixedFilter();
        }

        /// <summary>
        /// Each checked box adds its own sub-filter, so several can be added together and none is
        /// added when all are unchecked.
        /// </summary>
        private void SetFixedFilter()
        {
            if (mCheckBoxFilterAll.Checked)
                mFilter.AddFilter(new DataViewAll());
            if (mCheckBoxFilterDefined.Checked)
                mFilter.AddFilter(new DataViewDefined());
            if (mCheckBoxFilterCatalog.Checked)
                mFilter.AddFilter(new DataViewCatalog());
            if (mCheckBoxFilterUndefined.Checked)
                mFilter.AddFilter(new DataViewUndefined());
            if (mCheckBoxFilterProject.Checked)
                mFilter.AddFilter(new DataViewProject());
            if (mCheckBoxFilterWithAssignments.Checked)
                mFilter.AddFilter(new DataViewAssignment());
        }

        private void SetDateModifiedTimeFilter()
        {
            // SetDefaultValues always selects an item, so a date filter is added even for AnyTime.
            var timeItem = mComboBoxDateModified.SelectedItem as ModifiedTimeSpan;
            if (timeItem != null)
            {
                ADataView timeSpanFilter = new DataViewModifyDate(timeItem);
                mFilter.AddFilter(timeSpanFilter);
            }
        }

        private void SetMappingFilter()
        {
            // Unlike the word boxes, the mapping text is not trimmed, so whitespace-only text
            // still adds a filter.
            if (String.IsNullOrEmpty(mTextBoxMapping.Text) == false)
            {
                ADataView mapFilter = new DataViewMap(mTextBoxMapping.Text);
                mFilter.AddFilter(mapFilter);
            }
        }

        private void SetObjectTypeFilter()
        {
            // The as-cast yields null for any selected item that is not an ATakeoffObjectType, and
            // then no object-type filter is added.
            ATakeoffObjectType objectType = mComboBoxObjectType.SelectedItem as ATakeoffObjectType;
            if (objectType != null)
            {
                ADataView objectTypeFilter = new DataViewObjectType(objectType);
                mFilter.AddFilter(objectTypeFilter);
            }
        }

        private void SetAtLeastOneWordFilter()
        {
            // Only the box enabled by the radio buttons counts; text in the disabled boxes is
            // ignored even if filled.
            if (mTextBoxAtLeastWords.Enabled)
            {
                string value = mTextBoxAtLeastWords.Text;
                // Trimming first means whitespace-only text adds no filter.
                value = value.Trim();
                if (String.IsNullOrEmpty(value) == false)
                {
                    ADataView filter = new DataViewContainWord(value, new DataViewContainAtLeastOneWordStrategy());
                    mFilter.AddFilter(filter);
                }
            }
        }

        private void SetExactPhraseFilter()
        {
            // Same rule as the other word boxes: enabled box only, trimmed, skipped when empty.
            if (mTextBoxExactPhrase.Enabled)
            {
                string value = mTextBoxExactPhrase.Text;
                value = value.Trim();
                if (String.IsNullOrEmpty(value) == false)
                {
                    ADataView filter = new DataViewContainWord(value, new DataViewContainExactPhraseStrategy());
                    mFilter.AddFilter(filter);
                }
            }
        }

        private void SetAllWordsFilter()
        {
            // Same rule as the other word boxes: enabled box only, trimmed, skipped when empty.
            if (mTextBoxAllWords.Enabled)
            {
                string value = mTextBoxAllWords.Text;
                value = value.Trim();
                if (String.IsNullOrEmpty(value) == false)
                {
                    ADataView filter = new DataViewContainWord(value, new DataViewContainAllWordsStrategy());
                    mFilter.AddFilter(filter);
                }
            }
        }
        #endregion
    }
}
