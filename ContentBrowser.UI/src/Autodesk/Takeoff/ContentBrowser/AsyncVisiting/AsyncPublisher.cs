/*
 * Publishes the active takeoff project to a file on a worker thread and answers the publisher's
 * requests for per-entity values while it runs. DoWork saves the project on the form's UI thread,
 * stores the target folder in the settings, makes sure the target path ends with the resource
 * extension and recalculates total costs with a publish engine. It then runs the publisher and
 * afterwards recalculates with the workbook engine. During publishing, the publisher's progress
 * events go out through UpdatePublishProgress, and its value requests are filled from the matching
 * entity's costs, quantities, time and dimensions. DoWork and both handlers lock on this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Autodesk.Takeoff.Utilities.Common;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.TakeoffImportExport;
using Autodesk.Takeoff.Core.Interop;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Navigation;
using Autodesk.Takeoff.Core.EntityCommand;
using System.ComponentModel.Design;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Calculate;

namespace Autodesk.Takeoff.ContentBrowser.AsyncVisiting
{
    /// <summary>
    /// This is an asynchronous operation that will publish a document
    /// </summary>
    class AsyncPublisher : Autodesk.Takeoff.Utilities.Common.AsyncOperation
    {
        /// <summary>
        /// Gives access to the active project, its database connection, the settings and the main
        /// form.
        /// </summary>
        private ITakeoffCore mTakeoffCore;
        /// <summary>
        /// Created once in the constructor; DoWork attaches its event handlers just before
        /// publishing.
        /// </summary>
        private PublishToDWF mPublisher;

        /// <summary>
        /// Step count read from the publisher at construction and exposed through PublishSteps.
        /// </summary>
        private int mSteps;
        /// <summary>
        /// Target path written through PublishedFile; it must be set before DoWork runs.
        /// </summary>
        private string mPublishedFile;

        /// <summary>
        /// Event notification that will notify that publish progress has been updated
        /// </summary>
        internal event EventHandler<PublishToDWFUpdateProgressEventArgs> UpdatePublishProgress;

        /// <summary>
        /// Constructs an AsyncPublisher
        /// </summary>
        /// <param name="invoker">The invoker</param>
        /// <param name="takeoffCore">The takeoffCore</param>
        public AsyncPublisher(ISynchronizeInvoke invoker, ITakeoffCore takeoffCore)
            : base(invoker)
        {
            mTakeoffCore = takeoffCore;

            // Binds the publisher to the connection of the project that is active when this object
            // is constructed.
            mPublisher = new PublishToDWF(mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection.NativeConnection);
            mSteps = mPublisher.GetPublishSteps();
        }

        /// <summary>
        /// Set the path that is to be published as
        /// </summary>
        public string PublishedFile
        {
            set
            {
                mPublishedFile = value;
            }
        }

        /// <summary>
        /// Override for DoWork
        /// </summary>
        protected override void DoWork()
        {
            // Invoke runs the save synchronously on the form's thread, so Publish below reads the
            // project's local file only after it has been saved.
            lock (this)
            {
                Form documentForm = mTakeoffCore.TakeoffInstance.TakeoffForm.Form;
                documentForm.Invoke(new ThreadStart(delegate()
                {
                    mTakeoffCore.TakeoffInstance.ActiveProject.Save(false);
                }));
            }
            
            // Works on a local copy so that appending the extension leaves the stored field
            // unchanged.
            string szToLocal = this.mPublishedFile;

            // Remember the folder that was published to
            string szDirectory = Path.GetDirectoryName(szToLocal);
            // GetDirectoryName returns an empty string for a bare file name, and in that case the
            // previously stored folder is kept.
            if (!string.IsNullOrEmpty(szDirectory))
            {
                mTakeoffCore.TakeoffInstance.TakeoffSettings.PublishToDWFPath = szDirectory;
            }

            // The comparison ignores case, so a path already ending in the extension in any letter
            // case is kept; any other path, such as "plan.txt", gets the extension appended after
            // its existing one.
            if (string.Compare(Path.GetExtension(szToLocal), Resources.STR_DWF_EXTENSION,
                true, Application.CurrentCulture) != 0)
            {
                szToLocal = szToLocal + Resources.STR_DWF_EXTENSION;
            }

            // Calculate TotalCost because of the new model
            // The new document is not unit cost converted
            PublishToDWFEngine publishEngine = new PublishToDWFEngine();
            // Totals are recalculated with the publish engine before Publish so that
            // OnGetTakeoffEntityValue reports costs from this calculation.
            TakeoffEntityCalculator calculator = TakeoffCalculatorManager.GetTakeoffCalculator(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity,
                publishEngine);
            calculator.CalculateTotalCost(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity);

            mPublisher.OnUpdateProgress += new EventHandler<PublishToDWFUpdateProgressEventArgs>(OnUpdatePublishProgress);
            mPublisher.OnGetTakeoffEntityValue += new EventHandler<GetTakeoffEntityValueEventArgs>(OnGetTakeoffEntityValue);
            // Publishes from the project's saved local file to the adjusted target path and passes
            // the project password.
            mPublisher.Publish(mTakeoffCore.TakeoffInstance.ActiveProject.LocalFilePath, szToLocal, mTakeoffCore.TakeoffInstance.ActiveProject.Password);

            //Back to the normal mode
            WorkbookEngine workbookEngine = new WorkbookEngine();
            // Recalculates with the workbook engine once publishing returns, replacing the totals
            // that the publish engine produced.
            calculator = TakeoffCalculatorManager.GetTakeoffCalculator(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity,
                workbookEngine);
            calculator.CalculateTotalCost(mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.RootEntity);
        }

        /// <summary>
        /// Event that will notify that publish progress has been updated
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        protected void OnUpdatePublishProgress(object sender, EventArgs e)
        {
            lock (this)
            {
                // Raises UpdatePublishProgress with this object as sender and the publisher's
                // original arguments.
                RunAsyncDelegate(UpdatePublishProgress, new object[] { this, e });
            }
        }

        /// <summary>
        /// Event that will notify to get the takeoff entity value
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        protected void OnGetTakeoffEntityValue(object sender, EventArgs e)
        {
            lock (this)
            {
                GetTakeoffEntityValueEventArgs eArgs = e as GetTakeoffEntityValueEventArgs;

                // If no entity has this DatabaseID, the arguments are left unfilled.
                ITakeoffEntity entity = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(eArgs.DatabaseID);

                if (null != entity)
                {
                    eArgs.MaterialTotalCost = entity.MaterialTotalCost;
                    eArgs.LaborTotalCost = entity.LaborTotalCost;
                    eArgs.SubcontractorTotalCost = entity.SubcontractorTotalCost;
                    eArgs.TotalCost = entity.TotalCost;
                    eArgs.Equipmentcost = entity.EquipmentTotalCost;

                    // Quantities, time and dimensions are written into collections and fields on
                    // the same arguments object.
                    GetQuantities(entity, eArgs);
                    GetTime(entity, eArgs);
                    GetDimensions(entity, eArgs);
                }
            }
        }

        private void GetTime(ITakeoffEntity entity, GetTakeoffEntityValueEventArgs entityValues)
        {
            // Only takeoff items carry time; for other entities UnitTime and TotalTime are not
            // set.
            if (entity is ITakeoffItem)
            {
                ITakeoffItem item = entity as ITakeoffItem;

                if (null != item)
                {
                    // The value and the unit abbreviation are joined without a space or any number
                    // format.
                    string szUnitTime = item.Time.UnitTime + item.Time.UomAbbreviation;
                    string szTotalTime = item.Time.Value + item.Time.UomAbbreviation;

                    entityValues.UnitTime = szUnitTime;
                    entityValues.TotalTime = szTotalTime;
                }
            }
        }

        private void GetQuantities(ITakeoffEntity entity, GetTakeoffEntityValueEventArgs entityValues)
        {
            // Key 0 holds Quantity1 and key 1 holds Quantity2, and a null quantity leaves its key
            // absent; Add requires that the key is not already in the dictionary.
            IDictionary<int, string> quantities = entityValues.Quantities();

            if (null != entity.Quantity1)
            {
                double dQuantity1 = entity.Quantity1.Value;
                // "##0.###" gives up to three decimals and drops trailing zeros, so 12.34567
                // becomes "12.346" and 5.0 becomes "5", followed by a space and the unit.
                string szQuantity1 = dQuantity1.ToString("##0.###") + " " +
                    entity.Quantity1.UomAbbreviation;
                quantities.Add(0, szQuantity1);
            }

            if (null != entity.Quantity2)
            {
                double dQuantity2 = entity.Quantity2.Value;
                string szQuantity2 = dQuantity2.ToString("##0.###") + " " +
                    entity.Quantity2.UomAbbreviation;
                quantities.Add(1, szQuantity2);
            }
        }

        private void GetDimensions(ITakeoffEntity entity, GetTakeoffEntityValueEventArgs entityValues)
        {
            // Keys 1 to 7 map in order to Length, Width, Height, Thickness, Area, Volume and
            // Count, and a value missing from the entity leaves its key absent.
            IDictionary<int, string> dimensions = entityValues.Dimensions();
            IOverridableValue value = null;

            // Query dimension value one by one
            value = entity.GetValue(TakeoffValueType.Length);

            if (null != value)
            {
                double dDimension = value.Value;
                // Unlike quantities, dimensions have no space before the unit, so 3.5 with unit
                // "m" becomes "3.5m".
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(1, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Width);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(2, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Height);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(3, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Thickness);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(4, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Area);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(5, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Volume);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(6, szDimension);
            }

            value = entity.GetValue(TakeoffValueType.Count);

            if (null != value)
            {
                double dDimension = value.Value;
                string szDimension = dDimension.ToString("##0.###") + value.UomAbbreviation;

                dimensions.Add(7, szDimension);
            }
        }

        /// <summary>
        /// Publish's number of steps
        /// </summary>
        public int PublishSteps
        {
            get
            {
                // Returns the count cached at construction, so it does not reflect any later
                // change in the publisher.
                return mSteps;
            }
        }

        /// <summary>
        /// Set publish begin step
        /// </summary>
        /// <param name="nStep">The step</param>
        public void SetPublishBeginStep(int nStep)
        {
            // Passes the step straight to the publisher, which uses it as its starting step.
            mPublisher.SetPublishBeginStep(nStep);
        }
    }
}
