/*
 * Builds the form's tool palette by tying toolbar buttons to takeoff commands looked up by
 * identifier string. First, five tool groups (3D view, zoom, linear, area and backout) get the
 * takeoff instance and their radio buttons, each keyed by an identifier. Then every command is
 * fetched from the takeoff core and bound to its button. Standalone buttons get a click handler
 * that clears command state, checks the command and runs it. Group radio buttons are handed the
 * command and forward clicks to their own DoClick. Each command found is added to mToolCommands,
 * its button's enabled and pressed state is data-bound to the command, and the button is
 * registered with the hotkey manager.
 */
using System;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Drawing;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.Forms;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm
    {
        #region Initialization

        /// <summary>
        /// Works in two passes. The groups are filled first, and only then are commands resolved
        /// and bound. mTakeoffInstance and mHotkeyManager are dereferenced here, so both must be
        /// set before this runs. Every handler is attached with +=, so running this more than once
        /// would attach each handler again.
        /// </summary>
        private void InitializeToolPalette()
        {
            // Register all of the 3D view tools with the TakeoffInstance, so that they can access the 3D view object
            mTool3DView.SetTakeoffInstance(mTakeoffInstance);

            // Setup the Turntable tool
            mRadioButtonTurntable.SetIdentify(mToolTipController, Properties.Resources.STR_TURNTABLE);
            // The identifier passed to AddItem is the same string later passed to
            // GetCommandByIdentifier (TURNTABLE here). That shared string is what links this group
            // entry to the command resolved further down.
            mTool3DView.AddItem(
                "TURNTABLE",
                mRadioButtonTurntable);

            // Setup the Orbit tool
            mTool3DView.AddItem(
                "ORBIT",
                mRadioButtonOrbit);
            mRadioButtonOrbit.SetIdentify(mToolTipController, Properties.Resources.STR_ORBIT);

            // Enable all of the event handling to manage finding the current active command
            mTool3DView.Invoked += new EventHandler(mToolGroup_Invoked);
            // The 3D view group is the only group that also forwards DownChanged to
            // mTool_DownChanged. The zoom, linear, area and backout groups subscribe to Invoked
            // only.
            mTool3DView.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(mTool_DownChanged);


            // Register all of the zoom tools with the TakeoffInstance, so that they can access the 3D view object
            mToolZoom.SetTakeoffInstance(mTakeoffInstance);

            // Setup the Zoom tool
            mRadioButtonZoom.SetIdentify(mToolTipController, Properties.Resources.STR_ZOOM);
            // The zoom group holds ZOOM and ZOOMRECT. Of the two, only the ZOOM command is set
            // checked when the commands are bound below.
            mToolZoom.AddItem(
                "ZOOM",
                mRadioButtonZoom);

            // Setup the ZoomRect tool
            mToolZoom.AddItem(
                "ZOOMRECT",
                mRadioButtonZoomRect);
            mRadioButtonZoomRect.SetIdentify(mToolTipController, Properties.Resources.STR_ZOOMRECT);

            // Enable all of the event handling to manage finding the current active command
            mToolZoom.Invoked += new EventHandler(mToolGroup_Invoked);



            // Register all of the linear takeoff tools with the TakeoffInstance, so that they can access the 3D view object
            mToolLinearTakeoff.SetTakeoffInstance(mTakeoffInstance);

            // Setup the single-click linear takeoff tool
            mRadioButtonSingleClickLinearTakeoff.SetIdentify(mToolTipController, Properties.Resources.STR_TAKEOFFONECLICKLINEAR);
            // The linear group holds four items. The identifiers containing CIRCLE are attached to
            // the ellipse radio buttons, so the identifier and the field name use different shape
            // words for the same tool.
            mToolLinearTakeoff.AddItem(
                "TAKEOFFONECLICKLINEAR",
                mRadioButtonSingleClickLinearTakeoff);

            // Setup the polyline-based linear takeoff tool
            mToolLinearTakeoff.AddItem(
                "TAKEOFFPOLYLINELINEAR",
                mRadioButtonPolylineLinearTakeoff);
            mRadioButtonPolylineLinearTakeoff.SetIdentify(
                mToolTipController, Properties.Resources.STR_TAKEOFFPOLYLINELINEAR);

            // Setup the Rectangle Linear Takeoff tool
            mToolLinearTakeoff.AddItem(
                "TAKEOFFRECTANGLELINEAR",
                mRadioButtonRectangleLinearTakeoff);
            mRadioButtonRectangleLinearTakeoff.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFRECTANGLELINEAR);

            // Setup the Circle Linear Takeoff tool
            mToolLinearTakeoff.AddItem(
                "TAKEOFFCIRCLELINEAR",
                this.mRadioButtonEllipseLinearTakeoff);
            mRadioButtonEllipseLinearTakeoff.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFCIRCLELINEAR);

            // Enable all of the event handling to manage finding the current active command
            mToolLinearTakeoff.Invoked += new EventHandler(mToolGroup_Invoked);



            // Register all of the area takeoff tools with the TakeoffInstance, so that they can access the 3D view object
            mToolAreaTakeoff.SetTakeoffInstance(mTakeoffInstance);

            // Setup the polygon-based Area Takeoff tool
            mRadioButtonPolylineAreaTakeoff.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFPOLYLINEAREA);
            // The area group holds three items. Its polyline entry is the one whose command is set
            // checked at start further down.
            mToolAreaTakeoff.AddItem(
                "TAKEOFFPOLYLINEAREA",
                mRadioButtonPolylineAreaTakeoff);

            // Setup the Rectangle Area Takeoff tool
            mToolAreaTakeoff.AddItem(
                "TAKEOFFRECTANGLEAREA",
                mRadioButtonRectangleAreaTakeoff);
            mRadioButtonRectangleAreaTakeoff.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFRECTANGLEAREA);

            // Setup the Circle Area Takeoff tool
            mToolAreaTakeoff.AddItem(
                "TAKEOFFCIRCLEAREA",
                this.mRadioButtonEllipseAreaTakeoff);
            mRadioButtonEllipseAreaTakeoff.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFCIRCLEAREA);

            // Enable all of the event handling to manage finding the current active command
            mToolAreaTakeoff.Invoked += new EventHandler(mToolGroup_Invoked);



            // Register all of the subtract area tools with the TakeoffInstance, so that they can access the 3D view object
            mToolBackout.SetTakeoffInstance(mTakeoffInstance);

            // Setup the polygon-based Subtract Area tool
            mRadioButtonPolylineBackout.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFPOLYLINEBACKOUT);
            // The backout group holds four items, including a count entry. Count takeoff itself is
            // a standalone button and does not belong to any group.
            mToolBackout.AddItem(
                "TAKEOFFPOLYLINEBACKOUT",
                mRadioButtonPolylineBackout);

            // Setup the rectangle-based Subtract Area tool
            mToolBackout.AddItem(
                "TAKEOFFRECTANGLEBACKOUT",
                mRadioButtonRectangleBackout);
            mRadioButtonRectangleBackout.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFRECTANGLEBACKOUT);

            // Setup the ellipse-based Subtract Area tool
            mToolBackout.AddItem(
                "TAKEOFFCIRCLEBACKOUT",
                mRadioButtonEllipseBackout);
            mRadioButtonEllipseBackout.SetIdentify(mToolTipController,
                Properties.Resources.STR_TAKEOFFCIRCLEBACKOUT);

            // Setup the count-based Subtract tool
            mToolBackout.AddItem(
                "TAKEOFFCOUNTBACKOUT",
                mRadioButtonCountBackout);
            this.mRadioButtonCountBackout.SetIdentify(this.mToolTipController,
                Properties.Resources.STR_TAKEOFFCOUNTBACKOUT);

            // Enable all of the event handling to manage finding the current active command
            mToolBackout.Invoked += new EventHandler(mToolGroup_Invoked);


            // Hotkeys are initialized after every group has been filled and before any of the
            // BindBarButtonItem or AddChildButtonItem registrations below are made.
            this.InitializeToolHotkeys();


            // Each command is resolved by its identifier. When the lookup returns null, the whole
            // block is skipped, and the Select button is left with no click handler, no bindings,
            // no map entry and no hotkey.
            Autodesk.Takeoff.Common.ACommand selectCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SELECT");
            if (selectCommand != null)
            {
                // mToolCommands collects every command that was found, in the order this method
                // resolves them.
                mToolCommands.Add(selectCommand);

                // This is the standalone button pattern. The lambda captures this block's own
                // selectCommand local, so each button drives only its own command.
                this.mToolSelect.ItemClick += (c, e) =>
                {
                    // ClearCommandState runs first and Checked is set only after it. Anything the
                    // clear changes is therefore applied before this command is marked, and the
                    // command is already checked when Execute runs.
                    ClearCommandState();

                    selectCommand.Checked = true;
                    selectCommand.Execute();
                };
                // The button's Enabled follows the command's Enabled through the binding, so the
                // button is disabled whenever the command is.
                mToolSelect.DataBindings.Add("Enabled", selectCommand, "Enabled");
                // The button's Down follows the command's Checked, so whenever Checked changes on
                // the command, the button's pressed state changes with it through the binding.
                mToolSelect.DataBindings.Add("Down", selectCommand, "Checked");
                // DownChanged goes to the shared mTool_DownChanged handler, the same one the 3D
                // view group uses.
                mToolSelect.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                // Select and Pan are the only buttons this method stores in mToolButtonMap, under
                // the keys SELECTTOOL and PANTOOL.
                mToolButtonMap.Add("SELECTTOOL", mToolSelect);

                // Top-level buttons register with BindBarButtonItem under their own hotkey name.
                // Group radio buttons instead use AddChildButtonItem with their group's name.
                this.mHotkeyManager.BindBarButtonItem(this.mToolSelect, "Select");
            }


            // Pan follows the same standalone pattern as Select, including its entry in
            // mToolButtonMap.
            Autodesk.Takeoff.Common.ACommand panCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("PAN");
            if (panCommand != null)
            {
                mToolCommands.Add(panCommand);

                // Example trace of a click on Pan: ClearCommandState runs, then panCommand.Checked
                // becomes true, and the Down binding presses mToolPan, which raises DownChanged
                // into mTool_DownChanged. After that, panCommand.Execute runs.
                this.mToolPan.ItemClick += (c, e) =>
                {
                    ClearCommandState();

                    panCommand.Checked = true;
                    panCommand.Execute();
                };
                mToolPan.DataBindings.Add("Enabled", panCommand, "Enabled");
                mToolPan.DataBindings.Add("Down", panCommand, "Checked");
                mToolPan.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                mToolButtonMap.Add("PANTOOL", mToolPan);

                this.mHotkeyManager.BindBarButtonItem(this.mToolPan, "Pan");
            }


            // The zoom group button gets its Zoom hotkey before its children, and whether or not
            // the ZOOM or ZOOMRECT commands are found.
            this.mHotkeyManager.BindBarButtonItem(this.mToolZoom, "Zoom");

            // This is the radio button pattern. No ItemClick handler is attached; instead the
            // command is handed to the radio button, and clicks go through its own DoClick.
            Autodesk.Takeoff.Common.ACommand zoomCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ZOOM");
            if (zoomCommand != null)
            {
                mToolCommands.Add(zoomCommand);
                // Command and TakeoffFrom give the radio button the command it drives and a
                // reference to this form.
                mRadioButtonZoom.Command = zoomCommand;
                mRadioButtonZoom.TakeoffFrom = this;
                // Click is forwarded to the button's own DoClick, so what a click does is decided
                // inside the radio button class, not here.
                mRadioButtonZoom.Click += (c, e) => mRadioButtonZoom.DoClick();
                mRadioButtonZoom.DataBindings.Add("Enabled", zoomCommand, "Enabled");
                // The radio button's Checked is bound to the command's Checked, so the selection
                // shown in the group mirrors the command's state.
                mRadioButtonZoom.DataBindings.Add("Checked", zoomCommand, "Checked");
                // The radio button's Command_PropertyChanged also listens to the command,
                // alongside the two data bindings just added.
                zoomCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonZoom.Command_PropertyChanged);
                // Checked is set only after the bindings and the handler are attached, so any
                // change notification it raises reaches both. In each group only one item gets
                // this: ZOOM, TURNTABLE, TAKEOFFONECLICKLINEAR, TAKEOFFPOLYLINEAREA and
                // TAKEOFFPOLYLINEBACKOUT.
                zoomCommand.Checked = true;

                // The child registers under Zoom, the same hotkey name given to mToolZoom above.
                // That matching string is what groups child and parent in the hotkey manager.
                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonZoom, "Zoom");
            }

            // ZOOMRECT is wired the same way as ZOOM but is not set checked, which leaves ZOOM as
            // the group's starting choice.
            Autodesk.Takeoff.Common.ACommand zoomrectCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ZOOMRECT");
            if (zoomrectCommand != null)
            {
                mToolCommands.Add(zoomrectCommand);
                mRadioButtonZoomRect.Command = zoomrectCommand;
                mRadioButtonZoomRect.TakeoffFrom = this;
                mRadioButtonZoomRect.Click += (c, e) => mRadioButtonZoomRect.DoClick();
                mRadioButtonZoomRect.DataBindings.Add("Enabled", zoomrectCommand, "Enabled");
                mRadioButtonZoomRect.DataBindings.Add("Checked", zoomrectCommand, "Checked");
                zoomrectCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonZoomRect.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonZoomRect, "Zoom");
            }


            // The 3D view group is bound to its 3DView hotkey before its TURNTABLE and ORBIT
            // children.
            this.mHotkeyManager.BindBarButtonItem(this.mTool3DView, "3DView");
            
            Autodesk.Takeoff.Common.ACommand turntableCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TURNTABLE");
            if (turntableCommand != null)
            {
                mToolCommands.Add(turntableCommand);
                mRadioButtonTurntable.Command = turntableCommand;
                mRadioButtonTurntable.TakeoffFrom = this;
                mRadioButtonTurntable.Click += (c, e) => mRadioButtonTurntable.DoClick();
                mRadioButtonTurntable.DataBindings.Add("Enabled", turntableCommand, "Enabled");
                mRadioButtonTurntable.DataBindings.Add("Checked", turntableCommand, "Checked");
                turntableCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonTurntable.Command_PropertyChanged);
                // TURNTABLE is the 3D view group's item that starts out checked.
                turntableCommand.Checked = true;
                
                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonTurntable, "3DView");
            }

            // ORBIT is wired like TURNTABLE but starts unchecked.
            Autodesk.Takeoff.Common.ACommand orbitCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ORBIT");
            if (orbitCommand != null)
            {
                mToolCommands.Add(orbitCommand);
                mRadioButtonOrbit.Command = orbitCommand;
                mRadioButtonOrbit.TakeoffFrom = this;
                mRadioButtonOrbit.Click += (c, e) => mRadioButtonOrbit.DoClick();
                mRadioButtonOrbit.DataBindings.Add("Enabled", orbitCommand, "Enabled");
                mRadioButtonOrbit.DataBindings.Add("Checked", orbitCommand, "Checked");
                orbitCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonOrbit.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonOrbit, "3DView");
            }


            // Model takeoff, search takeoff and single-click auto takeoff are standalone buttons
            // using the ItemClick pattern, each with its own hotkey name.
            Autodesk.Takeoff.Common.ACommand modelTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("MODELTAKEOFF");
            if (modelTakeoffCommand != null)
            {
                mToolCommands.Add(modelTakeoffCommand);

                this.mToolModelTakeoff.ItemClick += (c, e) =>
                {
                    // Same order as the other standalone buttons: clear, then check, then execute.
                    this.ClearCommandState();

                    modelTakeoffCommand.Checked = true;
                    modelTakeoffCommand.Execute();
                };
                mToolModelTakeoff.DataBindings.Add("Enabled", modelTakeoffCommand, "Enabled");
                mToolModelTakeoff.DataBindings.Add("Down", modelTakeoffCommand, "Checked");
                mToolModelTakeoff.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolModelTakeoff, "ModelTakeoff");
            }


            // SEARCHTAKEOFF drives mToolSearchTakeoff in the same way, binding Enabled and Down to
            // the command.
            Autodesk.Takeoff.Common.ACommand searchTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SEARCHTAKEOFF");
            if (searchTakeoffCommand != null)
            {
                mToolCommands.Add(searchTakeoffCommand);

                this.mToolSearchTakeoff.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    searchTakeoffCommand.Checked = true;
                    searchTakeoffCommand.Execute();
                };
                mToolSearchTakeoff.DataBindings.Add("Enabled", searchTakeoffCommand, "Enabled");
                mToolSearchTakeoff.DataBindings.Add("Down", searchTakeoffCommand, "Checked");
                mToolSearchTakeoff.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolSearchTakeoff, "SearchTakeoff");
            }


            // SINGLECLICKAUTOTAKEOFF is a standalone button. It is separate from the single-click
            // linear item in the linear group.
            Autodesk.Takeoff.Common.ACommand singleClickAutoTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SINGLECLICKAUTOTAKEOFF");
            if (singleClickAutoTakeoffCommand != null)
            {
                mToolCommands.Add(singleClickAutoTakeoffCommand);

                this.mToolSingleClickAutoTakeoff.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    singleClickAutoTakeoffCommand.Checked = true;
                    singleClickAutoTakeoffCommand.Execute();
                };
                mToolSingleClickAutoTakeoff.DataBindings.Add("Enabled", singleClickAutoTakeoffCommand, "Enabled");
                mToolSingleClickAutoTakeoff.DataBindings.Add("Down", singleClickAutoTakeoffCommand, "Checked");
                mToolSingleClickAutoTakeoff.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolSingleClickAutoTakeoff, "SingleClickAutoTakeoff");
            }


            // All four linear children register below under the LinearTakeoff hotkey name bound
            // here.
            this.mHotkeyManager.BindBarButtonItem(this.mToolLinearTakeoff, "LinearTakeoff");

            // The variable is named linearTakeoffCommand but holds TAKEOFFONECLICKLINEAR. It is
            // the only linear item set checked at start.
            Autodesk.Takeoff.Common.ACommand linearTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFONECLICKLINEAR");
            if (linearTakeoffCommand != null)
            {
                mToolCommands.Add(linearTakeoffCommand);
                mRadioButtonSingleClickLinearTakeoff.Command = linearTakeoffCommand;
                mRadioButtonSingleClickLinearTakeoff.TakeoffFrom = this;
                mRadioButtonSingleClickLinearTakeoff.Click += (c, e) => mRadioButtonSingleClickLinearTakeoff.DoClick();
                mRadioButtonSingleClickLinearTakeoff.DataBindings.Add("Enabled", linearTakeoffCommand, "Enabled");
                mRadioButtonSingleClickLinearTakeoff.DataBindings.Add("Checked", linearTakeoffCommand, "Checked");
                linearTakeoffCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonSingleClickLinearTakeoff.Command_PropertyChanged);
                linearTakeoffCommand.Checked = true;

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonSingleClickLinearTakeoff, "LinearTakeoff");
            }

            // The polyline, rectangle and ellipse linear items follow the same radio pattern but
            // do not set Checked.
            Autodesk.Takeoff.Common.ACommand polylineCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINELINEAR");
            if (polylineCommand != null)
            {
                mToolCommands.Add(polylineCommand);
                mRadioButtonPolylineLinearTakeoff.Command = polylineCommand;
                mRadioButtonPolylineLinearTakeoff.TakeoffFrom = this;
                mRadioButtonPolylineLinearTakeoff.Click += (c, e) => mRadioButtonPolylineLinearTakeoff.DoClick();
                mRadioButtonPolylineLinearTakeoff.DataBindings.Add("Enabled", polylineCommand, "Enabled");
                mRadioButtonPolylineLinearTakeoff.DataBindings.Add("Checked", polylineCommand, "Checked");
                polylineCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonPolylineLinearTakeoff.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonPolylineLinearTakeoff, "LinearTakeoff");
            }

            Autodesk.Takeoff.Common.ACommand rectangleLinearTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLELINEAR");
            if (rectangleLinearTakeoffCommand != null)
            {
                mToolCommands.Add(rectangleLinearTakeoffCommand);
                mRadioButtonRectangleLinearTakeoff.Command = rectangleLinearTakeoffCommand;
                mRadioButtonRectangleLinearTakeoff.TakeoffFrom = this;
                mRadioButtonRectangleLinearTakeoff.Click += (c, e) => mRadioButtonRectangleLinearTakeoff.DoClick();
                mRadioButtonRectangleLinearTakeoff.DataBindings.Add("Enabled", rectangleLinearTakeoffCommand, "Enabled");
                mRadioButtonRectangleLinearTakeoff.DataBindings.Add("Checked", rectangleLinearTakeoffCommand, "Checked");
                rectangleLinearTakeoffCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonRectangleLinearTakeoff.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonRectangleLinearTakeoff, "LinearTakeoff");
            }

            // TAKEOFFCIRCLELINEAR is bound to the ellipse radio button, the same pairing made by
            // the AddItem call at the top.
            Autodesk.Takeoff.Common.ACommand ellipseLinearTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLELINEAR");
            if (ellipseLinearTakeoffCommand != null)
            {
                mToolCommands.Add(ellipseLinearTakeoffCommand);
                mRadioButtonEllipseLinearTakeoff.Command = ellipseLinearTakeoffCommand;
                mRadioButtonEllipseLinearTakeoff.TakeoffFrom = this;
                mRadioButtonEllipseLinearTakeoff.Click += (c, e) => mRadioButtonEllipseLinearTakeoff.DoClick();
                mRadioButtonEllipseLinearTakeoff.DataBindings.Add("Enabled", ellipseLinearTakeoffCommand, "Enabled");
                mRadioButtonEllipseLinearTakeoff.DataBindings.Add("Checked", ellipseLinearTakeoffCommand, "Checked");
                ellipseLinearTakeoffCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonEllipseLinearTakeoff.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonEllipseLinearTakeoff, "LinearTakeoff");
            }


            // The area group's three children register under AreaTakeoff, with polyline checked at
            // start.
            this.mHotkeyManager.BindBarButtonItem(this.mToolAreaTakeoff, "AreaTakeoff");

            Autodesk.Takeoff.Common.ACommand polylineAreaCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINEAREA");
            if (polylineAreaCommand != null)
            {
                mToolCommands.Add(polylineAreaCommand);
                mRadioButtonPolylineAreaTakeoff.Command = polylineAreaCommand;
                mRadioButtonPolylineAreaTakeoff.TakeoffFrom = this;
                mRadioButtonPolylineAreaTakeoff.Click += (c, e) => mRadioButtonPolylineAreaTakeoff.DoClick();
                mRadioButtonPolylineAreaTakeoff.DataBindings.Add("Enabled", polylineAreaCommand, "Enabled");
                mRadioButtonPolylineAreaTakeoff.DataBindings.Add("Checked", polylineAreaCommand, "Checked");
                polylineAreaCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonPolylineAreaTakeoff.Command_PropertyChanged);
                // Polyline is the area group's starting choice. Rectangle and ellipse below are
                // left unchecked.
                polylineAreaCommand.Checked = true;

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonPolylineAreaTakeoff, "AreaTakeoff");
            }
            
            Autodesk.Takeoff.Common.ACommand rectangleAreaCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLEAREA");
            if (rectangleAreaCommand != null)
            {
                mToolCommands.Add(rectangleAreaCommand);
                mRadioButtonRectangleAreaTakeoff.Command = rectangleAreaCommand;
                mRadioButtonRectangleAreaTakeoff.TakeoffFrom = this;
                mRadioButtonRectangleAreaTakeoff.Click += (c, e) => mRadioButtonRectangleAreaTakeoff.DoClick();
                mRadioButtonRectangleAreaTakeoff.DataBindings.Add("Enabled", rectangleAreaCommand, "Enabled");
                mRadioButtonRectangleAreaTakeoff.DataBindings.Add("Checked", rectangleAreaCommand, "Checked");
                rectangleAreaCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonRectangleAreaTakeoff.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonRectangleAreaTakeoff, "AreaTakeoff");
            }

            Autodesk.Takeoff.Common.ACommand ellipseAreaCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLEAREA");
            if (ellipseAreaCommand != null)
            {
                mToolCommands.Add(ellipseAreaCommand);
                mRadioButtonEllipseAreaTakeoff.Command = ellipseAreaCommand;
                mRadioButtonEllipseAreaTakeoff.TakeoffFrom = this;
                mRadioButtonEllipseAreaTakeoff.Click += (c, e) => mRadioButtonEllipseAreaTakeoff.DoClick();
                mRadioButtonEllipseAreaTakeoff.DataBindings.Add("Enabled", ellipseAreaCommand, "Enabled");
                mRadioButtonEllipseAreaTakeoff.DataBindings.Add("Checked", ellipseAreaCommand, "Checked");
                ellipseAreaCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonEllipseAreaTakeoff.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonEllipseAreaTakeoff, "AreaTakeoff");
            }

            // Count takeoff is a standalone button with its own CountTakeoff hotkey. Count backout
            // below is instead a child of the backout group.
            Autodesk.Takeoff.Common.ACommand countTakeoffCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCOUNT");
            if (countTakeoffCommand != null)
            {
                mToolCommands.Add(countTakeoffCommand);

                this.mToolCountTakeoff.ItemClick += (c, e) =>
                {
                    ClearCommandState();

                    countTakeoffCommand.Checked = true;
                    countTakeoffCommand.Execute();
                };
                mToolCountTakeoff.DataBindings.Add("Enabled", countTakeoffCommand, "Enabled");
                mToolCountTakeoff.DataBindings.Add("Down", countTakeoffCommand, "Checked");
                mToolCountTakeoff.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolCountTakeoff, "CountTakeoff");
            }


            // The backout group's four children register under Backout, with the polyline item
            // checked at start.
            this.mHotkeyManager.BindBarButtonItem(this.mToolBackout, "Backout");

            Autodesk.Takeoff.Common.ACommand polylineBackoutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINEBACKOUT");
            if (polylineBackoutCommand != null)
            {
                mToolCommands.Add(polylineBackoutCommand);
                mRadioButtonPolylineBackout.Command = polylineBackoutCommand;
                mRadioButtonPolylineBackout.TakeoffFrom = this;
                mRadioButtonPolylineBackout.Click += (c, e) => mRadioButtonPolylineBackout.DoClick();
                mRadioButtonPolylineBackout.DataBindings.Add("Enabled", polylineBackoutCommand, "Enabled");
                mRadioButtonPolylineBackout.DataBindings.Add("Checked", polylineBackoutCommand, "Checked");
                polylineBackoutCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonPolylineBackout.Command_PropertyChanged);
                // Polyline backout is the only backout item set checked.
                polylineBackoutCommand.Checked = true;

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonPolylineBackout, "Backout");
            }

            Autodesk.Takeoff.Common.ACommand rectangleBackoutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLEBACKOUT");
            if (rectangleBackoutCommand != null)
            {
                mToolCommands.Add(rectangleBackoutCommand);
                mRadioButtonRectangleBackout.Command = rectangleBackoutCommand;
                mRadioButtonRectangleBackout.TakeoffFrom = this;
                mRadioButtonRectangleBackout.Click += (c, e) => mRadioButtonRectangleBackout.DoClick();
                mRadioButtonRectangleBackout.DataBindings.Add("Enabled", rectangleBackoutCommand, "Enabled");
                mRadioButtonRectangleBackout.DataBindings.Add("Checked", rectangleBackoutCommand, "Checked");
                rectangleBackoutCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonRectangleBackout.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonRectangleBackout, "Backout");
            }

            Autodesk.Takeoff.Common.ACommand ellipseBackoutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLEBACKOUT");
            if (ellipseBackoutCommand != null)
            {
                mToolCommands.Add(ellipseBackoutCommand);
                mRadioButtonEllipseBackout.Command = ellipseBackoutCommand;
                mRadioButtonEllipseBackout.TakeoffFrom = this;
                mRadioButtonEllipseBackout.Click += (c, e) => mRadioButtonEllipseBackout.DoClick();
                mRadioButtonEllipseBackout.DataBindings.Add("Enabled", ellipseBackoutCommand, "Enabled");
                mRadioButtonEllipseBackout.DataBindings.Add("Checked", ellipseBackoutCommand, "Checked");
                ellipseBackoutCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonEllipseBackout.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonEllipseBackout, "Backout");
            }

            // Count backout uses the radio pattern and joins the Backout hotkey group, unlike
            // count takeoff, which is a standalone button.
            Autodesk.Takeoff.Common.ACommand countBackoutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCOUNTBACKOUT");
            if (countBackoutCommand != null)
            {
                mToolCommands.Add(countBackoutCommand);
                mRadioButtonCountBackout.Command = countBackoutCommand;
                mRadioButtonCountBackout.TakeoffFrom = this;
                mRadioButtonCountBackout.Click += (c, e) => mRadioButtonCountBackout.DoClick();
                mRadioButtonCountBackout.DataBindings.Add("Enabled", countBackoutCommand, "Enabled");
                mRadioButtonCountBackout.DataBindings.Add("Checked", countBackoutCommand, "Checked");
                countBackoutCommand.PropertyChanged += new PropertyChangedEventHandler(mRadioButtonCountBackout.Command_PropertyChanged);

                this.mHotkeyManager.AddChildButtonItem(this.mRadioButtonCountBackout, "Backout");
            }

            // SHAPELINE drives the Shape button. Its hotkey is named Shape even though the command
            // identifier names a line.
            Autodesk.Takeoff.Common.ACommand lineCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPELINE");
            if (lineCommand != null)
            {
                mToolCommands.Add(lineCommand);

                this.mToolShape.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    lineCommand.Checked = true;
                    lineCommand.Execute();
                };
                mToolShape.DataBindings.Add("Enabled", lineCommand, "Enabled");
                mToolShape.DataBindings.Add("Down", lineCommand, "Checked");
                mToolShape.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolShape, "Shape");
            }


            // Text, callout and stamp finish the palette, all using the standalone ItemClick
            // pattern.
            Autodesk.Takeoff.Common.ACommand textCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TEXTTOOL");
            if (textCommand != null)
            {
                mToolCommands.Add(textCommand);

                this.mToolText.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    textCommand.Checked = true;
                    textCommand.Execute();
                };
                mToolText.DataBindings.Add("Enabled", textCommand, "Enabled");
                mToolText.DataBindings.Add("Down", textCommand, "Checked");
                mToolText.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolText, "Text");
            }


            // The callout button resolves the identifier CALLOUT1.
            Autodesk.Takeoff.Common.ACommand calloutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("CALLOUT1");
            if (calloutCommand != null)
            {
                mToolCommands.Add(calloutCommand);

                this.mToolCallout.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    calloutCommand.Checked = true;
                    calloutCommand.Execute();
                };
                mToolCallout.DataBindings.Add("Enabled", calloutCommand, "Enabled");
                mToolCallout.DataBindings.Add("Down", calloutCommand, "Checked");
                mToolCallout.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolCallout, "Callout");
            }


            // The stamp button resolves STAMP1. It is the last command bound here, so after this
            // block mToolCommands holds every command found in this method.
            Autodesk.Takeoff.Common.ACommand stampCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("STAMP1");
            if (stampCommand != null)
            {
                mToolCommands.Add(stampCommand);

                this.mToolStamp.ItemClick += (c, e) =>
                {
                    this.ClearCommandState();

                    stampCommand.Checked = true;
                    stampCommand.Execute();
                };
                mToolStamp.DataBindings.Add("Enabled", stampCommand, "Enabled");
                mToolStamp.DataBindings.Add("Down", stampCommand, "Checked");
                mToolStamp.DownChanged += new ItemClickEventHandler(mTool_DownChanged);

                this.mHotkeyManager.BindBarButtonItem(this.mToolStamp, "Stamp");
            }

        }

        #endregion
    }
}
