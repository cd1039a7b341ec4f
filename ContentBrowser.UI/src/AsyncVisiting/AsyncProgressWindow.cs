/*
 * Shows a fixed dialog that runs up to two background jobs in turn, a sections visit and then a
 * publish, and mirrors their progress events in a progress bar and three labels. The caller sets
 * SectionsVisitor and/or Publisher before the form loads. Load subscribes to their events and
 * starts the first job, and the visitor's Completed handler starts the publisher. The window
 * closes on publish completion, on visit completion when there is no publisher, or on Escape.
 * Closing cancels a visit still in progress and detaches the publisher handlers. When both jobs
 * run, the visit counts as step 1 and publish steps are numbered from 2.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.ContentBrowser.AsyncVisiting;
using Autodesk.Takeoff.TakeoffImportExport;
using Timer = System.Windows.Forms.Timer;

namespace Autodesk.Takeoff.ContentBrowser.UI.AsyncVisiting
{
    /// <summary>
    /// Asynchronous loading window.
    /// </summary>
    public partial class AsyncProgressWindow : Form
    {
        #region ---- Public Constructors ----

        /// <summary>
        /// Asynchronous loading window.
        /// </summary>
        public AsyncProgressWindow()
        {
            InitializeComponent();

            // Escape goes through Close and therefore through FormClosing, so it cancels a visit
            // that is still running, just as the close button does.
            KeyDown += AsyncProgressWindow_KeyDown;
        }

        #endregion

        #region ---- Public Properties ----

        /// <summary>
        /// SectionsVisitor.
        /// </summary>
        internal AsyncSectionsVisitor SectionsVisitor
        {
            // Must be assigned before the form is shown, because Load reads it once to decide
            // which job to start; the Cancelled and publish Completed handlers reset it to null.
            get { return mSectionsVisitor; }
            set { mSectionsVisitor = value; }
        }

        /// <summary>
        /// DWF Publisher.
        /// </summary>
        internal AsyncPublisher Publisher
        {
            // Also read only at Load; when a visitor is present, publishing waits until the visit
            // completes.
            get { return mPublisher; }
            set { mPublisher = value; }
        }

        /// <summary>
        /// Loading instruction.
        /// </summary>
        internal string LoadingInstruction
        {
            get { return mLoadingInstruction; }
            set { mLoadingInstruction = value; }
        }

        #endregion

        #region ---- Private Event handlers ----

        /// <summary>
        /// Load.
        /// </summary>
        private void AsyncProgressWindow_Load(object sender, EventArgs e)
        {
            // Handlers are attached before Start so that no progress or completion event is lost.
            // When both jobs are set, only the visitor starts here, and mSectionsVisitor_Completed
            // starts the publisher later.
            if (mSectionsVisitor != null)
            {
                mSectionsVisitor.UpdateVisitingProgress += UpdateVisitingProgress;
                mSectionsVisitor.Completed += mSectionsVisitor_Completed;
                mSectionsVisitor.Canceled += mSectionsVisitor_Cancelled;
                mSectionsVisitor.BeginVisitingSheet += OnBeginVisitingSheet;
                if (mPublisher != null)
                {
                    mPublisher.Completed += Publish_Completed;
                    mPublisher.UpdatePublishProgress += OnUpdatePublishProgress;
                }
                mSectionsVisitor.Start();
            }
            else if (mPublisher != null)
            {
                mPublisher.Completed += Publish_Completed;
                mPublisher.UpdatePublishProgress += OnUpdatePublishProgress;
                mPublisher.Start();
            }
            else
            {
                // With neither job set there is nothing to track, so the window closes as soon as
                // it loads.
                Close();
            }
        }

        /// <summary>
        /// On begin visiting sheet.
        /// </summary>
        private void OnBeginVisitingSheet(object sender, EventArgs e)
        {
            if (mPublisher != null)
            {
                // The visit counts as an extra first step, so the total is the publisher's step
                // count plus one, and the publisher is told to number its own steps from 2; e.g. a
                // publisher with 3 steps gives a step text formatted with 1 and 4.
                var steps = mPublisher.PublishSteps;
                steps++;

                mPublisher.SetPublishBeginStep(2);
                var builder = new System.Text.StringBuilder();

                builder.AppendFormat(
                    Properties.Resources.STR_PUBLISH_STEPS, 1, steps);
                mStepText.Text = builder.ToString();
            }
            mLoaderText.Text = Properties.Resources.STR_VISITING_VISITING;
        }

        /// <summary>
        /// On update publish progress.
        /// </summary>
        private void OnUpdatePublishProgress(object sender, EventArgs e)
        {
            var eventArgs = e as PublishToDWFUpdateProgressEventArgs;
            var progress = eventArgs.ProgressValue;

            // Values above 100 are capped before scaling so the bar value stays in range; with a 0
            // to 100 bar, a progress of 40 sets the value to 40.
            if (progress > 100)
            {
                progress = 100;
            }
            mProgressBar.Value = (mProgressBar.Maximum - mProgressBar.Minimum)*progress/100;
            var loadingInstruction = string.Empty;
            // Data types other than these three leave the instruction label empty.
            if (eventArgs.DataType == PublishToDWFUpdateProgressEventArgs.PublishedDataType.TakeoffEntities)
            {
                loadingInstruction = Properties.Resources.STR_PUBLISH_TAKEOFFENTITIES;
            }
            else if (eventArgs.DataType == PublishToDWFUpdateProgressEventArgs.PublishedDataType.Sheets)
            {
                loadingInstruction = Properties.Resources.STR_PUBLISH_SHEETS;
            }
            else if (eventArgs.DataType == PublishToDWFUpdateProgressEventArgs.PublishedDataType.Propertys)
            {
                loadingInstruction = Properties.Resources.STR_PUBLISH_PROPERTY;
            }
            mLoaderText.Text = loadingInstruction;
            mPublishPercentText.Text =
                ((mProgressBar.Maximum - mProgressBar.Minimum)*eventArgs.ProgressValue/100) +
                Properties.Resources.STR_PUBLISH_PERCENT;

            var totalSteps = mPublisher.PublishSteps;

            // This matches the count used in OnBeginVisitingSheet: when a visit ran first, the
            // total includes its step, so a 3-step publish shows its steps out of 4.
            if (mSectionsVisitor != null)
            {
                totalSteps++;
            }

            var currentStep = eventArgs.CurrentStep;
            var builder = new System.Text.StringBuilder();

            builder.AppendFormat(
                Properties.Resources.STR_PUBLISH_STEPS, currentStep, totalSteps);
            mStepText.Text = builder.ToString();

            // Forces an immediate repaint so the new values appear without waiting for the next
            // paint cycle.
            Update();
        }

        /// <summary>
        /// Handle visiting sheet cancelled event.
        /// </summary>
        private void mSectionsVisitor_Cancelled(object sender, EventArgs e)
        {
            // Clearing the visitor stops FormClosing from cancelling it a second time. The window
            // stays open with the cancelled message, and restoring the cursor and control box lets
            // the user close it.
            mSectionsVisitor = null;
            Cursor = Cursors.Default;
            ControlBox = true;
            mLoaderText.Text = Properties.Resources.STR_VISITING_CANCELLED;
        }
        /// <summary>
        /// Handle visiting sheet complete event.
        /// </summary>
        private void mSectionsVisitor_Completed(object sender, EventArgs e)
        {
            if (mPublisher != null)
            {
                // Publishing starts only after the visit has finished; its handlers were already
                // attached in Load.
                mPublisher.Start();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Publish by taskthread have completed.
        /// </summary>
        /// <param name="sender"> Related sender. </param>
        /// <param name="e"> Event data about completed. </param>
        private void Publish_Completed(object sender, EventArgs e)
        {
            // Clearing the visitor before Close means FormClosing does not cancel a visit that has
            // already finished.
            mSectionsVisitor = null;
            Cursor = Cursors.Default;
            ControlBox = true;
            Close();
        }

        /// <summary>
        /// Handle visiting next node event.
        /// </summary>
        private void mSectionsVisitor_VisitingNextNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            var nodeIndex = mSectionsVisitor.NodesCollection.IndexOf(e.Node) + 1;

            if (nodeIndex < 1 || mSectionsVisitor.NodesCollection.Count < nodeIndex)
            {
                return;
            }
            mProgressBar.Value = (mProgressBar.Maximum - mProgressBar.Minimum)*nodeIndex/
                                 mSectionsVisitor.NodesCollection.Count;
            mLoaderText.Text = Properties.Resources.STR_VISITING_VISITING;
        }

        /// <summary>
        /// Progress Bar.
        /// </summary>
        private void UpdateVisitingProgress(object sender, VisitingProgressEventArgs e)
        {
            // Visiting progress is taken as a percentage of the bar range, and the percent label
            // shows the resulting bar value.
            var progress = e.VistingProgress;
            mProgressBar.Value = (mProgressBar.Maximum - mProgressBar.Minimum)*progress/100;
            mPublishPercentText.Text = mProgressBar.Value + Properties.Resources.STR_PUBLISH_PERCENT;
        }

        /// <summary>
        /// Close window by timer.
        /// </summary>
        private void CloseWindow(object sender, EventArgs e)
        {
            Close();

            var timer = sender as Timer;

            if (null != timer)
            {
                timer.Interval = 1000;
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Form closing.
        /// </summary>
        private void AsyncProgressWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (null != mSectionsVisitor)
            {
                // Closing through Escape or the close button while a visit is still running
                // cancels that visit.
                mSectionsVisitor.Cancel();
            }

            // Publisher progress no longer updates this window once it is closing.
            if (null != mPublisher)
            {
                mPublisher.Completed -= Publish_Completed;
                mPublisher.UpdatePublishProgress -= OnUpdatePublishProgress;
            }
        }

        /// <summary>
        /// Key down.
        /// </summary>
        private void AsyncProgressWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Escape == e.KeyData)
            {
                Close();
            }
        }

        #endregion

        #region ---- Private Members ----

        private AsyncSectionsVisitor mSectionsVisitor;
        private AsyncPublisher mPublisher;
        private string mLoadingInstruction = string.Empty;

        #endregion
    }
}
