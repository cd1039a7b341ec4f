using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>A behaviour that is applied to an object and released from it.</summary>
    public interface IFunctor<T>
    {
        /// <summary>Adds the behaviour to the object.</summary>
        void ApplyTo(T host);
        /// <summary>Takes the behaviour off the object.</summary>
        void ReleaseFrom(T host);
    }

    /// <summary>Shows and hides the legends of sheets.</summary>
    public interface ISheetLegendProcessor
    {
        /// <summary>Whether the legend of the sheet is shown.</summary>
        bool GetLegendVisibility(string href);
        /// <summary>Shows or hides the legends of the sheets; raises LegendVisibilityChanged.</summary>
        void SetLegendVisibility(List<string> hrefs, bool visible);
    }

    /// <summary>The viewer's tool that measures a length on the drawing to set a scale.</summary>
    public interface ICustomScaleTool
    {
        /// <summary>Raised when a measure is started.</summary>
        event EventHandler CustomScaleCreated;
        /// <summary>Raised when the measure changes, with the length in the tool data.</summary>
        event EventHandler CustomScaleModified;
        /// <summary>Whether the tool is active in the viewer.</summary>
        bool Enable { get; set; }
    }
}
