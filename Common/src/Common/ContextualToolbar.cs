using System;

namespace Autodesk.Takeoff.Common
{
    /// <summary>The controls of the contextual toolbar, through which the tools show and take their options.</summary>
    public enum ContextualToolbarControlIdentify
    {
        /// <summary>The zoom of the viewer.</summary>
        Zoom,
        /// <summary>The offset along X.</summary>
        OffsetX,
        /// <summary>The offset along Y.</summary>
        OffsetY,
        /// <summary>The offset along Z.</summary>
        OffsetZ,
        /// <summary>The height.</summary>
        Height,
        /// <summary>The depth.</summary>
        Depth,
        /// <summary>The width.</summary>
        Width,
        /// <summary>The angle.</summary>
        Angle,
        /// <summary>The layers of the members.</summary>
        MemberLayers,
        /// <summary>The height taken off.</summary>
        TakeoffHeight,
        /// <summary>The layers that follow the members.</summary>
        SlaveLayers,
        /// <summary>The layers of the plan.</summary>
        PlanLayers,
        /// <summary>What the quantities are calculated in.</summary>
        CalculationContext,
        /// <summary>Whether what lies above the finished floor level is left out.</summary>
        IgnoreAboveFFL,
        /// <summary>Whether what lies below the finished floor level is left out.</summary>
        IgnoreBelowFFL,
        /// <summary>Whether whole members are intersected.</summary>
        IntersectWholeMember,
        /// <summary>Sets a cutout.</summary>
        SetCutout,
        /// <summary>Adds a cutout.</summary>
        AddCutout,
        /// <summary>Removes a cutout.</summary>
        RemoveCutout,
        /// <summary>The text of the selected item.</summary>
        SelectedItemText,
        /// <summary>The text of a callout.</summary>
        CalloutText,
        /// <summary>The angle a line starts at.</summary>
        LineStartAngle,
        /// <summary>The tool a single click takes off with.</summary>
        TakeoffTool,
        /// <summary>A polyline drawn by two points a segment.</summary>
        TwoPointPolyline,
        /// <summary>A polyline drawn by three points a segment.</summary>
        ThreePointPolyline,
        /// <summary>A rectangle drawn by two corners.</summary>
        TwoPointRectangle,
        /// <summary>A rectangle drawn by three corners.</summary>
        ThreePointRectangle,
        /// <summary>An area polyline drawn by two points a segment.</summary>
        TwoPointAreaPolyline,
        /// <summary>An area polyline drawn by three points a segment.</summary>
        ThreePointAreaPolyline,
        /// <summary>Backs out along a line.</summary>
        LineBackOut,
        /// <summary>Backs out at a point.</summary>
        PointBackOut,
        /// <summary>The header of the yardage options.</summary>
        YardageHeaderEdit,
        /// <summary>The image of the yardage options.</summary>
        YardageHeaderImg,
        /// <summary>The filter of the items.</summary>
        ItemsFilterEdit,
        /// <summary>The image of the filter of the items.</summary>
        ItemsFilterImg,
        /// <summary>The colour of a class.</summary>
        ClassColorControl,
        /// <summary>The image of the colour of a class.</summary>
        ClassColorControlImg,
        /// <summary>The header of the wall options.</summary>
        WallHeaderEdit,
        /// <summary>A wall drawn along its centre line.</summary>
        WallCentralImg,
        /// <summary>A wall drawn as one continuous line.</summary>
        WallContinuousImg,
        /// <summary>The fill colour.</summary>
        FillColor,
        /// <summary>The line colour.</summary>
        LineColor,
        /// <summary>The width of lines.</summary>
        StrokeWidth,
        /// <summary>Whether there is no fill.</summary>
        FillColorEnabled,
        /// <summary>Whether there is no border.</summary>
        BorderColorEnabled,
        /// <summary>The opacity of the fill.</summary>
        FillColorOpacity,
        /// <summary>The colour of text.</summary>
        TextColor,
        /// <summary>The size of the text of callouts.</summary>
        CalloutTextSize,
        /// <summary>The stamp.</summary>
        StrokeStyle,
        /// <summary>The symbol of a callout.</summary>
        CalloutLabelPosition,
        /// <summary>The quantities a legend shows.</summary>
        LegendShowQtyType,
        /// <summary>The labels of a legend.</summary>
        LegendLabelStyle,
        /// <summary>The kind of shape.</summary>
        ShapeLineKind,
        /// <summary>Where the labels of automatic takeoff go.</summary>
        AutoTakeoffLabelPosition,
        /// <summary>What a single click takes off.</summary>
        SingleClickOption,
        /// <summary>The colour of an item.</summary>
        ItemColor,
        /// <summary>The opacity of an item.</summary>
        ItemColorOpacity,
        /// <summary>The hatch.</summary>
        Hatch,
        /// <summary>The scale of the hatch.</summary>
        Scale,
        /// <summary>Linear takeoff draws lines.</summary>
        LinearLineMode,
        /// <summary>Linear takeoff draws arcs.</summary>
        LinearArcMode,
        /// <summary>Linear takeoff draws one segment.</summary>
        LinearSingleSegment,
        /// <summary>Linear takeoff draws many segments.</summary>
        LinearMultipleSegment,
        /// <summary>Area takeoff draws lines.</summary>
        AreaLineMode,
        /// <summary>Area takeoff draws arcs.</summary>
        AreaArcMode,
        /// <summary>Polyline backout draws lines.</summary>
        PolylineBackoutLineMode,
        /// <summary>Polyline backout draws arcs.</summary>
        PolylineBackoutArcMode,
        /// <summary>The symbol of a count.</summary>
        CountSymbol,
        /// <summary>The size of the symbol of a count.</summary>
        CountSymbolSize
    }

