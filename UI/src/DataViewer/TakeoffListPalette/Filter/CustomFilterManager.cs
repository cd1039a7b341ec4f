using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// Keeps the custom filters of the takeoff list, makes new ones in the custom filter dialog, and tells when
    /// one is added. Filters pushed between BeginUpdate and EndUpdate are told of once, at EndUpdate.
    /// </summary>
    public class CustomFilterManager
    {
        private static readonly CustomFilterManager mInstance = new CustomFilterManager();
        private readonly List<ADataView> mCustomFilters = new List<ADataView>();
        private int mUpdateCount;
        private bool mAddedWhileUpdating;

        private CustomFilterManager()
        {
        }

        /// <summary>Raised when a custom filter was added, and never while there is none.</summary>
        public event EventHandler<EventArgs> CustomFilterAdded;

        /// <summary>The manager.</summary>
        public static CustomFilterManager Instance
        {
            get { return mInstance; }
        }

        /// <summary>Shows the custom filter dialog set from the given filter; the filter made there, or null when cancelled.</summary>
        public ADataView ShowCustomFilterDlg(ADataView usingFilter)
        {
            using (CustomFilterDlg dlg = new CustomFilterDlg(usingFilter))
            {
                return dlg.ShowDialog() == DialogResult.OK ? dlg.Filter : null;
            }
        }

        /// <summary>Adds the filter after the others.</summary>
        public void PushbackCustomFilter(ADataView dataView)
        {
            mCustomFilters.Add(dataView);
            if (mUpdateCount > 0)
            {
                mAddedWhileUpdating = true;
            }
            else
            {
                OnCustomFilterAdded();
            }
        }

        /// <summary>The filters, the first added first.</summary>
        public ADataView[] ToArray()
        {
            return mCustomFilters.ToArray();
        }

        /// <summary>Forgets all filters.</summary>
        public void Clear()
        {
            mCustomFilters.Clear();
        }

        /// <summary>Holds CustomFilterAdded until EndUpdate.</summary>
        public void BeginUpdate()
        {
            mUpdateCount++;
        }

        /// <summary>Ends a BeginUpdate; the last one raises CustomFilterAdded if filters were added meanwhile.</summary>
        public void EndUpdate()
        {
            if (mUpdateCount > 0 && --mUpdateCount == 0 && mAddedWhileUpdating)
            {
                mAddedWhileUpdating = false;
                OnCustomFilterAdded();
            }
        }

        /// <summary>The caption of the menu item that opens the dialog.</summary>
        public override string ToString()
        {
            return Properties.Resources.STR_CustomFilter;
        }

        private void OnCustomFilterAdded()
        {
            if (CustomFilterAdded != null && mCustomFilters.Count > 0)
            {
                CustomFilterAdded(this, EventArgs.Empty);
            }
        }
    }
}
