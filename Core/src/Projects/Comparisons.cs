using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Projects
{
    /// <summary>What a comparison of two sheets found.</summary>
    public class ComparisonResult : IComparisonResult
    {
        private readonly Dictionary<DifferenceType, DifferenceItem> mDifferences = new Dictionary<DifferenceType, DifferenceItem>();

        internal ComparisonResult(string name, string sourceSectionHref, int additions, int deletions)
        {
            ComparisonName = name;
            SourceSectionHref = sourceSectionHref;
            CompareTime = DateTime.Now;
            mDifferences.Add(DifferenceType.Added, new DifferenceItem(additions));
            mDifferences.Add(DifferenceType.Deleted, new DifferenceItem(deletions));
        }

        /// <summary>The name shown for the comparison.</summary>
        public string ComparisonName { get; internal set; }
        /// <summary>When the sheets were compared.</summary>
        public DateTime CompareTime { get; private set; }
        /// <summary>The additions and deletions.</summary>
        public IDictionary<DifferenceType, DifferenceItem> Differences { get { return mDifferences; } }
        /// <summary>The address of the sheet compared with another.</summary>
        public string SourceSectionHref { get; private set; }
    }

    /// <summary>
    /// The sheet comparisons of the open project and the one shown, which follows the comparison selected in the
    /// documents palette. Its commands compare, rename and delete comparisons and show or hide their differences.
    /// </summary>
    public class CompareProcessor : ICompareProcessor
    {
        private readonly TakeoffInstance mInstance;
        private readonly List<IComparisonResult> mResults = new List<IComparisonResult>();

        internal CompareProcessor(TakeoffInstance instance)
        {
            mInstance = instance;
        }

        /// <summary>The comparisons of the open project.</summary>
        public IList<IComparisonResult> Results { get { return mResults.AsReadOnly(); } }
        /// <summary>The comparison shown; null when none is.</summary>
        public IComparisonResult CurrentResult { get; private set; }

        private DocumentEventManager Documents { get { return mInstance.Core.Documents; } }

        internal void Register(TakeoffCore core)
        {
            core.Documents.ComparisonResultSelected += (sender, e) =>
            {
                CurrentResult = e.ComparisonResult;
                UpdateCommands(core);
            };
            core.Projects.Closed += (sender, e) =>
            {
                mResults.Clear();
                CurrentResult = null;
                UpdateCommands(core);
            };
            core.Commands.RegisterHandler("CREATESHEETCOMPARE", context => Undoless(Compare));
            core.Commands.RegisterHandler("DELETESHEETCOMPARE", context =>
            {
                DeleteComparisonCmdContext delete = context as DeleteComparisonCmdContext;
                return delete == null ? null : Undoless(() => Delete(delete.ComparisonResult));
            });
            core.Commands.RegisterHandler("MODIFYSHEETCOMPARENAME", context =>
            {
                ModifyComparisonNameCmdContext rename = context as ModifyComparisonNameCmdContext;
                return rename == null ? null : Undoless(() => Rename((ComparisonResult)rename.ComparisonResult, rename.Name));
            });
            core.RegisterCommand(new CoreCommand("COMPARE", parameter => core.Commands.ExcuteCommand("CREATESHEETCOMPARE", null)));
            core.RegisterCommand(new CoreCommand("ADDITIONS", parameter => ToggleDifferences(DifferenceType.Added)));
            core.RegisterCommand(new CoreCommand("DELETIONS", parameter => ToggleDifferences(DifferenceType.Deleted)));
            UpdateCommands(core);
        }

        /// <summary>
        /// The commands of the differences (and their options) are enabled while a comparison is shown; ADDITIONS and
        /// DELETIONS are checked while its differences of their kind are shown.
        /// </summary>
        private void UpdateCommands(TakeoffCore core)
        {
            string[] identifiers = { "ADDITIONS", "DELETIONS", "COMPARE_OPTIONS" };
            DifferenceType[] types = { DifferenceType.Added, DifferenceType.Deleted };
            for (int i = 0; i < identifiers.Length; i++)
            {
                ACommand command = core.GetCommandByIdentifier(identifiers[i]);
                if (command != null)
                {
                    DifferenceItem differences = null;
                    command.Enabled = CurrentResult != null;
                    command.Checked = i < types.Length && CurrentResult != null && CurrentResult.Differences.TryGetValue(types[i], out differences) && differences.Visible;
                }
            }
        }

        private static UndoableCommand Undoless(Action action)
        {
            return new UndoableCommand(action, null);
        }

        /// <summary>
        /// Compares the two sheets selected, or the one selected with the active one; the result goes under the
        /// first. Raises SheetComparisonCreated.
        /// </summary>
        private void Compare()
        {
            DocumentManager documents = mInstance.Project == null ? null : mInstance.Project.DocumentManager;
            if (documents == null)
            {
                return;
            }
            List<Section> sheets = new List<Section>();
            foreach (IDocumentElement element in documents.Selection)
            {
                if (element is ISheetSection)
                {
                    sheets.Add((Section)element);
                }
            }
            if (sheets.Count == 1 && documents.ActivatedSection is ISheetSection && documents.ActivatedSection != sheets[0])
            {
                sheets.Add((Section)documents.ActivatedSection);
            }
            if (sheets.Count == 2)
            {
                int additions;
                int deletions;
                SheetComparer.Compare(sheets[0].FilePath, sheets[1].FilePath, out additions, out deletions);
                ComparisonResult result = new ComparisonResult(sheets[0].Title + " - " + sheets[1].Title, sheets[0].Href, additions, deletions);
                mResults.Add(result);
                Documents.RaiseComparison("SheetComparisonCreated", result);
            }
        }

        private void Delete(IComparisonResult result)
        {
            if (mResults.Remove(result))
            {
                if (CurrentResult == result)
                {
                    CurrentResult = null;
                    UpdateCommands(mInstance.Core);
                }
                Documents.RaiseComparison("SheetComparisonDeleted", result);
            }
        }

        private void Rename(ComparisonResult result, string name)
        {
            result.ComparisonName = name;
            Documents.RaiseComparison("SheetComparisonModified", result);
        }

        /// <summary>Shows or hides the differences of the kind in the comparison shown; raises SheetComparisonModified.</summary>
        private void ToggleDifferences(DifferenceType type)
        {
            DifferenceItem differences;
            if (CurrentResult != null && CurrentResult.Differences.TryGetValue(type, out differences))
            {
                differences.Visible = !differences.Visible;
                UpdateCommands(mInstance.Core);
                Documents.RaiseComparison("SheetComparisonModified", CurrentResult);
            }
        }
    }

    /// <summary>Shows and hides the legends of sheets; legends are shown until hidden.</summary>
    public class SheetLegendProcessor : ISheetLegendProcessor
    {
        private readonly HashSet<string> mHidden = new HashSet<string>();
        private readonly TakeoffEventManager mEvents;

        internal SheetLegendProcessor(TakeoffEventManager events)
        {
            mEvents = events;
        }

        /// <summary>Whether the legend of the sheet is shown.</summary>
        public bool GetLegendVisibility(string href)
        {
            return !mHidden.Contains(href);
        }

        /// <summary>Shows or hides the legends of the sheets; raises LegendVisibilityChanged.</summary>
        public void SetLegendVisibility(List<string> hrefs, bool visible)
        {
            foreach (string href in hrefs)
            {
                if (visible)
                {
                    mHidden.Remove(href);
                }
                else
                {
                    mHidden.Add(href);
                }
            }
            mEvents.RaiseLegendVisibilityChanged(new LegendVisibilityChangedEventArgs(hrefs, visible));
        }
    }
}
