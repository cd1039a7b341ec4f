using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    /// <summary>What a comparison of two sheets found: the differences of each kind.</summary>
    public interface IComparisonResult
    {
        /// <summary>The name shown for the comparison.</summary>
        string ComparisonName { get; }
        /// <summary>When the sheets were compared.</summary>
        DateTime CompareTime { get; }
        /// <summary>The differences by kind; a kind is missing when the comparison did not look for it.</summary>
        IDictionary<DifferenceType, DifferenceItem> Differences { get; }
        /// <summary>The address of the sheet the comparison is shown under.</summary>
        string SourceSectionHref { get; }
    }

    /// <summary>The kinds of difference between two sheets.</summary>
    public enum DifferenceType
    {
        /// <summary>What the second sheet has and the first lacks.</summary>
        Added,
        /// <summary>What the first sheet has and the second lacks.</summary>
        Deleted
    }

    /// <summary>The differences of one kind: how many, and whether they are shown.</summary>
    public class DifferenceItem
    {
        /// <summary>Creates the differences of a kind, shown.</summary>
        public DifferenceItem(int differenceNumber)
        {
            DifferenceNumber = differenceNumber;
            Visible = true;
        }

        /// <summary>The number of differences.</summary>
        public int DifferenceNumber { get; private set; }
        /// <summary>Whether the differences are shown on the sheet.</summary>
        public bool Visible { get; set; }
    }

    /// <summary>The comparisons of the open project and the one shown.</summary>
    public interface ICompareProcessor
    {
        /// <summary>The comparison shown; null when none is.</summary>
        IComparisonResult CurrentResult { get; }
    }
}