    /// <summary>A change the active tool asks of the contextual toolbar.</summary>
    public class ToolbarFormat : EventArgs
    {
        /// <summary>What is changed.</summary>
        public enum FormatIdentify
        {
            /// <summary>The zoom shown changes.</summary>
            ZoomPercentage,
            /// <summary>A control is shown or hidden (the value is a bool).</summary>
            Visable,
            /// <summary>A control is enabled or disabled (the value is a bool).</summary>
            Enabled,
            /// <summary>A control shows a value.</summary>
            Value,
            /// <summary>The caption of the toolbar changes (the value is a string).</summary>
            Caption,
            /// <summary>All controls are hidden.</summary>
            HideAll,
            /// <summary>All controls are shown.</summary>
            ShowAll
        }

        /// <summary>Creates the change.</summary>
        public ToolbarFormat(FormatIdentify identify, ContextualToolbarControlIdentify controlIdentify, object value)
        {
            Identify = identify;
            ControlIdentify = controlIdentify;
            Value = value;
        }

        /// <summary>What is changed.</summary>
        public FormatIdentify Identify { get; private set; }

        /// <summary>The control changed.</summary>
        public ContextualToolbarControlIdentify ControlIdentify { get; private set; }

        /// <summary>The value of the change.</summary>
        public object Value { get; private set; }
    }

    /// <summary>A value the user gave in a control of the contextual toolbar.</summary>
    public class ItemValueChangeEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ItemValueChangeEventArgs(ContextualToolbarControlIdentify identify, object value)
        {
            Identify = identify;
            Value = value;
        }

        /// <summary>The control.</summary>
        public ContextualToolbarControlIdentify Identify { get; private set; }

        /// <summary>The value.</summary>
        public object Value { get; private set; }
    }

    /// <summary>The hatch of an area: its pattern, passed on as it is.</summary>
    public interface ITakeoffHatchData
    {
    }
}

namespace Autodesk.Takeoff.Calculate
{
    /// <summary>What a single click takes off: all objects of the clicked one's family, or the selection.</summary>
    public enum SingleClickAutoTakeoffOption
    {
        /// <summary>The objects of the family.</summary>
        TAKEOFFBYFAMILY,
        /// <summary>The selected objects.</summary>
        TAKEOFFBYSELECTION
    }
}
