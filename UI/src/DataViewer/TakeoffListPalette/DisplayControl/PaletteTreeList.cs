/*
 * Shows takeoff entities in a DevExpress tree list with custom painting, slow-click editing, drag
 * and drop, and per-row visibility and lock boxes. Painting an entity row's indicator caches the
 * box rectangles and tip texts in the node's Tag, where the hover, click and focus handlers
 * hit-test them. Editing flows from OnMouseDown through EditNodeValue, ShowingEditor and
 * CustomNodeCellEdit; results leave as CellValueChanged or as events raised when a combo closes. A
 * drag begins in MouseMove, OnDragOver picks mInsertPosition and the marker that OnPaint draws,
 * and OnDragDrop raises DragDropItemAssigned or defers to the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Calculate.RelatedFormulaBinding;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.FormulaEditor;
using Autodesk.Takeoff.Common.Interfaces.Helpers;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.QuantityToolTip;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Sort;
using Autodesk.Takeoff.UI.Data.Command;
using Autodesk.Takeoff.UI.Dialog.DialogModel;
using Autodesk.Takeoff.UI.Properties;
using Autodesk.Takeoff.UI.TreeList;
using Autodesk.Takeoff.UI.Navigation;
using Autodesk.Takeoff.UI.DataViewer.Visualization.Dialog.DialogController;
using Autodesk.Takeoff.Utilities.AutoTakeoffUtilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Data;
using SortItem = Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Sort.SortItem;
using System.Resources;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Interface;
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl
{
 /// <summary>
 /// Most state lives in fields shared between event handlers. The drag fields are filled in
 /// OnMouseDown and OnDragOver and read in OnDragDrop and OnPaint. The slow-click fields link
 /// OnSelectionChanged, OnMouseClick, OnMouseDown and the timer tick. Per-row box clicks and type
 /// or mapping choices are not written to the entities here; they are reported through the public
 /// events.
 /// </summary>
 public class PaletteTreeList : ACommonTreeList
 {
  #region Private class
  /// <summary>
  /// Carries one indicator box's hit rectangle, tooltip text and tooltip position.
  /// CustomDrawNodeIndicator rewrites all three on each paint of the row, and
  /// PaletteTreeList_MouseHover reads them back to choose a tip, so the values are only as current
  /// as that row's last paint.
  /// </summary>
  private class ToolTipHelper
  {
   private Point mToolTipLocation;
   private Rectangle mRectangle;
   private string mToolTipText;

   public ToolTipHelper()
   {
    
   }

   public Rectangle Rectangle
   {
    get
    {
     return mRectangle;
    }
    set
    {
     mRectangle = value;
    }
   }

   public string ToolTipText
   {
    get
    {
     return mToolTipText;
    }
    set
    {
     mToolTipText = value;
    }
   }

   /// <summary>
   /// The point is in this control's client coordinates, because MouseHover passes it to
   /// ToolTip.Show together with this control as the owning window.
   /// </summary>
   public Point ToolTipLoacation
   {
    get
    {
     return mToolTipLocation;
    }
    set
    {
     mToolTipLocation = value;
    }
   }
  }


  /// <summary>
  /// Per-row cache stored in TreeListNode.Tag. It does not exist until the row's indicator has been
  /// painted once. The hover, click and BeforeFocusNode handlers treat a missing instance, or
  /// missing helpers, as nothing to hit.
  /// </summary>
  private class NodeExtraProperties
  {
   private Rectangle mIndicatorBounds;

   private ToolTipHelper mShowBoxToolTipHelper;

   private ToolTipHelper mLockBoxToolTipHelper;

   public NodeExtraProperties()
   {
    
   }


   /// <summary>
   /// The rectangle lives inside the tooltip helper. Assigning it while the helper is null is
   /// silently dropped, and reading it then yields Rectangle.Empty, which contains no point. For
   /// this reason CustomDrawNodeIndicator creates both helpers before it assigns the rectangles.
   /// </summary>
   public Rectangle ShowRectangle
   {
    get
    {
     if (mShowBoxToolTipHelper != null)
     {
      return mShowBoxToolTipHelper.Rectangle;
     }
     return Rectangle.Empty;
    }
    set
    {
     if (mShowBoxToolTipHelper != null)
     {
      mShowBoxToolTipHelper.Rectangle = value;
     }
    }
   }

   public Rectangle LockRectangle
   {
    get
    {
     if (mLockBoxToolTipHelper != null)
     {
      return mLockBoxToolTipHelper.Rectangle;
     }
     return Rectangle.Empty;
    }
    set
    {
     if (mLockBoxToolTipHelper != null)
     {
      mLockBoxToolTipHelper.Rectangle = value;
     }
    }
   }

   /// <summary>
   /// Whole indicator cell of the row as last painted. It keeps presses on the two boxes from
   /// moving focus (BeforeFocusNode), makes OnMouseDown restore the earlier selection, and makes
   /// OnMouseClick ignore right-clicks there.
   /// </summary>
   public Rectangle IndicatorBounds
   {
    get
    {
     return mIndicatorBounds;
    }
    set
    {
     mIndicatorBounds = value;
    }
   }

   public ToolTipHelper ShowBoxToolTipHelper
   {
    get
    {
     return mShowBoxToolTipHelper;
    }
    set
    {
     mShowBoxToolTipHelper = value;
    }
   }

   public ToolTipHelper LockBoxToolTipHelper
   {
    get
    {
     return mLockBoxToolTipHelper;
    }
    set
    {
     mLockBoxToolTipHelper = value;
    }
   }

  }

  #endregion

  private const int mImgGap       = 2;
  private const int mImgGapHeight = 2;
  private const int mImgWidth     = 15;

  /// <summary>
  /// Bounds of the element hit by the last mouse-down on a selected node. ReadyToDrag starts a drag
  /// only after a left-button move leaves this rectangle. Rectangle.Empty, set when the press did
  /// not land on a selected node, turns dragging off.
  /// </summary>
  private Rectangle mHitInfoBounds;
  /// <summary>
  /// Nodes being dragged. GetSelectedParents limits them to selected nodes that have no selected
  /// ancestor, so a subtree moves once. The same list object is put into the drag data and is read
  /// again in OnDragOver and OnDragDrop.
  /// </summary>
  private List<TreeListNode> mDragNodeSource;
  /// <summary>
  /// Row under the pointer during OnDragOver, or the first or last top-level row when the pointer
  /// is over no row. SetDragDropProperties turns it and mInsertPosition into mDropNodeParent and
  /// mDropNodePrevious.
  /// </summary>
  private TreeListNode mDragNodeDestination;
  private TreeListNode mDropNodePrevious;
  /// <summary>
  /// Where the drop would go. It is recomputed on every OnDragOver from the pointer's band within
  /// the row, and OnDragDrop branches on it.
  /// </summary>
  private InsertPosition mInsertPosition;
  private TreeListNode mDropNodeParent;
  /// <summary>
  /// Header boxes that act on the whole tree through mRootTakeoffEntity. Their rectangles and
  /// PictureBox positions are recomputed on every header paint.
  /// </summary>
  private Rectangle mAllVisibleRectangle;
  private PictureBox mAllVisiblePicBox;
  private Rectangle mAllLockedRectangle;
  private PictureBox mAllLockedPicBox;
  /// <summary>
  /// Fires one double-click interval after a click on an already selected text cell and opens the
  /// editor. A real double-click, a focus change, or a new press off a selected row disables it
  /// first.
  /// </summary>
  private Timer mSlowDblClickTimer;
  private TreeListNode mNodeForEdit;
  /// <summary>
  /// Time of the last selection change. EditNodeValue schedules a slow-click edit only when more
  /// than DoubleClickTime has passed since then. DateTime.MaxValue, stored for an empty selection,
  /// makes the difference negative. With a 500 ms interval, a click 800 ms after the row was
  /// selected schedules the editor, while a click after 300 ms does not.
  /// </summary>
  private DateTime mFirstClickTime;
  /// <summary>
  /// Data area of the client rectangle, right of the indicator column and below the header,
  /// recomputed in OnMouseClick. OnMouseDown starts editing only for presses inside it, so before
  /// the first click it is empty and no press starts editing. With a 300 by 200 client area,
  /// IndicatorWidth 38 and a 22-pixel header, it is (38, 22, 262, 178).
  /// </summary>
  private Rectangle mDblClickBounds;
  private ToolTip mToolTipForCheckBoxes;
  /// <summary>
  /// While true, OnPaint draws the drop marker at mDragDropLocation with mDragDropSize.
  /// </summary>
  private bool mIsDragingOver;
  /// <summary>
  /// Last MouseMove location. OnDragOver seeds the marker position with it, then replaces Y for the
  /// chosen insert position.
  /// </summary>
  private Point mMousePosition;
  private Size mDragDropSize;
  private Point mDragDropLocation;
  /// <summary>
  /// Bounds of the last row the drag passed over. When the pointer is past every row, the marker
  /// for InsertAsLastOfAll is placed half a row below it.
  /// </summary>
  private Rectangle mLastDragOverNodeBounds;
  /// <summary>
  /// Collapsed parent under the pointer during a drag. DragDropExpandTimer_Tick expands it only if
  /// the pointer is still over the same node when the timer fires.
  /// </summary>
  private TreeListNode mNodeToExpand;
  /// <summary>
  /// Point where the last hover tip was handled. A MouseHover at the same point returns early, so
  /// the tip is not shown twice.
  /// </summary>
  private Point mLastHoverPoint;
  /// <summary>
  /// Cell values captured by PaletteTreeList_ShowingEditor before a WBS or Description edit. They
  /// are written back into the editor when validation rejects or discards the input.
  /// </summary>
  private object mOldDescriptionValue;
  private object mOldWBSValue;
  /// <summary>
  /// TopVisibleNodeIndex saved by BeginUpdateAndSort and restored by EndUpdateAndSort, so sorting
  /// does not scroll the list.
  /// </summary>
  private int mOldTopLevelIndex;
  /// <summary>
  /// Entities drawn with the marquee in the Description and Remarks cells. They are set through
  /// CopiedEntities, which also switches the marquee painter on or off.
  /// </summary>
  private IList<ITakeoffEntity> mCopiedEntities;
  /// <summary>
  /// Starts true and is set false by every key press in an active editor. Nothing in this class
  /// sets it back.
  /// </summary>
  public bool mCanMove;
  /// <summary>
  /// Entity standing for the whole tree. Its Locked and Visible flags choose the header box images,
  /// the header boxes ask to toggle it, and GetDroppedParent uses it as the parent for top-level
  /// drops.
  /// </summary>
  private ITakeoffEntity mRootTakeoffEntity;
  private TakeoffToolTip mQuantityToolTip;
  /// <summary>
  /// Link image drawn in the Assigned cell of assigned items. The constructor makes white
  /// transparent so the cell background shows through.
  /// </summary>
  private Bitmap mAssignedBmp;
  private MarqueePainter mMarqueePainter;

  /// <summary>
  /// One-shot delay before a collapsed node under a drag is expanded. OnGiveFeedback starts it and
  /// its own tick stops it.
  /// </summary>
  private Timer mDragDropExpandTimer = new Timer();
  /// <summary>
  /// Box images drawn in the indicator column and the header. The unlocked and hidden states use
  /// the same unchecked image resource.
  /// </summary>
  private Image mImgeLocked = Resources.IMG_TLP_LOCKED;
  private Image mImgeUnLocked = Resources.IMG_TLP_UNCHECKED;
  private Image mImgeShow = Resources.IMG_TLP_VISIBLE;
  private Image mImgeUnShow = Resources.IMG_TLP_UNCHECKED;
  /// <summary>
  /// Visible index of the column that Tab navigation or a click last recorded; -1 until one is
  /// recorded. OnKeyUp compares it with the focused column to tell whether the focused column
  /// changed since the last Tab.
  /// </summary>
  private int mLastSelectedColumnIndex = -1;

  public event EventHandler<ObjectMappingValueChangedEventArgs> ObjectMappingChanged;
  public event EventHandler<ItemTypeChangedEventArgs> ItemTypeChanged;
  public event EventHandler<EntityVisibilityChangedEventArgs> EntityVisibilityChanged;
  public event EventHandler<EntityLockChangedEventArgs> EntityLockChanged;
  public event EventHandler<EventArgs> EscKeyDown;
  public event EventHandler<DragDropAssignmentEventArgs> DragDropItemAssigned;


  /// <summary>
  /// Drop placement chosen in OnDragOver, from where the pointer is relative to the row under it or
  /// to the list as a whole.
  /// </summary>
  public enum InsertPosition
  {
   None                      = 0,
   /// <summary>
   /// Middle half of a row: the dragged nodes become children of that row.
   /// </summary>
   InsertAsChild,
   /// <summary>
   /// Top quarter of a row: the dragged nodes go just before it, under the same parent.
   /// </summary>
   InsertBeforeAsPreBrother,
   /// <summary>
   /// Bottom quarter of a row: the dragged nodes go just after it, under the same parent.
   /// </summary>
   InsertBehindAsNextBrother,
   /// <summary>
   /// Pointer over no row and within two pixels below the column header.
   /// </summary>
   InsertAsFirstOfAll,
   /// <summary>
   /// Pointer over no row anywhere lower, such as the empty area under the last row.
   /// </summary>
   InsertAsLastOfAll,
   /// <summary>
   /// Middle half of a row when CanDragSourceBeAssigned allows it. The drop then assigns items
   /// instead of moving nodes.
   /// </summary>
   InsertAsAssignment,
  }

  /// <summary>
  /// Sets look and behaviour, builds the timers, tooltip, header boxes and drawing helpers, and
  /// wires the handlers that carry the rest of the class.
  /// </summary>
  public PaletteTreeList(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance applicationInstance) : base(applicationInstance)
  {


   #region Layout TreeListPalette
   // The indicator column is filled with the same grey in PaletteTreeList_CustomDrawNodeIndicator,
   // so rows, empty space and indicator read as one surface.
   Appearance.Empty.BackColor      = Color.FromArgb(225, 230, 229);
   Appearance.Row.BackColor        = Color.FromArgb(225, 230, 229);
   Appearance.HideSelectionRow.BackColor = Color.Transparent;
   Appearance.HideSelectionRow.Options.UseBackColor = true;
   // Selected rows get a transparent default background because
   // PaletteTreeListControl_CustomDrawNodeCell paints selection itself with
   // TakeoffUISettings.Colors.Highlight.
   Appearance.SelectedRow.BackColor = Color.Transparent;
   Appearance.SelectedRow.Options.UseBackColor = true;

   // These sizes drive the hand-drawn geometry. A 38-pixel indicator holds two 15-pixel boxes (38
   // / 2 - 4). The 18-pixel row height sets the drag bands, the auto-scroll zones and the
   // separator spacing in OnPaint.
   ColumnPanelRowHeight  = 22;
   IndicatorWidth = 38;
   RowHeight      = 18;
   
   AllowDrop      = true;

   VertScrollVisibility = ScrollVisibility.Always ;
   // Editors are opened by ChangeToEditMode and the slow-click tick, which switch Editable on just
   // around ShowEditor and then off again.
   OptionsBehavior.Editable = false;
   OptionsBehavior.AllowExpandOnDblClick = false;
   OptionsBehavior.ShowEditorOnMouseUp  = false;
   OptionsBehavior.ImmediateEditor = false;
   OptionsBehavior.CloseEditorOnLostFocus = true;
   OptionsBehavior.MoveOnEdit = true;
   // A press on an already selected row keeps a multi-selection, which lets several rows be
   // dragged. OnMouseUp then narrows the selection to one row on a plain release.
   OptionsBehavior.KeepSelectedOnClick = true;
   OptionsBehavior.AutoMoveRowFocus = false;
   // The built-in tips are off. Hovering shows this class's checkbox tips and quantity tip
   // instead.
   OptionsBehavior.ShowToolTips = false;
   // Tab is claimed as an input key in IsInputKey and handled in OnKeyUp to jump between editable
   // cells.
   OptionsBehavior.UseTabKey = true;
   OptionsBehavior.EnterMovesNextColumn = false;

   // OptionsSelection
   OptionsSelection.MultiSelect = true;
   // Focus is not drawn. Rows are marked only by the selection and partial-selection colours from
   // the custom cell drawing.
   OptionsSelection.EnableAppearanceFocusedRow = false;
   OptionsSelection.EnableAppearanceFocusedCell = false;
   OptionsSelection.InvertSelection = false;

   // OptionsView
   OptionsView.ShowHorzLines = false;
   OptionsView.ShowVertLines = false;
   OptionsView.AutoWidth = false;

   // OptionsMenu
   OptionsMenu.EnableColumnMenu = false;

   TreeLineStyle = LineStyle.Percent50;
   // Editor buttons, such as the combo arrow, appear only in the focused cell.
   ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedCell;

   mCanMove = true;

   // initalize DragDropExpandTimer
   mDragDropExpandTimer.Interval = 1000;
   // The 1000 ms interval set above is how long the pointer must rest on a collapsed node during a
   // drag before it expands.
   mDragDropExpandTimer.Tick += new EventHandler(DragDropExpandTimer_Tick);

   // Add SlowDblClickTimer
   mSlowDblClickTimer = new Timer();
   // With the system double-click time, the editor opens only once a double-click can no longer
   // happen. OnMouseDoubleClick disables the timer, so a real double-click does not open it.
   mSlowDblClickTimer.Interval = SystemInformation.DoubleClickTime;
   mSlowDblClickTimer.Tick += new EventHandler(mSlowDblClickTimer_Tick);

   mToolTipForCheckBoxes = new ToolTip();
   // Zero delays make the lock and show tips appear as soon as MouseHover asks for them.
   mToolTipForCheckBoxes.AutomaticDelay = 0;
   mToolTipForCheckBoxes.InitialDelay = 0;
   mToolTipForCheckBoxes.ReshowDelay = 0;

   mAllVisiblePicBox = new PictureBox();
   mAllVisiblePicBox.SizeMode = PictureBoxSizeMode.StretchImage;
   // The header boxes are child PictureBox controls rather than painted images, so they get their
   // own mouse-down events. They are added to Controls on the first header paint.
   mAllVisiblePicBox.MouseDown += new MouseEventHandler(mAllVisiblePicBox_MouseDown);
   mAllLockedPicBox = new PictureBox();
   mAllLockedPicBox.SizeMode = PictureBoxSizeMode.StretchImage;
   mAllLockedPicBox.MouseDown += new MouseEventHandler(mAllLockedPicBox_MouseDown);
   
   mLastHoverPoint = Point.Empty;

   mInsertPosition = InsertPosition.None;

   //quantity ToolTip
   mQuantityToolTip = new TakeoffToolTip(new System.ComponentModel.Container());

   mDragNodeSource                                = new List<TreeListNode>();

    mAssignedBmp = Resources.IMG_LINK;
   mAssignedBmp.MakeTransparent(Color.White);

   //Marquee for copy item in the list
   mMarqueePainter = new MarqueePainter(this);

   #endregion

   #region Odd TreeList Property
   // Indentation per tree level. OnDragOver also uses it to indent the drop marker 12 pixels for
   // each level of the destination row.
   TreeLevelWidth = 12;
   #endregion

   #region TreeList Initalization
   // The custom-draw handlers set Handled for the parts they paint, so the base drawing is skipped
   // there. Sorting goes through CompareNodeValues and editor choice through CustomNodeCellEdit.
   CellValueChanging += new CellValueChangedEventHandler(PaletteTreeList_CellValueChanging);
   CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(PaletteTreeListControl_CustomDrawNodeButton);
   CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(PaletteTreeListControl_CustomDrawNodeCell);
   CustomDrawNodeIndicator += new CustomDrawNodeIndicatorEventHandler(PaletteTreeList_CustomDrawNodeIndicator);
   MouseClick += new MouseEventHandler(PaletteTreeList_MouseClick);
   CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(PaletteTreeList_CustomDrawColumnHeader);
   FontChanged += new EventHandler(PaletteTreeList_FontChanged);
   MouseMove += new MouseEventHandler(PaletteTreeList_MouseMove);
   EditorKeyPress += new KeyPressEventHandler(PaletteTreeList_EditorKeyPress);
   ValidatingEditor += new BaseContainerValidateEditorEventHandler(PaletteTreeList_ValidatingEditor);
   MouseHover += new EventHandler(PaletteTreeList_MouseHover);
   ShowingEditor += new System.ComponentModel.CancelEventHandler(PaletteTreeList_ShowingEditor);
   ShownEditor += new EventHandler(PaletteTreeList_ShownEditor);
   FocusedNodeChanged +=new FocusedNodeChangedEventHandler(PaletteTreeList_FocusedNodeChanged);
   FocusedColumnChanged +=new FocusedColumnChangedEventHandler(PaletteTreeList_FocusedColumnChanged);
   BeforeFocusNode +=new BeforeFocusNodeEventHandler(PaletteTreeList_BeforeFocusNode);
   ColumnWidthChanged +=new ColumnChangedEventHandler(PaletteTreeList_ColumnWidthChanged);
   SizeChanged +=new EventHandler(PaletteTreeList_SizeChanged);
   CustomNodeCellEdit +=new GetCustomNodeCellEditEventHandler(PaletteTreeList_CustomNodeCellEdit);
   CompareNodeValues +=new CompareNodeValuesEventHandler(PaletteTreeList_CompareNodeValues);
   HiddenEditor += new EventHandler(PaletteTreeList_HiddenEditor);
   #endregion
  }

  /// <summary>
  /// Each selection change restamps mFirstClickTime, which EditNodeValue measures the slow-click
  /// delay against. An empty selection stores DateTime.MaxValue instead.
  /// </summary>
  protected override void OnSelectionChanged()
  {
   if (Selection.Count > 0)
   {
    mFirstClickTime = DateTime.Now;
   }
   else
   {
    mFirstClickTime = DateTime.MaxValue;
   }
   base.OnSelectionChanged();
  }

  /// <summary>
  /// Counterpart of the last step of PaletteTreeList_ShownEditor, which blocks global keyboard
  /// handling while an editor is open.
  /// </summary>
  private void PaletteTreeList_HiddenEditor(object sender, EventArgs e)
  {
   mInstance.BlockGlobalKeyboardEvents = false;
  }

  /// <summary>
  /// Overrides the comparison for five columns. Rows without a CommonTreeListNode and an entity,
  /// and all other columns, keep the result the control computed. WBS, Description and Remarks
  /// compare entity values with NaturalOrderStringComparer, so the displayed cell text, which for
  /// Description carries the object-count suffix, does not affect order.
  /// </summary>
  void PaletteTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
  {
   CommonTreeListNode node1 = e.Node1 as CommonTreeListNode;
   CommonTreeListNode node2 = e.Node2 as CommonTreeListNode;
   if (node1 == null || node1.TakeoffEntity == null || node2 == null || node2.TakeoffEntity == null)
   {
    return;
   }

   if (e.Column.Name == "WBS")
   {
    e.Result = (int)NaturalOrderStringComparer.CompareStrings(node1.TakeoffEntity.WBS, node2.TakeoffEntity.WBS);
   }

   if (e.Column.Name == "Description")
   {
    e.Result = (int)NaturalOrderStringComparer.CompareStrings(node1.TakeoffEntity.Name, node2.TakeoffEntity.Name);
   }


   if (e.Column.Name == "LastModified")
   {
    // LastModified compares the cell values rather than the entity. If either value is not a
    // LastModifiedTime, the default result stands.
    LastModifiedTime time1 = e.NodeValue1 as LastModifiedTime;
    LastModifiedTime time2 = e.NodeValue2 as LastModifiedTime;
    if (time1 == null || time2 == null)
    {
     return;
    }
    e.Result = LastModifiedTime.Compare(time1, time2);
   }

   if (e.Column.Name == "Assigned")
   {
    // Non-item entities count as unassigned; see CompareAssigned.
    ITakeoffItem item1 = node1.TakeoffEntity as ITakeoffItem;
    ITakeoffItem item2 = node2.TakeoffEntity as ITakeoffItem;
    e.Result = CompareAssigned(item1, item2);
   }

   if (e.Column.Name == "Remarks")
   {
    e.Result = (int)NaturalOrderStringComparer.CompareStrings(node1.TakeoffEntity.Remarks, node2.TakeoffEntity.Remarks);
   }
  }

  /// <summary>
  /// Chooses the editor per cell. For WBS, Description and Remarks, a plain text edit replaces the
  /// column's editor when its NullText is empty, with NullText showing the entity value. Type gets
  /// a combo only for items. The dimension columns get a mapping combo for auto-takeoff objects, or
  /// for items with an auto-takeoff child, with NullText showing the current mapping. Entities of
  /// Undefined type get no mapping combo.
  /// </summary>
  void PaletteTreeList_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
  {
   var node = e.Node as CommonTreeListNode;
   if (node == null || node.TakeoffEntity == null)
   {
    return;
   }
   RepositoryItemComboBox cmbItem = e.RepositoryItem as RepositoryItemComboBox;
   ITakeoffEntity entity = node.TakeoffEntity;
   var tempNode = e.Node as CommonTreeListNode; ;
   switch (e.Column.Name)
   {
    case "WBS" :

                if ((tempNode != null) && tempNode.TakeoffEntity != null && e.RepositoryItem.NullText == string.Empty)
                {
                 e.RepositoryItem = new RepositoryItemTextEdit();
                 e.RepositoryItem.NullText = tempNode.TakeoffEntity.WBS;
                }
                break;

    case "Description":

                if ((tempNode != null) && tempNode.TakeoffEntity != null && e.RepositoryItem.NullText == string.Empty)
                {
                 e.RepositoryItem = new RepositoryItemTextEdit();
                 // The displayed description is the name plus ObjectCountSuffix, while ShownEditor
                 // loads only the bare name into the editor.
                 e.RepositoryItem.NullText = tempNode.TakeoffEntity.Name + node.ObjectCountSuffix;
                }
                break;

    case "Remarks":

                if ((tempNode != null) && tempNode.TakeoffEntity != null && e.RepositoryItem.NullText == string.Empty)
                {
                 e.RepositoryItem = new RepositoryItemTextEdit();
                 e.RepositoryItem.NullText = tempNode.TakeoffEntity.Remarks;
                }
                break;

    case "Type":

                if (entity is ITakeoffItem)
                {
                 if (cmbItem == null)
                 {
                  cmbItem = CreateComboBoxItem();
                 }
                 // The Closed handler is attached to the repository item here and reads the chosen
                 // value back when the dropdown closes.
                 cmbItem.Closed += objectTypeComboBox_Closed;
                 e.RepositoryItem = cmbItem;
                }
                break;

    case "Area" :
    case "Height" :
    case "Length" :
    case "Thickness" :
    case "Volume" :

                if (entity.Type != TakeoffEntityType.Undefined)
                {
                 if (entity is ITakeoffObject && entity.IsAutoTakeoff)
                 {
                  if (cmbItem == null)
                  {
                   cmbItem = CreateComboBoxItem();
                  }
                  cmbItem.Closed += instanceMappingComboBox_Closed;
                  // NullText shows the object's current mapping for this column, taken from
                  // GetMappingString.
                  cmbItem.NullText = GetMappingString(entity as ITakeoffObject, e.Column.Name);
                  e.RepositoryItem = cmbItem;
                 }
                 else if (entity is ITakeoffItem && ShouldEnableItemMapping(entity as ITakeoffItem))
                 {
                  if (cmbItem == null)
                  {
                   cmbItem = CreateComboBoxItem();
                  }
                  cmbItem.Closed += itemMappingComboBox_Closed;
                  // For an item, the text is the children's shared mapping or the varies string,
                  // taken from GetItemMappingString.
                  cmbItem.NullText = GetItemMappingString(entity as ITakeoffItem, e.Column.Name);
                  e.RepositoryItem = cmbItem;
                 }
                }
                break;
   }
  }

  /// <summary>
  /// Turns a Type combo choice into an ItemTypeChanged event for every selected item whose type
  /// differs. The focused row and column are captured first as visible positions. Afterwards focus
  /// is restored by position, so it lands on the same place even if the handlers rebuilt the rows.
  /// </summary>
  private void objectTypeComboBox_Closed(object sender, ClosedEventArgs e)
  {
   int visibleIndex = GetVisibleIndexByNode(FocusedNode);
   int columnIndex = FocusedColumn.VisibleIndex;
   var cbEdit = sender as ComboBoxEdit;
   if (e.CloseMode == PopupCloseMode.Cancel || cbEdit == null)
   {
    return;
   }

   var newType = cbEdit.EditValue as ATakeoffObjectType;
   if (newType == null)
   {
    return;
   }
   // Object kinds map to the item types of the same shape. TakeoffObject and any other value leave
   // None, and the method stops without raising anything.
   var type = TakeoffEntityType.None;
   switch (newType.ObjectType)
   {
    case ObjectType.LinearObject:
     type = TakeoffEntityType.LinearItem;
     break;

    case ObjectType.AreaObject:
     type = TakeoffEntityType.AreaItem;
     break;

    case ObjectType.CountObject:
     type = TakeoffEntityType.CountItem;
     break;

    case ObjectType.VolumeObject:
     type = TakeoffEntityType.VolumeItem;
     break;

    case ObjectType.UndefinedObject:
     type = TakeoffEntityType.Undefined;
     break;
    case ObjectType.TakeoffObject:
     break;
   }
   if (type == TakeoffEntityType.None)
   {
    return;
   }

   var node = FocusedNode as CommonTreeListNode;
   if (node == null)
   {
    return;
   }
   var item = node.TakeoffEntity as ITakeoffItem;
   if (item == null)
   {
    return;
   }

   var selectedItems = new List<ITakeoffItem>();
   // Only selected items of a different type are passed on. Choosing Area with Linear, Area and
   // Linear items selected sends the two Linear items.
   foreach (var entity in SelectedEntities)
   {
    var old = entity as ITakeoffItem;
    if (old != null && old.Type != type)
    {
     selectedItems.Add(old);
    }
   }
   if (selectedItems.Count == 0)
   {
    // No selected item differs, so the event is skipped and focus returns to the list.
    Focus();
    return;
   }
   // The combo is put back to its previous value; the new type travels only in the ItemTypeChanged
   // event.
   cbEdit.EditValue = cbEdit.OldEditValue;

   var args = new ItemTypeChangedEventArgs(new ReadOnlyCollection<ITakeoffItem>(selectedItems), type);
   OnItemTypeChanged(args);
   var column = Columns[columnIndex];
   var visibleNode = GetNodeByVisibleIndex(visibleIndex);
   if (visibleNode != null && column != null)
   {
    FocusedColumn = column;
    FocusedNode = visibleNode;
    InvalidateCell(visibleNode, column);
    mLastSelectedColumnIndex = column.VisibleIndex;
    Focus();
   }
  }

  /// <summary>
  /// Applies a mapping choice made on item rows to the objects under them. The children of every
  /// selected entity that is not an undefined item are gathered, and MappingChangedHandler keeps
  /// only those whose mapping would change.
  /// </summary>
  private void itemMappingComboBox_Closed(object sender, ClosedEventArgs e)
  {
   var cbEdit = sender as ComboBoxEdit;
   if (e.CloseMode == PopupCloseMode.Cancel || cbEdit == null)
   {
    return;
   }
   var objects = new FastList<ITakeoffEntity>();
   foreach (var entity in SelectedEntities)
   {
    var item = entity as IUndefinedTakeoffItem;
    if (item != null)
    {
     continue;
    }
    foreach (var child in entity.Children)
    {
     objects.Add(child);
    }
   }
   MappingChangedHandler(cbEdit, objects);
  }

  /// <summary>
  /// For object rows, the selected entities themselves are the candidates.
  /// </summary>
  private void instanceMappingComboBox_Closed(object sender, ClosedEventArgs e)
  {
   var cbEdit = sender as ComboBoxEdit;
   if (e.CloseMode == PopupCloseMode.Cancel || cbEdit == null)
   {
    return;
   }

   MappingChangedHandler(cbEdit, SelectedEntities);
  }

  #region TreeList Related Event
  private void PaletteTreeList_SizeChanged(object sender, EventArgs e)
  {
   
  }


  private void PaletteTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
  {
   
  }

  private void PaletteTreeList_CellValueChanging(object sender, CellValueChangedEventArgs e)
  {
   
  }


  private void ScrollBar_MouseDown(object sender, MouseEventArgs e)
  {
  }

  /// <summary>
  /// A press inside a row's indicator cell, where the show and lock boxes are, may not move focus.
  /// The test uses the current pointer position and the bounds cached at the last indicator paint.
  /// </summary>
  private void PaletteTreeList_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
  {
   if (e.Node == null)
   {
    return;
   }
   NodeExtraProperties nodeExtraProperties = e.Node.Tag as NodeExtraProperties;
   if (nodeExtraProperties != null)
   {
    if (nodeExtraProperties.IndicatorBounds.Contains (PointToClient (Control.MousePosition)))
    {
     e.CanFocus = false;
    }
   }
  }

  /// <summary>
  /// Shows the lock tip, the show tip, or the quantity tip, depending on where the pointer rests.
  /// The checkbox tips need the row's NodeExtraProperties with both helpers, so a row that was
  /// never painted shows nothing. The handled point is remembered and skipped next time; MouseMove
  /// re-arms hover through ResetMouseEventArgs.
  /// </summary>
  void PaletteTreeList_MouseHover(object sender, EventArgs e)
  {
   Point clientPoint = PointToClient(Control.MousePosition);

   TreeListHitInfo hitInfo = CalcHitInfo(clientPoint);
   if (clientPoint == mLastHoverPoint)
   {
    return;
   }
   if (hitInfo == null || hitInfo.Node == null)
   {
    return;
   }
   NodeExtraProperties nodeExtraProperties = hitInfo.Node.Tag as NodeExtraProperties;
   if (nodeExtraProperties == null || nodeExtraProperties.ShowBoxToolTipHelper == null || nodeExtraProperties.LockBoxToolTipHelper == null)
   {
    return;
   }
   CommonTreeListNode commonNode = hitInfo.Node as CommonTreeListNode;
   if (commonNode == null)
   {
    return;
   }
   Rectangle lockBounds = nodeExtraProperties.LockRectangle;
   if (lockBounds.Contains(clientPoint))
   {
    try
    {
     // The tip stays for 1500 ms at the position cached for this row, just right of the indicator
     // and one row lower.
     mToolTipForCheckBoxes.Show(nodeExtraProperties.LockBoxToolTipHelper.ToolTipText, this, nodeExtraProperties.LockBoxToolTipHelper.ToolTipLoacation, 1500);
    }
    catch (ObjectDisposedException)
    {
     // If the shared ToolTip was disposed, a new one is created and the tip is shown once more.
     mToolTipForCheckBoxes = new ToolTip();
     mToolTipForCheckBoxes.Show(nodeExtraProperties.LockBoxToolTipHelper.ToolTipText, this, nodeExtraProperties.LockBoxToolTipHelper.ToolTipLoacation, 1500);
    }
   }
   else if (nodeExtraProperties.ShowRectangle.Contains(clientPoint))
   {
    try
    {
     mToolTipForCheckBoxes.Show(nodeExtraProperties.ShowBoxToolTipHelper.ToolTipText, this, nodeExtraProperties.ShowBoxToolTipHelper.ToolTipLoacation, 1500);
    }
    catch (ObjectDisposedException)
    {
     mToolTipForCheckBoxes = new ToolTip();
     mToolTipForCheckBoxes.Show(nodeExtraProperties.ShowBoxToolTipHelper.ToolTipText, this, nodeExtraProperties.ShowBoxToolTipHelper.ToolTipLoacation, 1500);
    }
   }
   else
   {
    // Outside both boxes, the quantity or assignment tip is tried; ShowQuantityToolTip decides by
    // column.
    ShowQuantityToolTip(commonNode.TakeoffEntity, hitInfo);
   }
   mLastHoverPoint = clientPoint;
  }

  /// <summary>
  /// Decides whether a finished text edit is committed. Combo editors return at once because their
  /// choices travel through the Closed handlers. A changed value is raised as CellValueChanged
  /// through the base implementation, since this class's own RaiseCellValueChanged override does
  /// nothing.
  /// </summary>
  private void PaletteTreeList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
  {
   if (ActiveEditor is ComboBoxEdit)
   {
    return;
   }


   // When ErrMsgReporter.CanShowExcliamMsgBox is false, the edit is dropped: Description and WBS
   // get their saved values back and nothing is raised.
   if (!ErrMsgReporter.CanShowExcliamMsgBox)
   {
    switch (FocusedColumn.Name)
    {
     case "Description" :
      e.Value = mOldDescriptionValue;
      break;

     case "WBS" :
      e.Value = mOldWBSValue;
      break;
    }
    return;
   }

   object value = e.Value;

   if (FocusedColumn.Name == "WBS")
   {
    // A WBS value that fails DoValidate is replaced by the value saved when the editor opened, and
    // nothing is raised.
    if (! DoValidate (value))
    {
     e.Value = mOldWBSValue;
     return;
    }
   }

   TreeListColumn focusedColumn = FocusedColumn;
   TreeListNode focusedNode = FocusedNode;
   if (focusedColumn != null && focusedNode != null)
   {
    // A change is raised only when the trimmed text differs from the entity's current value;
    // typing "Wall  " over the name "Wall" counts as no change. The raised event still carries the
    // untrimmed editor value.
    if ((focusedColumn.Name == "WBS" && e.Value.ToString().Trim() != GetEntityWBS(focusedNode))
     || focusedColumn.Name == "Description" && e.Value.ToString().Trim() != GetEntityName(focusedNode)
     || focusedColumn.Name == "Remarks" && e.Value.ToString().Trim() != GetEntityRemarks(focusedNode))
    {
     CellValueChangedEventArgs ce = new CellValueChangedEventArgs (focusedColumn, focusedNode, value);
     base.RaiseCellValueChanged(ce);
    } 
    else
    {
     CommonTreeListNode node = focusedNode as CommonTreeListNode;
     if (node != null && node.TakeoffEntity != null)
     {
      // When nothing changed, the Description cell is set back to the name plus the count suffix,
      // because the editor showed the name alone.
      string objectNameWithCount = node.TakeoffEntity.Name + node.ObjectCountSuffix;
      node.SetValue("Description", objectNameWithCount);
     }
    }
   }
  }

  /// <summary>
  /// Starts from cancelling and opens the editor only for allowed column and entity pairs. Any
  /// locked entity in the selection cancels every edit. WBS and Description need a single selected
  /// row and save the current cell value for ValidatingEditor. Remarks is blocked only for
  /// undefined-type objects. Type needs an item, and the dimension columns need an auto-takeoff
  /// object or an item that is not an undefined item. Unlisted columns stay cancelled.
  /// </summary>
  private void PaletteTreeList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
  {
   bool cancelEditor = true;
   CommonTreeListNode node = FocusedNode as CommonTreeListNode;
   if (node == null || node.TakeoffEntity == null || FocusedColumn == null || SelectionContainsLockedNode())
   {
    e.Cancel = cancelEditor;
    return;
   }

   ITakeoffEntity entity = node.TakeoffEntity;
   switch (FocusedColumn.Name)
   {
    case "WBS":
                if (Selection.Count == 1)
                {
                 mOldWBSValue = node.GetValue("WBS");
                 cancelEditor = false;
                }
                break;

    case "Description":
                if (Selection.Count == 1)
                {
                 mOldDescriptionValue = node.GetValue("Description");
                 cancelEditor = false;
                }
                break;

    case "Remarks":
                {
                 bool cancelEdit = false;
                 if (entity != null && entity is ITakeoffObject && entity.Type == TakeoffEntityType.Undefined)
                 {
                  cancelEdit = true;
                 }
                 cancelEditor = cancelEdit;
                }
                break;

    case "Type":
                if (entity is ITakeoffItem)
                {
                 cancelEditor = false;
                }
                break;

    case "Area":
    case "Height":
    case "Length":
    case "Thickness":
    case "Volume":
                if (entity is ITakeoffObject && entity.IsAutoTakeoff)
                {
                 cancelEditor = false;
                }
                else if (entity is ITakeoffItem && ! (entity is IUndefinedTakeoffItem))
                {
                 cancelEditor = false;
                }
                break;
   }
   e.Cancel = cancelEditor;
  }

  private void PaletteTreeList_ShownEditor(object sender, EventArgs e)
  {
   // The hover tip would overlap the editor, so it is hidden first.
   HideQuantityToolTip();

   // Set cursor to wait, when the command run need long time.
   mInstance.TakeoffForm.Form.Cursor = Cursors.WaitCursor;
   // Text editors get the entity's raw value rather than the cell text, so Description is edited
   // without the count suffix. All text is selected for overtyping.
   switch (FocusedColumn.Name)
   {
    case "WBS":
                ((TextEdit)ActiveEditor).Text = GetEntityWBS(FocusedNode);
                ActiveEditor.SelectAll();
                break;

    case "Description":
                ((TextEdit)ActiveEditor).Text = GetEntityName(FocusedNode);
                ActiveEditor.SelectAll();
                break;

    case "Remarks":
                ((TextEdit)ActiveEditor).Text = GetEntityRemarks(FocusedNode);
                ActiveEditor.SelectAll();
                break;
   }

   // Combo items are cleared and rebuilt for the focused entity each time the editor is shown. The
   // dropdown opens at once, so a single click both starts editing and shows the list.
   var cmbEdit = ActiveEditor as ComboBoxEdit;
   if (cmbEdit != null)
   {
    cmbEdit.Properties.Items.Clear();
    var commonNode = FocusedNode as CommonTreeListNode;
    if (commonNode == null || FocusedColumn == null || commonNode.TakeoffEntity == null)
    {
     return;
    }
    ITakeoffEntity entity = commonNode.TakeoffEntity;
    switch (FocusedColumn.Name)
    {
     case "Type" :
                   if (entity is ITakeoffItem)
                   {
                    SetItemTypeDropDownList(cmbEdit, entity);
                   }
                   break;

     case "Area" :
     case "Height" :
     case "Length" :
     case "Thickness" :
     case "Volume" :
                   {
                    if (entity is ITakeoffObject)
                    {
                     SetMappingList(cmbEdit, entity as ITakeoffObject);
                    }
                    else if (entity is ITakeoffItem)
                    {
                     SetMappingList(cmbEdit, entity);
                    }
                   }
                   break;
    }
    cmbEdit.ShowPopup();
   }
   // Back to original cursor.
   mInstance.TakeoffForm.Form.Cursor = Cursors.Arrow;

   // Disable command line .
   mInstance.BlockGlobalKeyboardEvents = true;
  }

  /// <summary>
  /// Fills a mapping combo. For an object, the names come from GetMappableObjectProperties, and
  /// each name is added once even if several properties share it. For an item, the names come from
  /// GetCommonMappableObjectProperties over its children and are added without that check. Any
  /// other entity leaves the list empty.
  /// </summary>
  private void SetMappingList(ComboBoxEdit cbEdit, ITakeoffEntity entity)
  {
   IList<InstanceDwfProperty> mappableObjectProperties = null;
   if (entity is ITakeoffObject)
   {
    mappableObjectProperties = mInstance.TakeoffCore.TakeoffEntityDbHelper.GetMappableObjectProperties(entity as ITakeoffObject);
    ComboBoxItemCollection items = cbEdit.Properties.Items;
    foreach (InstanceDwfProperty item in mappableObjectProperties)
    {
     if (!items.Contains(item.Name))
     {
      items.Add(item.Name);
     }
    }
    return;
   }
   if (entity is ITakeoffItem)
   {
    mappableObjectProperties = new List<InstanceDwfProperty>(mInstance.TakeoffCore.TakeoffEntityDbHelper.GetCommonMappableObjectProperties(entity.Children));
   }
   if (mappableObjectProperties == null)
   {
    return;
   }
   foreach (InstanceDwfProperty item in mappableObjectProperties)
   {
    cbEdit.Properties.Items.Add(item.Name);
   }
  }

  /// <summary>
  /// The array order fixes the indices: 0 undefined, 1 linear, 2 area, 3 volume, 4 count. An entity
  /// that matches none of the four item interfaces stays at 0. The text is set from the selected
  /// item so the closed combo shows the current type.
  /// </summary>
  private void SetItemTypeDropDownList(ComboBoxEdit comboBoxEdit, ITakeoffEntity entity)
  {
   comboBoxEdit.Properties.Items.AddRange(new ATakeoffObjectType[]{new UndefinedObject(), new LinearObject(), new AreaObject(), new VolumeObject(), new CountObject()});
   comboBoxEdit.SelectedIndex = 0;
   if (entity is ILinearTakeoffItem)
   {
    comboBoxEdit.SelectedIndex = 1;
   }
   else if (entity is IAreaTakeoffItem)
   {
    comboBoxEdit.SelectedIndex = 2;
   }
   else if (entity is IVolumeTakeoffItem)
   {
    comboBoxEdit.SelectedIndex = 3;
   }
   else if (entity is ICountTakeoffItem)
   {
    comboBoxEdit.SelectedIndex = 4;
   }
   comboBoxEdit.Text = comboBoxEdit.SelectedItem.ToString();
  }

  /// <summary>
  /// Character code 92 is swallowed before the editor sees it. Any key press in an editor also
  /// clears mCanMove.
  /// </summary>
  private void PaletteTreeList_EditorKeyPress(object sender, KeyPressEventArgs e)
  {
   if (e.KeyChar == (char)92)
   {
    e.Handled = true;
   }
   mCanMove = false;
  }
  #endregion

  #region Dragged & Droped Event
  /// <summary>
  /// A pending drag is started first; ReadyToDrag does not return until DoDragDrop finishes.
  /// ResetMouseEventArgs lets MouseHover fire again after the pointer moves. The quantity tip is
  /// hidden when the pointer leaves the cell it was shown for or leaves all rows, or when tips are
  /// turned off in settings.
  /// </summary>
  private void PaletteTreeList_MouseMove(object sender, MouseEventArgs e)
  {
   ReadyToDrag(e);

   ResetMouseEventArgs();
   mMousePosition = e.Location;

   TreeListHitInfo hitInfo = CalcHitInfo(e.Location);
   if (hitInfo == null)
   {
    return;
   }
   var node = hitInfo.Node as CommonTreeListNode;
   object cellInfo = GetCellInfo(node, hitInfo.Column);
   // GetCellInfo returns the view-info cell under the pointer, which is compared by reference with
   // the object the tip was shown for.
   if (node == null || cellInfo != mQuantityToolTip.ShownObject || !mInstance.TakeoffSettings.ShowQuantityToolTips)
   {
    mQuantityToolTip.ResetShownObject();
    HideQuantityToolTip();
   }
  }
  #endregion

  private void PaletteTreeList_FontChanged(object sender, EventArgs e)
  {
   // Keeps the row text font equal to the control font; the custom column drawing also uses Font
   // directly.
   Appearance.Row.Font = Font;
  }

  /// <summary>
  /// One-shot slow-click action. Editable is switched on only for the ShowEditor call, because the
  /// control is otherwise kept read-only. If no column is focused by then, the timer just stops.
  /// </summary>
  private void mSlowDblClickTimer_Tick(object sender, EventArgs e)
  {
   if (FocusedColumn == null)
   {
    mSlowDblClickTimer.Enabled = false;
    return;
   }

   OptionsBehavior.Editable = true;
   ShowEditor();
   OptionsBehavior.Editable = false;

   mSlowDblClickTimer.Enabled = false;
  }

  private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
  {
   e.ToolTip = ClipTooltipString(e.ToolTip);
  }

  #region Custom Draw
  /// <summary>
  /// Paints only the corner header above the indicator column (ColumnButton) and positions the
  /// all-visible and all-locked boxes over it; other headers keep default painting. With 38 by 22
  /// header bounds, the box side is 38 / 2 - 4 = 15 and the top is Y + (22 - 15) / 2 + 1 = Y + 4.
  /// The visible box sits at X + 2 and the locked box at X + 21.
  /// </summary>
  private void PaletteTreeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
  {
   var objArgs = e.ObjectArgs as HeaderObjectInfoArgs;
   Rectangle rect;
   if (objArgs == null)
   {
    return;
   }

   if (e.ColumnType == HitInfoType.ColumnButton)
   {
    objArgs.HeaderPosition = HeaderPositionKind.Center;
    objArgs.State = ObjectState.Normal;
    e.Painter.DrawObject(objArgs);

    Rectangle bounds = e.Bounds;
    int width = bounds.Width / 2 - 4;
    bounds = e.Bounds;
    int top = bounds.Y + (e.Bounds.Height - width) / 2 + 1;
    bounds = e.Bounds;
    rect = new Rectangle(bounds.X + 2, top, width, width);
    mAllVisibleRectangle = rect;
    bounds = e.Bounds;
    Rectangle rect1 = new Rectangle(bounds.X + e.Bounds.Width / 2 + 2, top, width, width);
    mAllLockedRectangle = rect1;

    // The boxes are recreated if disposed and moved on every paint, so they follow header layout
    // changes.
    if (mAllLockedPicBox == null || mAllLockedPicBox.IsDisposed)
    {
     mAllLockedPicBox = new PictureBox();
     mAllLockedPicBox.SizeMode = PictureBoxSizeMode.StretchImage;
     mAllLockedPicBox.MouseDown += new MouseEventHandler(mAllLockedPicBox_MouseDown);
    }
    mAllLockedPicBox.Bounds = rect1;
    mAllLockedPicBox.Location = rect1.Location;
    if (mAllVisiblePicBox == null || mAllVisiblePicBox.IsDisposed)
    {
     mAllVisiblePicBox = new PictureBox();
     mAllVisiblePicBox.SizeMode = PictureBoxSizeMode.StretchImage;
     mAllVisiblePicBox.MouseDown += new MouseEventHandler(mAllVisiblePicBox_MouseDown);
    }
    mAllVisiblePicBox.Bounds = rect;
    mAllVisiblePicBox.Location = rect.Location;

    // Images and tooltips are chosen from the root entity's current Locked and Visible flags.
    if (mRootTakeoffEntity != null)
    {
     if (mRootTakeoffEntity.Locked)
     {
      mAllLockedPicBox.Image = mImgeLocked;
      mToolTipForCheckBoxes.SetToolTip(mAllLockedPicBox, Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLUNLOCKEDTOOLTIPS);
     }
     else
     {
      mAllLockedPicBox.Image = mImgeUnLocked;
      mToolTipForCheckBoxes.SetToolTip(mAllLockedPicBox, Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLLOCKEDTOOTIPS);
     }

     if (mRootTakeoffEntity.Visible)
     {
      mAllVisiblePicBox.Image = mImgeShow;
      mToolTipForCheckBoxes.SetToolTip(mAllVisiblePicBox, Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLHIDETOOLTIPS);
     }
     else
     {
      mAllVisiblePicBox.Image = mImgeUnShow;
      mToolTipForCheckBoxes.SetToolTip(mAllVisiblePicBox, Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLSHOWTOOLTIPS);
     }
    }

    // Each box is added to Controls once, so repeated paints do not add duplicates.
    if (!Controls.Contains(mAllLockedPicBox))
    {
     Controls.Add(mAllLockedPicBox);
    }
 
    if (!Controls.Contains(mAllVisiblePicBox))
    {
     Controls.Add(mAllVisiblePicBox);
    }

    // With no rows, both boxes show disabled images, lose their tips and ignore clicks. Once rows
    // exist, they are re-enabled on each header paint whatever EnableHideAll or EnableLockAll last
    // set.
    if (Nodes.Count == 0)
    {
     mAllLockedPicBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
     mAllLockedPicBox.Image       = Resources.IMG_UNLOCKED_DISABLED;
     mToolTipForCheckBoxes.SetToolTip(mAllLockedPicBox, string.Empty);
     mAllLockedPicBox.Enabled = false;

     mAllVisiblePicBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
     mAllVisiblePicBox.Image       = Resources.IMG_UNSHOW_DISABLED;
     mToolTipForCheckBoxes.SetToolTip(mAllVisiblePicBox, string.Empty);
     mAllVisiblePicBox.Enabled = false;
    }
    else
    {
     mAllVisiblePicBox.Enabled = true;
     mAllVisiblePicBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

     mAllLockedPicBox.Enabled = true;
     mAllLockedPicBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
    }
    // Handled stops the default header painting for this corner.
    e.Handled = true;
   }
  }

  /// <summary>
  /// A left press asks subscribers to flip the root's visibility. This handler changes neither the
  /// root nor the image; the image follows on a later header paint or DrawTopVisibleBox.
  /// </summary>
  private void mAllVisiblePicBox_MouseDown(object sender, MouseEventArgs e)
  {
   if (e.Button == MouseButtons.Left)
   {
    if (mRootTakeoffEntity != null)
    {
     OnEntityVisibilityChanged(new EntityVisibilityChangedEventArgs (mRootTakeoffEntity, !mRootTakeoffEntity.Visible));
    }
   }
  }

  /// <summary>
  /// Same as the visibility box, for the root's Locked flag.
  /// </summary>
  private void mAllLockedPicBox_MouseDown(object sender, MouseEventArgs e)
  {
   if (e.Button == MouseButtons.Left)
   {
    if (mRootTakeoffEntity != null)
    {
     OnEntityLockChanged(new EntityLockChangedEventArgs (mRootTakeoffEntity, !mRootTakeoffEntity.Locked));
    }
   }
  }

  #endregion

  private void PaletteTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
  {
   // disable slow double click
   mSlowDblClickTimer.Enabled = false;
  }

  private void PaletteTreeList_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
  {
  }

  private void PaletteTreeList_MouseClick(object sender, MouseEventArgs e)
  {
  }

  /// <summary>
  /// Paints a row's indicator cell and caches the geometry the mouse handlers use. Each box is
  /// Width / 2 - 4 pixels square and two pixels in. With bounds (0, 40, 38, 18), the show box is
  /// (2, 42, 15, 15), the lock box is (21, 42, 15, 15), and both tips sit at (39, 59). Rows that
  /// are not CommonTreeListNode get only the background fill.
  /// </summary>
  private void PaletteTreeList_CustomDrawNodeIndicator(object sender, CustomDrawNodeIndicatorEventArgs e)
  {
   Graphics graphic = e.Graphics;
   graphic.FillRectangle(new SolidBrush(Color.FromArgb(225, 230, 229)), e.Bounds);
   int width = e.Bounds.Width / 2 - 4;
   Rectangle rect1 = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, width, width);
   Rectangle rect2 = new Rectangle(e.Bounds.X + e.Bounds.Width / 2 + 2, e.Bounds.Y + 2, width, width);

   CommonTreeListNode commonNode = e.Node as CommonTreeListNode;
   if (commonNode == null)
   {
    return;
   }
   // NodeExtraProperties is created on the first paint and reused afterwards. Writing it back to
   // Tag at the end makes it visible to the hover and click handlers.
   NodeExtraProperties nodeEP = commonNode.Tag as NodeExtraProperties;
   if (nodeEP == null)
   {
    nodeEP = new NodeExtraProperties();
   }
   if (nodeEP.ShowBoxToolTipHelper == null)
   {
    nodeEP.ShowBoxToolTipHelper = new ToolTipHelper();
   }
   if (nodeEP.LockBoxToolTipHelper == null)
   {
    nodeEP.LockBoxToolTipHelper = new ToolTipHelper();
   }
   Point boxTooltipLocation = new Point (e.Bounds.X + e.Bounds.Width + 1, e.Bounds.Y + RowHeight + 1);

   nodeEP.ShowRectangle = rect1;
   nodeEP.ShowBoxToolTipHelper.ToolTipLoacation = boxTooltipLocation;
   nodeEP.LockRectangle = rect2;
   nodeEP.LockBoxToolTipHelper.ToolTipLoacation = boxTooltipLocation;
   // Image and tip text follow the node's own Locked and Show flags; this method only reflects
   // them.
   if (commonNode.Locked)
   {
    graphic.DrawImage(mImgeLocked, nodeEP.LockRectangle);
    nodeEP.LockBoxToolTipHelper.ToolTipText = Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODEUNLOCKEDTOOTIPS;
   }
   else
   {
    graphic.DrawImage(mImgeUnLocked, nodeEP.LockRectangle);
    nodeEP.LockBoxToolTipHelper.ToolTipText = Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODELOCKEDTOOTIPS; 
   }

   if (commonNode.Show)
   {
    graphic.DrawImage(mImgeShow, nodeEP.ShowRectangle);
    nodeEP.ShowBoxToolTipHelper.ToolTipText = Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODEHIDETOOTIPS;
   }
   else
   {
    graphic.DrawImage(mImgeUnShow, nodeEP.ShowRectangle);
    nodeEP.ShowBoxToolTipHelper.ToolTipText = Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODESHOWTOOTIPS;
   }

   // Cacheing mIndicatorBounds.
   nodeEP.IndicatorBounds = e.Bounds;
   e.Node.Tag = nodeEP;
   e.Handled = true;
  }

  private void LockCheckBoxes_Click(object sender, EventArgs e)
  {
   PictureBox checkBoxes = sender as PictureBox;
   if (checkBoxes == null)
   {
    return;
   }
   CommonTreeListNode node = checkBoxes.Tag as CommonTreeListNode;
   if (node == null)
   {
    return;
   }   
   node.Locked = !node.Locked;
   Rectangle rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y + (FocusedRowIndex * RowHeight) + ColumnPanelRowHeight, IndicatorWidth, RowHeight);
   Invalidate(rect);
  }

  private void VisibilityCheckBoxes_Click(object sender, EventArgs e)
  {
   PictureBox checkBoxes = sender as PictureBox;
   if (checkBoxes == null)
   {
    return;
   }
   CommonTreeListNode node = checkBoxes.Tag as CommonTreeListNode;
   if (node == null)
   {
    return;
    }
   node.Show = !node.Show;
   Rectangle rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y + (FocusedRowIndex * RowHeight) + ColumnPanelRowHeight, IndicatorWidth, RowHeight);
   Invalidate(rect);

  }

  /// <summary>
  /// True when at least one child is auto-takeoff. An item with no children gets no mapping editor.
  /// </summary>
  private bool ShouldEnableItemMapping(ITakeoffItem iTakeoffItem)
  {
   foreach (ITakeoffEntity entity in iTakeoffItem.Children)
   {
    if (entity.IsAutoTakeoff)
    {
     return true;
    }
   }
   return false;
  }

  /// <summary>
  /// Raises ObjectMappingChanged for the candidates whose mapping in the focused column would
  /// change. Only auto-takeoff objects that are not undefined objects count. If the chosen text is
  /// empty or no object differs, nothing is raised. Choosing "Area" for objects mapped "Area" and
  /// "Volume" reports only the second. The combo is reset to its old value; the new mapping travels
  /// only in the event.
  /// </summary>
  private void MappingChangedHandler(ComboBoxEdit cbEdit, IEnumerable<ITakeoffEntity> objects)
  {
   string newMapping = cbEdit.EditValue as string;
   if (string.IsNullOrEmpty(newMapping))
   {
    return;
   }
   IList<ITakeoffObject> mappingChangedObjects = new List<ITakeoffObject>();
   string columnName = FocusedColumn.Name;
   string oldMapping = string.Empty;
   foreach (var entity in objects)
   {
    ITakeoffObject takeoffObject = entity as ITakeoffObject;
    if (takeoffObject != null && takeoffObject.IsAutoTakeoff && !(takeoffObject is IUndefinedTakeoffObject))
    {
     oldMapping = GetMappingString(takeoffObject, columnName);
     if (oldMapping != newMapping)
     {
      mappingChangedObjects.Add(takeoffObject);
     }
    }
   }
   if (mappingChangedObjects.Count == 0)
   {
    return;
   }
   cbEdit.EditValue = cbEdit.OldEditValue;
   var eve = new ObjectMappingValueChangedEventArgs (mappingChangedObjects, newMapping, FocusedColumn.Name);
   OnObjectMappingValueChanged(eve);
  }

  /// <summary>
  /// Summarises the children's mappings for one dimension: the result is their shared mapping, or
  /// the varies string once two differ. Empty mappings are passed over only before the first
  /// non-empty one: children "", "A", "A" give "A", while "A", "" give varies. An item without
  /// children gives an empty string.
  /// </summary>
  public string GetItemMappingString(ITakeoffItem item, string dimensionName)
  {
   if (item == null)
   {
    return string.Empty;
   }
   string mapping = string.Empty;
   foreach (ITakeoffObject obj in item.Children)
   {
    string newMapping = GetMappingString(obj, dimensionName);
    if (string.IsNullOrEmpty(mapping))
    {
     mapping = newMapping;
    }
    else if (mapping != newMapping)
    {
     return Autodesk.Takeoff.UI.Properties.Resources.STR_VARIES;
    }
   }
   return mapping;
  }

  /// <summary>
  /// Saves the scroll position before suspending updates and sorting. It must be paired with
  /// EndUpdateAndSort, which restores the position after sorting ends and before drawing resumes.
  /// </summary>
  public void BeginUpdateAndSort()
  {
   mOldTopLevelIndex = TopVisibleNodeIndex;
   BeginUpdate();
   BeginSort();
  }

  public void EndUpdateAndSort()
  {
   EndSort();
   TopVisibleNodeIndex = mOldTopLevelIndex;
   EndUpdate();
  }

  /// <summary>
  /// Resets all drag state and repaints, so the drop marker disappears. OnQueryContinueDrag calls
  /// it when Escape is pressed.
  /// </summary>
  public void ClearDragStuff()
  {
   Cursor = Cursors.Arrow;
   mIsDragingOver = false;
   mDragNodeDestination = null;
   mDragNodeSource.Clear();
   mDropNodeParent = null;
   mDropNodePrevious = null;
   Invalidate();
  }

  /// <summary>
  /// After a move, makes the new parent chain at least as visible and as locked as the moved node;
  /// see PerformParentNodesCheckedOn.
  /// </summary>
  public void SetVisibleAndLockStatesOnParentNodes(TreeListNode source, TreeListNode parentNode)
  {
   PerformParentNodesCheckedOn(source, parentNode);
  }

  /// <summary>
  /// Turns visibility on for the node's ancestors and its whole subtree by setting each row's Show
  /// and Visible flags, then repaints.
  /// </summary>
  public void ShowAllInstance(TreeListNode node)
  {
   CommonTreeListNode commonNode = node as CommonTreeListNode;
   if (commonNode == null)
   {
    return;
   }
   IList<KeyValuePair<ITakeoffEntity, bool>> objectKeyValueList = new List<KeyValuePair<ITakeoffEntity, bool>>();
   PerformNodeCheckBoxClickedToParent(commonNode.ParentNode as CommonTreeListNode, CheckBoxClickType.Visible, true, objectKeyValueList);
   PerformNodeCheckBoxClickedToChild(commonNode, CheckBoxClickType.Visible, true, objectKeyValueList);
   Invalidate();
  }

  /// <summary>
  /// Turns visibility on for every row and sets the all-visible box image. Nothing happens if the
  /// box was never created.
  /// </summary>
  public void ShowAllObjects()
  {
   if (mAllVisiblePicBox != null)
   {
    mAllVisiblePicBox.Image = mImgeShow;
    IList<KeyValuePair<ITakeoffEntity, bool>> objectKeyValueList = new List<KeyValuePair<ITakeoffEntity, bool>>();
    foreach (CommonTreeListNode node in Nodes)
    {
     PerformNodeCheckBoxClickedToChild(node, CheckBoxClickType.Visible, true, objectKeyValueList);
    }
    mToolTipForCheckBoxes.SetToolTip(mAllVisiblePicBox, Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODEHIDETOOTIPS);
    Invalidate();
   }
  }

  public bool IsUndefinedNode(TreeListNode node)
  {
   CommonTreeListNode commonNode = node as CommonTreeListNode;
   if (commonNode == null || commonNode.TakeoffEntity == null)
   {
    return false;
   }
   return false;
  }

  /// <summary>
  /// Maps a dimension column name to the object's mapping property; any other column yields an
  /// empty string.
  /// </summary>
  private string GetMappingString(ITakeoffObject takeoffObject, string columnName)
  {
   string text = string.Empty;
   switch (columnName)
   {
    case "Area":
     text = takeoffObject.MapArea;
     break;

    case "Length":
     text = takeoffObject.MapLength;
     break;

    case "Volume":
     text = takeoffObject.MapVolume;
     break;

    case "Height":
     text = takeoffObject.MapHeight;
     break;

    case "Thickness":
     text = takeoffObject.MapThickness;
     break;

    default:
     text = string.Empty;
     break;
   }
   return text;
  }

  /// <summary>
  /// Any locked entity among the dragged rows makes OnDragOver refuse the drop.
  /// </summary>
  private bool AllDragEntitiesAreUnlocked()
  {
   foreach (CommonTreeListNode node in mDragNodeSource)
   {
    if (node.TakeoffEntity.Locked)
    {
     return false;
    }
   }
   return true;
  }
  
  /// <summary>
  /// Orders unassigned before assigned in an ascending sort. (true, false) gives 1, (false, true)
  /// gives -1, and equal flags give 0; a null item counts as unassigned.
  /// </summary>
  private int CompareAssigned(ITakeoffItem item1, ITakeoffItem item2)
  {
   bool item1assigned = false;
   if (item1 != null)
   {
    item1assigned = item1.Assigned;
   }

   bool item2assigned = false;
   if (item2 != null)
   {
    item2assigned = item2.Assigned;
   }

   int returnResult = 0;
   if (item1assigned && !item2assigned)
   {
    returnResult = 1;
   }
   else if (! item1assigned && item2assigned)
   {
    returnResult = -1;
   }
   else
   {
    returnResult = 0;
   }
   return returnResult;
  }


  private void HideQuantityToolTip()
  {
   mQuantityToolTip.HideHint();
  }

  /// <summary>
  /// Builds and shows the hover tip for one cell. Description lists type, assembly, object count
  /// and a quantity for items, or type and quantity for objects, with quantities switched on.
  /// Assigned lists the names from AssignedItem. Groups, other columns, an empty map, or tips
  /// turned off in settings show nothing.
  /// </summary>
  private void ShowQuantityToolTip(ITakeoffEntity entity, TreeListHitInfo hitInfo)
  {
   if (hitInfo.Node == null || hitInfo.Column == null || entity == null || entity is ITakeoffGroup || !mInstance.TakeoffSettings.ShowQuantityToolTips)
   {
    return;
   }
   TreeListColumn column = hitInfo.Column;
   NameValueCollection tipMap = null;
   bool showQuantities = false;
   string toolTipTitle = string.Empty;
   if (column.Name == "Description")
   {
    if (entity is ITakeoffItem)
    {
     tipMap = GetItemTipMap(entity as ITakeoffItem);
    }
    else if (entity is ITakeoffObject)
    {
     tipMap = GetObjectTipMap(entity as ITakeoffObject);
    }
    toolTipTitle = entity.Name;
    showQuantities = true;
   }
   else if (column.Name == "Assigned")
   {
    toolTipTitle = Autodesk.Takeoff.UI.Properties.Resources.STR_ASSIGNMENTTOOLTIPTITLE;
    tipMap = GetAssignmentToolTip(entity as ITakeoffItem);
   }
   if (tipMap == null || tipMap.Count <= 0)
   {
    return;
   }
   object info = GetCellInfo(hitInfo.Node, column);
   mQuantityToolTip.ShowHint(info, toolTipTitle, tipMap, showQuantities);
  }

  /// <summary>
  /// Returns the view-info cell drawn for this node and column, which serves as the identity of the
  /// cell a tip belongs to. It is null when the row has no row info or when the column's absolute
  /// index is outside the row's cells.
  /// </summary>
  private object GetCellInfo(TreeListNode node, TreeListColumn column)
  {
   if (node != null && column != null)
   {
    RowInfo rowInfo = ViewInfo.RowsInfo[node];
    if (rowInfo != null)
    {
     int absoluteIndex = column.AbsoluteIndex;
     if (0 <= absoluteIndex && absoluteIndex < rowInfo.Cells.Count)
     {
      return rowInfo.Cells[absoluteIndex];
     }
    }
   }
   return null;
  }

  /// <summary>
  /// Lists each entry of AssignedItem by name with an empty value; NameValueCollection folds
  /// repeated names into one key. An unassigned or null item gives an empty map, so no tip is
  /// shown.
  /// </summary>
  private NameValueCollection GetAssignmentToolTip(ITakeoffItem takeoffItem)
  {
   NameValueCollection tipMap = new NameValueCollection();
   if (takeoffItem == null || !takeoffItem.Assigned)
   {
    return tipMap;
   }
   foreach (var item in takeoffItem.AssignedItem)
   {
    tipMap.Add(item.Name, string.Empty);
   }
   return tipMap;
  }

  /// <summary>
  /// Rows for an item tip: the type; then, except for undefined items, the assembly component count
  /// or the none string; the object count; and, when Quantity1 exists, one quantity row. Undefined
  /// items show only the type and the object count.
  /// </summary>
  private NameValueCollection GetItemTipMap(ITakeoffItem item)
  {
   NameValueCollection tipMap = new NameValueCollection();
   if (item == null)
   {
    return tipMap;
   }
   tipMap.Add(Autodesk.Takeoff.UI.Properties.Resources.STR_TLP_TOOLTIP_TYPE, item.NameOfType);
   bool undefinedItem = item is IUndefinedTakeoffItem;
   if (!undefinedItem)
   {
    var assembly = item.Assembly;
    string tipAssembly = Autodesk.Takeoff.UI.Properties.Resources.STR_TLP_TOOLTIP_NONE;
    if (assembly != null && assembly.ComponentCount > 0)
    {
     tipAssembly = assembly.ComponentCount.ToString(TakeoffUISettings.NumberDisplayFormat.NoneDecimalPlaces, CultureInfo.CurrentCulture);
    }
    tipMap.Add(Autodesk.Takeoff.UI.Properties.Resources.STR_TLP_TOOLTIP_ASSEMBLY, tipAssembly);
   }
   tipMap.Add(Autodesk.Takeoff.UI.Properties.Resources.STR_TLP_TOOLTIP_OBJECTS, item.Count.ToString(TakeoffUISettings.NumberDisplayFormat.NoneDecimalPlaces, CultureInfo.CurrentCulture));
   if (!undefinedItem)
   {
    var quantity = item.Quantity1;
    if (quantity != null)
    {
     // The value is calculated fresh for the tip with a new engine. The class of the calculator
     // returned decides which section calculation runs; if neither class matches, the value stays
     // 0.
     double qtyValue = 0, qtyMargin = 0;
     var engine  = new PublishToDWFEngine();
     var calculator = TakeoffCalculatorManager.GetTakeoffCalculator(item, engine);
     if (calculator != null)
     {
      var assemblyCalc = calculator as TakeoffAssemblyCalculator;
      if (assemblyCalc != null)
      {
       assemblyCalc.CalculateSectionQuantity(item, ref qtyValue, ref qtyMargin);
      }
      var itemCalc = calculator as TakeoffItemCalculator;
      if (itemCalc != null)
      {
       itemCalc.CalculateSectionQuantity(item, ref qtyValue, ref qtyMargin);
      }
     }
     AddQuantityToTipMap(quantity, qtyValue, tipMap);
    }
   }
   return tipMap;
  }

  /// <summary>
  /// An object tip adds a quantity row only for a defined object whose parent is an item; otherwise
  /// only the type is listed.
  /// </summary>
  private NameValueCollection GetObjectTipMap(ITakeoffObject obj)
  {
   NameValueCollection tipMap = new NameValueCollection();
   if (obj == null)
   {
    return tipMap;
   }
   tipMap.Add(Autodesk.Takeoff.UI.Properties.Resources.STR_TLP_TOOLTIP_TYPE, obj.NameOfType);
   if (!(obj is IUndefinedTakeoffObject))
   {
    var item = obj.Parent as ITakeoffItem;
    if (item != null)
    {
     double qtyValue = 0, qtyMargin = 0;
     var engine  = new PublishToDWFEngine();
     var calculator = TakeoffCalculatorManager.GetTakeoffCalculator(obj, engine) as TakeoffObjectCalculator;
     if (calculator != null)
     {
      calculator.CalculateSectionQuantity(obj, ref qtyValue, ref qtyMargin);
     }
     var quantity = obj.Quantity1;
     if (quantity != null)
     {
      AddQuantityToTipMap(quantity, qtyValue, tipMap);
     }
    }
   }
   return tipMap;
  }

  /// <summary>
  /// The row key is the default formula. The value is qtyValue formatted with ThreeDecimalPlaces in
  /// the current culture, then a space and the unit abbreviation. A quantity without a default
  /// formula adds nothing.
  /// </summary>
  private void AddQuantityToTipMap(IQuantity quantity, double qtyValue, NameValueCollection tipMap)
  {
   if (quantity.DefaultFormula == null)
   {
    return;
   }
   string qtyName = quantity.DefaultFormula;
   tipMap.Add(qtyName, qtyValue.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + " " + quantity.UomAbbreviation);
  }

  /// <summary>
  /// Checked in ShowingEditor: one locked entity anywhere in the selection blocks editing in every
  /// column.
  /// </summary>
  private bool SelectionContainsLockedNode()
  {
   foreach (var entity in SelectedEntities)
   {
    if (entity.Locked)
    {
     return true;
    }
   }
   return false;
  }

  /// <summary>
  /// These three getters return an empty string when the row is not a CommonTreeListNode or has no
  /// entity, so the validator and ShownEditor can call them for any focused row.
  /// </summary>
  private string GetEntityWBS(TreeListNode treeListNode)
  {
   CommonTreeListNode result = treeListNode as CommonTreeListNode;
   if (result != null && result.TakeoffEntity != null)
   {
    return result.TakeoffEntity.WBS;
   }
   return string.Empty;
  }

  private string GetEntityName(TreeListNode treeListNode)
  {
   CommonTreeListNode result = treeListNode as CommonTreeListNode;
   if (result != null && result.TakeoffEntity != null)
   {
    return result.TakeoffEntity.Name;
   }
   return string.Empty;
  }

  private string GetEntityRemarks(TreeListNode treeListNode)
  {
   CommonTreeListNode result = treeListNode as CommonTreeListNode;
   if (result != null && result.TakeoffEntity != null)
   {
    return result.TakeoffEntity.Remarks;
   }
   return string.Empty;
  }

  private void ClearEditNode()
  {
   mNodeForEdit = null;
  }

  /// <summary>
  /// Translates mInsertPosition and the destination row into the parent and preceding sibling that
  /// DragNewParentNode and DragPreviousNode expose. For InsertBeforeAsPreBrother, the previous
  /// sibling becomes the preceding node; for a first child, the parent is the destination's parent
  /// and the preceding node is null. A null parent means top level. InsertAsAssignment matches no
  /// branch and leaves both values as they were.
  /// </summary>
  private void SetDragDropProperties()
  {
   if (mInsertPosition == InsertPosition.InsertAsChild)
   {
    mDropNodeParent = mDragNodeDestination;
    mDropNodePrevious = null;
   }

   if (mInsertPosition == InsertPosition.InsertBeforeAsPreBrother)
   {
    if (mDragNodeDestination.PrevNode == null)
    {
     mDropNodeParent   = mDragNodeDestination.ParentNode;
     mDropNodePrevious = mDragNodeDestination.PrevNode;
    }
    else
    {
     mDropNodeParent   = mDragNodeDestination.PrevNode.ParentNode;
     mDropNodePrevious = mDragNodeDestination.PrevNode;
    }
   }

   if (mInsertPosition == InsertPosition.InsertAsFirstOfAll)
   {
    mDropNodeParent = null;
    mDropNodePrevious = null;
   }

   if (mInsertPosition == InsertPosition.InsertAsLastOfAll)
   {
    mDropNodeParent   = null;
    mDropNodePrevious = mDragNodeDestination;
   }

   if (mInsertPosition == InsertPosition.InsertBehindAsNextBrother)
   {
    mDropNodeParent   = mDragNodeDestination.ParentNode;
    mDropNodePrevious = mDragNodeDestination;
   }
   // None clears the drop target and the dragged list.
   if (mInsertPosition == InsertPosition.None)
   {
    mDropNodePrevious = null;
    mDropNodeParent   = null;
    mDragNodeDestination = null;
    mDragNodeSource.Clear();
   }
  }

  private bool OnlyOneUndefinedObjectDropToRoot()
  {
   if (mDragNodeSource.Count != 1)
   {
    return false;
   }
   var node = mDragNodeSource[0] as CommonTreeListNode;
   if (node == null)
   {
    return false;
   }

   if (node.TakeoffEntity is ITakeoffObject)
   {
    if ((mInsertPosition == InsertPosition.InsertAsLastOfAll || mInsertPosition == InsertPosition.InsertAsFirstOfAll) && !node.Locked)
    {
     mDragNodeDestination = null;
     return true;
    }
   }
   return false;
  }

  private bool IsDropParentLocked()
  {
   // The DragNewParentNode is null means the root node when drop to the first position or last position.
   if (DragNewParentNode == null || !DragNewParentNode.Locked)
   {
    return false;
   }
   return true;
  }

  /// <summary>
  /// Besides the effect, the cursor is set explicitly; OnGiveFeedback turns default cursors off, so
  /// this cursor stays.
  /// </summary>
  private void SetDragDropEffect(DragEventArgs e, bool canDrop)
  {
   if (canDrop)
   {
    e.Effect = DragDropEffects.All;
    Cursor = Cursors.Hand;
    return;
   }
   e.Effect = DragDropEffects.None;
   Cursor = Cursors.No;
  }

  /// <summary>
  /// Returns the entity that would receive the dragged entities. That is the destination itself for
  /// InsertAsChild, its parent for sibling placements, and the root entity for top-level positions
  /// or when the pointer is over no entity row. Null (nothing dragged, None, or an assignment
  /// position) makes CanDragSourceBeingDropped refuse the drop.
  /// </summary>
  private ITakeoffEntity GetDroppedParent()
  {
   if (mDragNodeSource.Count == 0)
   {
    return null;
   }
   var dragSource = mDragNodeSource[0] as CommonTreeListNode;
   if (dragSource == null || dragSource.TakeoffEntity == null)
   {
    return null;
   }
   var rootEntity = mRootTakeoffEntity;
   var dropNode = mDragNodeDestination as CommonTreeListNode;
   if (dropNode == null || dropNode.TakeoffEntity == null)
   {
    return rootEntity;
   }
   var dropEntity = dropNode.TakeoffEntity;
   switch (mInsertPosition)
   {
    case InsertPosition.None:
     return null;

    case InsertPosition.InsertAsChild:
     return dropEntity;

    case InsertPosition.InsertBeforeAsPreBrother:
     return dropEntity.Parent;

    case InsertPosition.InsertBehindAsNextBrother:
     return dropEntity.Parent;

    case InsertPosition.InsertAsFirstOfAll:
     return rootEntity;

    case InsertPosition.InsertAsLastOfAll:
     return rootEntity;

    default:
     return null;
   }
  }

  /// <summary>
  /// Assignment is offered only when every dragged row is a model-takeoff item and the destination
  /// row is an item created from a template. One non-item or non-model row rules it out.
  /// </summary>
  private bool CanDragSourceBeAssigned()
  {
   if (mDragNodeDestination == null)
   {
    return false;
   }
   var srcItems = new List<ITakeoffItem>();
   foreach (CommonTreeListNode node in mDragNodeSource)
   {
    var item = node.TakeoffEntity as ITakeoffItem;
    if (item == null || !item.IsModelTakeoff)
    {
     return false;
    }
    srcItems.Add(item);
   }
   var node1 = GetCommonNodeFromTreeListNode(mDragNodeDestination);
   if (node1 == null)
   {
    return false;
   }
   var dest = node1.TakeoffEntity as ITakeoffItem;
   if (srcItems.Count == 0 || dest == null || !dest.FromTemplate)
   {
    return false;
   }
   return true;
  }

  private CommonTreeListNode GetCommonNodeFromTreeListNode(TreeListNode node)
  {
   return node as CommonTreeListNode;
  }

  /// <summary>
  /// Draws a vertical line at xPos between the two y positions.
  /// </summary>
  private void DrawTLPBlackLine(Graphics g, Pen pen, int xPos, int yStartPos, int yEndPos)
  {
   if (g == null)
   {
    return;
   }
   g.DrawLine(pen, xPos, yStartPos, xPos, yEndPos);
  }

  /// <summary>
  /// Event raisers; each checks for subscribers before invoking.
  /// </summary>
  private void OnItemTypeChanged(ItemTypeChangedEventArgs e)
  {
   if (ItemTypeChanged != null)
   {
    ItemTypeChanged(this, e);
   }
  }
  private void OnObjectMappingValueChanged(ObjectMappingValueChangedEventArgs e)
  {
   if (ObjectMappingChanged != null)
   {
    ObjectMappingChanged(this, e);
   }
  }
  private void OnEntityVisibilityChanged(EntityVisibilityChangedEventArgs e)
  {
   if (EntityVisibilityChanged != null)
   {
    EntityVisibilityChanged(this, e);
   }
  }
  private void OnEntityLockChanged(EntityLockChangedEventArgs e)
  {
   if (EntityLockChanged != null)
   {
    EntityLockChanged(this, e);
   }
  }

  private void OnItemAssigned(DragDropAssignmentEventArgs e)
  {
   if (DragDropItemAssigned != null)
   {
    DragDropItemAssigned(this, e);
   }
  }

  /// <summary>
  /// Combo that allows picking from the list only, with hover highlighting on its items.
  /// </summary>
  private RepositoryItemComboBox CreateComboBoxItem()
  {
   RepositoryItemComboBox cmbItem = new RepositoryItemComboBox();
   cmbItem.TextEditStyle = TextEditStyles.DisableTextEditor;
   cmbItem.HotTrackItems = true;
   return cmbItem;
  }

  private void HookSrollBarMouseDownEvent()
  {
   var accessibleControl = (IAccessibleGrid)this;
   if (accessibleControl != null)
   {
    if (accessibleControl.HScroll != null)
    {
     accessibleControl.HScroll.MouseDown += new MouseEventHandler(ScrollBar_MouseDown);
    }
    if (accessibleControl.VScroll != null)
    {
     accessibleControl.VScroll.MouseDown += new MouseEventHandler(ScrollBar_MouseDown);
    }
   }
  }

  // Get the Selection nodes by type IList<TreeListNode>.
  private List<TreeListNode> GetSelectionNodes()
  {
   List<TreeListNode> result = new List<TreeListNode>();

   foreach (TreeListNode node in Selection)
   {
    result.Add(node);
   }

   return result;
  }

  // Get the selected parents nodes by type List<TreeListNode>.
  private List<TreeListNode> GetSelectedParents()
  {
   // Keeps only selected nodes that have no selected ancestor, restarting the scan after each
   // removal. With A, its child A1 and C selected, A1 is removed because A is one of its parents,
   // which leaves A and C.
   List<TreeListNode> tempList = new List<TreeListNode>();
   List<TreeListNode> resultList = new List<TreeListNode>();
   foreach (TreeListNode node in Selection)
   {
    tempList.Add(node);
    resultList.Add(node);
   }

   for (int i = 0; i < resultList.Count; i++)
   {
    foreach (TreeListNode node in tempList)
    {
     if (resultList[i].HasAsParent(node))
     {
      resultList.Remove(resultList[i]);
      i = -1;
      break;
     }
    }
   }
   return resultList;
  }

  /// <summary>
  /// With Shift held and focus away from the first selected node, focus moves back to that node
  /// before the base mouse-down handling runs.
  /// </summary>
  private void HandleShiftMultiSelection()
  {
   if (FocusedNode != null && ModifierKeys == Keys.Shift && Selection[0] != null && FocusedNode != Selection[0])
   {
    SetFocusedNode(Selection[0]);
   }
  }
  
  /// <summary>
  /// Propagates only switching on. If the moved node is shown while the parent is hidden, the
  /// parent and its ancestors are shown, and likewise for locked. A hidden or unlocked node never
  /// hides or unlocks its new parents.
  /// </summary>
  private void PerformParentNodesCheckedOn(TreeListNode sourceNode, TreeListNode papaNode)
  {
   CommonTreeListNode parentNode = papaNode as CommonTreeListNode;
   CommonTreeListNode dragNode = sourceNode as CommonTreeListNode;

   if (parentNode == null || dragNode == null)
   { 
    return;
   }

   if (dragNode.Show != parentNode.Show && dragNode.Show)
    {
     IList<KeyValuePair<ITakeoffEntity, bool>> objectKeyValueList = new List<KeyValuePair<ITakeoffEntity, bool>>();
     PerformNodeCheckBoxClickedToParent (parentNode, CheckBoxClickType.Visible, dragNode.Show, objectKeyValueList);
    }
   if (dragNode.Locked != parentNode.Locked && dragNode.Locked)
   {
    IList<KeyValuePair<ITakeoffEntity, bool>> objectKeyValueList = new List<KeyValuePair<ITakeoffEntity, bool>>();
    PerformNodeCheckBoxClickedToParent (parentNode, CheckBoxClickType.Lock, dragNode.Locked, objectKeyValueList);
   }
  }

  private bool ContainsUndefinedeNode()
  {
   foreach (TreeListNode node in Selection)
   {
    if (IsUndefinedNode(node))
    {
     return true;
    }
   }
   return false;
  }

  private void DrawObjectColorRectangle(CommonTreeListNode node, Graphics g, Rectangle picRectangle)
  {
   if (node == null)
   {
    return;
   }

   if (node.TakeoffEntity is ITakeoffObject)
   {
    ITakeoffEntity takeoffEntity = node.TakeoffEntity;
   }
  }

  private void OnEscKeyDown(EventArgs e)
  {
   if (EscKeyDown != null)
   {
    EscKeyDown(this, e);
   }
  }

  private int GetNodesCountBetweenDropNodeAndDragLine(TreeListNode node)
  {
   int position = 0;
   if (node.NextNode != null)
   {
    position = (GetVisibleIndexByNode(node.NextNode) - GetVisibleIndexByNode(node)) - 1;
   }
   else if (node.ParentNode == null)
   {
    position = GetVisibleIndexByNode(GetNodeByVisibleIndex(VisibleNodesCount - 1)) - GetVisibleIndexByNode(node);
   }
   else if (node.ParentNode.NextNode == null)
   {
    position = GetVisibleIndexByNode(GetNodeByVisibleIndex(VisibleNodesCount - 1)) - GetVisibleIndexByNode(node);
   }
   else
   {
    position = GetVisibleIndexByNode(node.ParentNode.NextNode) - GetVisibleIndexByNode(node) - 1;
   }
   return position;
  }

  /// <summary>
  /// Raises a toggle for the row's entity, carrying the opposite of its current Visible or Locked
  /// flag. The entity itself is not changed here.
  /// </summary>
  private void LowerCheckBoxClicked(TreeListNode node, CheckBoxClickType type)
  {
   CommonTreeListNode commonNode = node as CommonTreeListNode;
   if (commonNode == null || commonNode.TakeoffEntity == null)
   {
    return;
   }

   ITakeoffEntity entity = commonNode.TakeoffEntity;

   switch (type)
   {
    case CheckBoxClickType.Visible:
                OnEntityVisibilityChanged(new EntityVisibilityChangedEventArgs (entity, !entity.Visible));
                break;

    case CheckBoxClickType.Lock:
                OnEntityLockChanged (new EntityLockChangedEventArgs (entity, !entity.Locked));
                break;
   }
  }

  private void SetSelectAllCheckBoxState(CheckBoxClickType type)
  {
  }

  private void ForcePick()
  {
   IList<CommonTreeListNode> selectedCommonNodes = new List<CommonTreeListNode>();
   foreach (CommonTreeListNode item in Selection)
   {
    selectedCommonNodes.Add(item);
   }
   SelectedNodesChangedEventArgs newArg = new SelectedNodesChangedEventArgs(new List<CommonTreeListNode>(), selectedCommonNodes);
   OnSelectedNodesChanged(newArg);
  }

  private void ClearNodeCheckBoxToChild(ITakeoffEntity entity, CheckBoxClickType type, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
  {
   if (entity == null || type == CheckBoxClickType.None)
   {
    return;
   }
   if (type == CheckBoxClickType.Visible && ! entity.Visible)
    {
     keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(entity, false));
    }
   foreach (ITakeoffEntity child in entity.Children)
    {
     ClearNodeCheckBoxToChild(child, type, keyValuePairList);
    }
  }

  /// <summary>
  /// Sets Show and Visible, or Locked, to value on the node and every descendant row, recording
  /// each entity that actually changed. Descendants are visited even when the node itself already
  /// had the value.
  /// </summary>
  private void PerformNodeCheckBoxClickedToChild(CommonTreeListNode commonNode, CheckBoxClickType type, bool value, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
  {
   if (commonNode == null || type == CheckBoxClickType.None)
   {
    return;
   }
   if (type == CheckBoxClickType.Visible && commonNode.Show != value)
   {
    commonNode.Show = value;
    commonNode.Visible = value;
    keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(commonNode.TakeoffEntity, value));
   }
   else if (type == CheckBoxClickType.Lock && commonNode.Locked != value)
   {
    commonNode.Locked = value;
    keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(commonNode.TakeoffEntity, value));
   }
   if (commonNode.Nodes.Count > 0)
   {
    foreach (TreeListNode node in commonNode.Nodes)
    {
     PerformNodeCheckBoxClickedToChild(node as CommonTreeListNode, type, value, keyValuePairList);
    }
   }
  }

  private void PerformNodeCheckBoxClickedToChild(ITakeoffEntity entity, CheckBoxClickType type, bool value, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
  {
   if (entity == null || type == CheckBoxClickType.None)
   {
    return;
   }
   if (type == CheckBoxClickType.Visible && entity.Visible != value)
   {
    entity.Visible = value;
    keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(entity, value));
   }
   else if (type == CheckBoxClickType.Lock && entity.Locked != value)
   {
    entity.Locked = value;
    keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(entity, value));
   }
   foreach (ITakeoffEntity child in entity.Children)
   {
    PerformNodeCheckBoxClickedToChild(child, type, value, keyValuePairList);
   }
  }

  private NodeExtraProperties GetNodeExtraProperties(TreeListNode node)
  {
   if (node == null)
   {
    return null;
   }
   return node.Tag as NodeExtraProperties;
  }

  /// <summary>
  /// Decides what a click or Tab on a selected, unlocked row does, returning true if editing was
  /// started or scheduled. Ctrl cancels, and so does Shift except in Shift+Tab. Text columns
  /// schedule the slow-click timer once more than DoubleClickTime has passed since the last
  /// selection change; sooner than that they return false. Dimension columns open at once when
  /// mapping is possible, and Type always opens.
  /// </summary>
  private bool EditNodeValue(TreeListNode node, bool isShiftTabPressed)
  {
   CommonTreeListNode commonNode = node as CommonTreeListNode;
   if (commonNode == null || ! Selection.Contains(node) || commonNode.TakeoffEntity == null || commonNode.TakeoffEntity.Locked || ModifierKeys == Keys.Control || FocusedColumn == null)
   {
    return false;
   }
   if (!isShiftTabPressed && ModifierKeys == Keys.Shift)
   {
    return false;
   }
   ITakeoffEntity entity = commonNode.TakeoffEntity;
   string focusedColumnName = FocusedColumn.Name;
   if ((DateTime.Now - mFirstClickTime).TotalMilliseconds > SystemInformation.DoubleClickTime)
   {
    if (focusedColumnName == "Description" || focusedColumnName == "WBS" || focusedColumnName == "Remarks")
    {
     mSlowDblClickTimer.Enabled = true;
     return true;
    }
   }
   if (focusedColumnName == "Area" || focusedColumnName == "Height" || focusedColumnName == "Length" || focusedColumnName == "Thickness" || focusedColumnName == "Volume")
   {
    bool shouldEditNode = false;
    ITakeoffObject takeoffObject = entity as ITakeoffObject;
    // An object qualifies only if it is auto-takeoff, its parent is not of Undefined type, and at
    // least one mappable property exists.
    if (takeoffObject != null && takeoffObject.IsAutoTakeoff && takeoffObject.Parent != null && takeoffObject.Parent.Type != TakeoffEntityType.Undefined)
    {
     IList<InstanceDwfProperty> mappingProperties = mInstance.TakeoffCore.TakeoffEntityDbHelper.GetMappableObjectProperties(takeoffObject);
     if (mappingProperties != null && mappingProperties.Count > 0)
     {
      shouldEditNode = true;
     }
    }
    else if (entity is ITakeoffItem && ShouldEnableItemMapping(entity as ITakeoffItem))
    {
      shouldEditNode = true;
    }
    if (shouldEditNode)
    {
     ChangeToEditMode();
     return true;
    }
    else
    {
     OptionsBehavior.Editable = false;
    }
   }
   else if (focusedColumnName == "Type")
   {
    ChangeToEditMode();
    return true;
   }
   return false;
  }

  /// <summary>
  /// Editable is on only for the ShowEditor call, so the control otherwise stays read-only.
  /// </summary>
  private void ChangeToEditMode()
  {
   OptionsBehavior.Editable = true;
   ShowEditor();
   OptionsBehavior.Editable = false;
  }

  private PictureBox GetVisibilityPictureBox(Rectangle rectangle, CommonTreeListNode node)
  {
   PictureBox box = new PictureBox();
   box.Bounds = rectangle;
   box.Location = rectangle.Location;
   box.SizeMode = PictureBoxSizeMode.StretchImage;
   box.Tag = node;
   box.Click +=new EventHandler(VisibilityCheckBoxes_Click);
   return box;
  }

  private PictureBox GetLockPictureBox(Rectangle rectangle, CommonTreeListNode node)
  {
   PictureBox box = new PictureBox();
   box.Bounds = rectangle;
   box.Location = rectangle.Location;
   box.SizeMode = PictureBoxSizeMode.StretchImage;
   box.Tag = node;
   box.Click += new EventHandler(LockCheckBoxes_Click);
   return box;
  }

  /// <summary>
  /// True when the dropped parent accepts every dragged entity through CanAddChild. The first
  /// refusal decides the result: true if the refused entity is an undefined object going under an
  /// item, false otherwise, and the remaining entities are not checked. A null parent gives false;
  /// an empty drag list gives true.
  /// </summary>
  private bool CanDragSourceBeingDropped()
  {
   bool result = true;
   foreach (TreeListNode sourceNode in mDragNodeSource)
   {
    CommonTreeListNode commonSourceNode = sourceNode as CommonTreeListNode;
    if (commonSourceNode == null)
    {
     continue;
    }
    ITakeoffEntity entity = commonSourceNode.TakeoffEntity;
    if (entity == null)
    {
     continue;
    }
    ITakeoffEntity droppedParent = GetDroppedParent();
    if (droppedParent == null)
    {
     return false;
    }
    result = result && droppedParent.CanAddChild(entity) ;
    if (!result)
    {
     return entity is IUndefinedTakeoffObject && droppedParent is ITakeoffItem;
    }
   }
   return result;
  }

  private bool IsDragSourceContainsVisibleNode()
  {
   foreach (CommonTreeListNode node in mDragNodeSource)
   {
    if (node.TakeoffEntity != null && node.TakeoffEntity.Visible)
    {
     return true;
    }
   }
   return false;
  }

  private bool IsDragSourceAllLocked()
  {
   foreach (CommonTreeListNode node in mDragNodeSource)
   {
    if (node.TakeoffEntity != null && !node.TakeoffEntity.Locked)
    {
     return false;
    }
   }
   return true;
  }

  /// <summary>
  /// Starts a drag when the left button moves out of mHitInfoBounds while nodes are recorded. The
  /// editor is closed and the slow-click timer stopped so neither acts during the drag. DoDragDrop
  /// does not return until the drag ends. The list is stored under the List&lt;TreeListNode&gt;
  /// type, which GetDragNode looks up.
  /// </summary>
  private void ReadyToDrag(MouseEventArgs e)
  {
   if ((e.Button & MouseButtons.Left) == MouseButtons.Left && mDragNodeSource != null && mDragNodeSource.Count > 0 && mHitInfoBounds != Rectangle.Empty && !mHitInfoBounds.Contains(e.X, e.Y))
   {
    CloseEditor();
    mSlowDblClickTimer.Stop();
    DataObject data = new DataObject();
    data.SetData(typeof(List<TreeListNode>), mDragNodeSource);
    DoDragDrop(data, DragDropEffects.All);
   }
  }

  /// <summary>
  /// Drags that do not carry that list yield null, and OnDragEnter refuses them.
  /// </summary>
  private TreeListNode GetDragNode(IDataObject data)
  {
   if (data == null)
   {
    return null;
   }
   List<TreeListNode> dragNodes = data.GetData(typeof(List<TreeListNode>)) as List<TreeListNode>;
   return dragNodes != null && dragNodes.Count > 0 ? dragNodes[0] : null;
  }

  /// <summary>
  /// Draws the marker that shows where a drop goes. With an 18-pixel height, top is 4. Dotted lines
  /// run at y + 1 and y + 17 and a 2-pixel solid line at y + 9, with two triangles spanning y + 4
  /// to y + 14 that point inward from each end.
  /// </summary>
  private void DrawDragDropLines(Point location, Size size, Graphics graphics)
  {
   Pen penSolid = new Pen(Brushes.Black, 2);
   Pen penDotted = new Pen(Brushes.Black, 1);
   penDotted.DashStyle = DashStyle.Dash;
   int top = size.Height / 4;
   Graphics g = graphics;
   g.SmoothingMode = SmoothingMode.AntiAlias;
   g.DrawLine(penDotted, location.X, location.Y + 1, location.X + size.Width, location.Y + 1);
   g.DrawLine(penSolid, location.X, location.Y + size.Height / 2, location.X + size.Width, location.Y + size.Height / 2);
   Point[] a1 = {new Point(location.X, location.Y + top), new Point(location.X, location.Y + size.Height - top), new Point(location.X + top, location.Y + size.Height / 2)};
   g.FillPolygon(Brushes.Black, a1);
   Point[] a2 = {new Point(location.X + size.Width - 1, location.Y + top), new Point(location.X + size.Width - 1, location.Y + size.Height - top), new Point(location.X + size.Width - top - 1, location.Y + size.Height / 2)};
   g.FillPolygon(Brushes.Black, a2);
   g.DrawLine(penDotted, location.X, location.Y + size.Height - 1, location.X + size.Width, location.Y + size.Height - 1);
  }

  private void DragCancel()
  {
   Cursor = Cursors.Arrow;
   mInsertPosition = InsertPosition.None;
   mIsDragingOver  = false;
  }

  private void ClearNodeCheckBoxToParent(TreeListNode papaNode, CheckBoxClickType type, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
  {
   CommonTreeListNode commonNode = papaNode as CommonTreeListNode;
   if (commonNode == null || type == CheckBoxClickType.None)
   {
    return;
   }
   if (type == CheckBoxClickType.Visible && ! commonNode.Show)
   {
    commonNode.Show = false;
    commonNode.Visible = false;
    keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(commonNode.TakeoffEntity, false));
   }
   ClearNodeCheckBoxToParent(commonNode.ParentNode, type, keyValuePairList);
  }

  /// <summary>
  /// Walks from the node up to the root, switching the flag on wherever it is off. A false value
  /// changes nothing but still walks up.
  /// </summary>
  private void PerformNodeCheckBoxClickedToParent(CommonTreeListNode commonNode, CheckBoxClickType type, bool value, IList<KeyValuePair<ITakeoffEntity, bool>> keyValuePairList)
  {
   if (commonNode == null || type == CheckBoxClickType.None)
   {
    return;
   }

   if (type == CheckBoxClickType.Visible && commonNode.Show != value)
   {
    if (value)
    {
     commonNode.Show = value;
     commonNode.Visible = value;
     keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(commonNode.TakeoffEntity, value));
    }
   }
   else if (type == CheckBoxClickType.Lock && commonNode.Locked != value)
   {
    if (value)
    {
     commonNode.Locked = value;
     keyValuePairList.Add(new KeyValuePair<ITakeoffEntity, bool>(commonNode.TakeoffEntity, value));
    }
   }
   PerformNodeCheckBoxClickedToParent(commonNode.ParentNode as CommonTreeListNode, type, value, keyValuePairList);
  }


  /// <summary>
  /// True for a click on a Type cell when every selected entity is an item, and also when nothing
  /// is selected. OnMouseUp uses this and the two map-cell checks to keep a multi-selection when
  /// the clicked cell edits all selected rows.
  /// </summary>
  private bool IsClickedTypeCellOfSelectedItems(TreeListHitInfo hitInfo)
  {
   bool result = false;
   if (hitInfo == null || hitInfo.HitInfoType != HitInfoType.Cell || hitInfo.Column.Name != "Type")
   {
    return result;
   }
   foreach (ITakeoffEntity entity in SelectedEntities)
   {
    if (! (entity is ITakeoffItem))
    {
     return result;
    }
   }
   result = true;
   return result;
  }

  private bool IsClickedMapCellOfSelectedItems(TreeListHitInfo hitInfo)
  {
   bool result = false;
   if (hitInfo == null || hitInfo.HitInfoType != HitInfoType.Cell || ! IsClickedOnMapCell(hitInfo.Column.Name))
   {
    return result;
   }
   foreach (ITakeoffEntity entity in SelectedEntities)
   {
    if (!(entity is ITakeoffItem))
    {
     return result;
    }
   }
   result = true;
   return result;
  }

  private bool IsClickedMapCellOfSelectedObjects(TreeListHitInfo hitInfo)
  {
   bool result = false;
   if (hitInfo == null || hitInfo.HitInfoType != HitInfoType.Cell || ! IsClickedOnMapCell(hitInfo.Column.Name))
   {
    return result;
   }
   foreach (ITakeoffEntity entity in SelectedEntities)
   {
    if (!(entity is ITakeoffObject))
    {
     return result;
    }
   }
   result = true;
   return result;
  }

  /// <summary>
  /// The five dimension columns that carry mappings.
  /// </summary>
  private bool IsClickedOnMapCell(string columnName)
  {
   if (columnName == "Area" || columnName == "Height" || columnName == "Length" || columnName == "Thickness" || columnName == "Volume")
   {
    return true;
   }
   return false;
  }

  #region public properties
  /// <summary>
  /// Selection that OnMouseDown restores after presses on the focused row's indicator or on an
  /// empty row.
  /// </summary>
  public IList<CommonTreeListNode> PreSelection
  {
   get
   {
    return mPreSelection;
   }
  }

  /// <summary>
  /// Builds a new list on each call, skipping rows without an entity. Each selected node is cast to
  /// CommonTreeListNode.
  /// </summary>
  public IList<ITakeoffEntity> SelectedEntities
  {
   get
   {
    IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
    foreach (CommonTreeListNode node in Selection)
    {
     if (node.TakeoffEntity != null)
     {
      entities.Add(node.TakeoffEntity);
     }
    }
    return entities;
   }
  }

  /// <summary>
  /// A non-empty list turns the marquee on; null or empty turns it off. The cell drawing checks
  /// each row's entity with Contains.
  /// </summary>
  public IList<ITakeoffEntity> CopiedEntities
  {
   get
   {
    return mCopiedEntities;
   }
   set
   {
    mCopiedEntities = value;
    if (mCopiedEntities != null && mCopiedEntities.Count > 0)
    {
     mMarqueePainter.Draw = true;
     return;
    }
    mMarqueePainter.Draw = false;
   }
  }

  /// <summary>
  /// Snapshot of the dragged nodes as CommonTreeListNode, skipping any other node type.
  /// </summary>
  public ReadOnlyCollection<CommonTreeListNode> DragSourceNodes
  {
   get
   {
    List<CommonTreeListNode> nodes = new List<CommonTreeListNode>();
    foreach (TreeListNode node in mDragNodeSource)
    {
     CommonTreeListNode commonNode = GetCommonNodeFromTreeListNode(node);
     if (commonNode != null)
     {
      nodes.Add(commonNode);
     }
    }
    return new ReadOnlyCollection<CommonTreeListNode>(nodes);
   }
  }

  /// <summary>
  /// Parent chosen by SetDragDropProperties; null means top level.
  /// </summary>
  public CommonTreeListNode DragNewParentNode
  {
   get
   {
    return mDropNodeParent as CommonTreeListNode;
   }
  }

  public CommonTreeListNode DragPreviousNode
  {
   get
   {
    return mDropNodePrevious as CommonTreeListNode;
   }
  }

  public bool IsSelectionContainsUndfinedNode
  {
   get
   {
    return ContainsUndefinedeNode();
   }
  }

  /// <summary>
  /// The header paint re-enables the box whenever the tree has rows, so a false value set here
  /// lasts only until then.
  /// </summary>
  public bool EnableHideAll
  {
   get
   {
    return mAllVisiblePicBox.Enabled;
   }
   set
   {
    mAllVisiblePicBox.Enabled = value;
   }
  }

  public bool EnableLockAll
  {
   get
   {
    return mAllLockedPicBox.Enabled;
   }
   set
   {
    mAllLockedPicBox.Enabled = value;
   }
  }

  /// <summary>
  /// Write-only; the header boxes and top-level drops read the stored entity.
  /// </summary>
  public ITakeoffEntity RootTakeoffEntity
  {
   set
   {
    mRootTakeoffEntity = value;
   }
  }
  #endregion

  /// <summary>
  /// Refreshes the all-locked box from the root's Locked flag. The tip is cleared while the box is
  /// disabled.
  /// </summary>
  public void DrawTopLockedBox()
  {
   if (mRootTakeoffEntity != null)
   {
    bool locked = mRootTakeoffEntity.Locked;
    mAllLockedPicBox.Image = locked ? mImgeLocked : mImgeUnLocked;
    string toolTip = string.Empty;
    if (mAllLockedPicBox.Enabled)
    {
     toolTip = locked ? Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLUNLOCKEDTOOLTIPS : Autodesk.Takeoff.UI.Properties.Resources.STR_TLPALLLOCKEDTOOTIPS;
    }
    mToolTipForCheckBoxes.SetToolTip(mAllLockedPicBox, toolTip);
    mAllLockedPicBox.Invalidate();
   }
  }

  /// <summary>
  /// Same for visibility; this method uses the per-row hide and show tip strings.
  /// </summary>
  public void DrawTopVisibleBox()
  {
   if (mRootTakeoffEntity != null)
   {
    bool visible = mRootTakeoffEntity.Visible;
    mAllVisiblePicBox.Image = visible ? mImgeShow : mImgeUnShow;
    string toolTip = string.Empty;
    if (mAllVisiblePicBox.Enabled)
    {
     toolTip = visible ? Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODEHIDETOOTIPS : Autodesk.Takeoff.UI.Properties.Resources.STR_TLPNODESHOWTOOTIPS;
    }
    mToolTipForCheckBoxes.SetToolTip(mAllVisiblePicBox, toolTip);
    mAllVisiblePicBox.Invalidate();
   }
  }

  #region protected methods
  /// <summary>
  /// Collects the names of the editing node's siblings, excluding the node itself. A top-level node
  /// is compared against the other top-level rows.
  /// </summary>
  protected override IList<string> GetCompareNameList(CommonTreeListNode editingNode)
  {
   IList<string> compareNameList = new List<string>();
   string nodeName;
   if (editingNode.ParentNode == null)
   {
    foreach (CommonTreeListNode entityNode in Nodes)
    {
     if (entityNode != editingNode)
     {
      nodeName = GetEntityName(entityNode);
      compareNameList.Add(nodeName);
     }
    }
   }
   else
   {
    foreach (CommonTreeListNode entityNode in editingNode.ParentNode.Nodes)
    {
     if (entityNode != editingNode)
     {
      nodeName = GetEntityName(entityNode);
      compareNameList.Add(nodeName);
     }
    }
   }
   return compareNameList;
  }
  /// <summary>
  /// Does nothing, so any call through the override is dropped. PaletteTreeList_ValidatingEditor
  /// raises cell changes by calling the base implementation directly.
  /// </summary>
  protected override void RaiseCellValueChanged(CellValueChangedEventArgs e)
  {
  }

  /// <summary>
  /// The scroll bars exist once the control is loaded, so their mouse-down hooks are added here.
  /// </summary>
  protected override void OnLoaded()
  {
   base.OnLoaded ();
   HookSrollBarMouseDownEvent();
  }
  #endregion

  #region overrides
  public override TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
  {
   return base.AppendNode(nodeData, parentNode);
  }

  /// <summary>
  /// Ctrl+A notifies listeners after the base key handling has run. The check requires Control
  /// alone, with no other modifier.
  /// </summary>
  protected override void OnKeyDown(KeyEventArgs e)
  {
   base.OnKeyDown(e);

   if (e.KeyCode == Keys.Escape)
   {
    OnEscKeyDown(e);
   }

   if (ModifierKeys == Keys.Control && e.KeyCode == Keys.A)
   {
    SendSelectedNodesChangedNotification();
   }
  }

  /// <summary>
  /// Tab is treated as input, so the control receives it in OnKeyDown and OnKeyUp.
  /// </summary>
  protected override bool IsInputKey (Keys key)
  {
   bool isInputKey = base.IsInputKey (key);

   if (!isInputKey)
   {
    if (key == Keys.Tab)
    {
     isInputKey = true;
    }
   }

   return isInputKey;
  }

  /// <summary>
  /// Tab moves to the next editable cell in the focused row and opens or schedules its editor. If
  /// the focused column equals the one recorded last time and is the last column, focus first wraps
  /// to column 0; with five columns, MoveFocusedCell(1 - 5) moves back four. The loop then tries
  /// EditNodeValue while stepping right, wrapping once at the end and stopping if the second pass
  /// finds nothing. Shift+Tab steps left and stops at column 0.
  /// </summary>
  protected override void OnKeyUp (KeyEventArgs e)
  {
   base.OnKeyUp (e);
   if (e.KeyCode == Keys.Tab && Selection.Count > 0)
   {
    bool isVisibleColumnIndexChanged = false;
    if (FocusedColumn.VisibleIndex != mLastSelectedColumnIndex)
    {
     mLastSelectedColumnIndex   = FocusedColumn.VisibleIndex;
     isVisibleColumnIndexChanged = true;
    }
    if (e.Modifiers == Keys.Shift)
    {
     if (! isVisibleColumnIndexChanged && FocusedColumn.VisibleIndex == 0)
     {
      MoveFocusedCell(VisibleColumns.Count - 1);
      mLastSelectedColumnIndex = VisibleColumns.Count - 1;
     }
     CloseEditor();
     bool editable = false;
     // try to find next editable cell in the same row
     while (!editable)
     {
      editable = EditNodeValue(FocusedNode, true);
      if (!editable)
      {
       if (FocusedColumn.VisibleIndex == 0)
       {
        return;
       }
       MoveFocusedCell(-1);
       mLastSelectedColumnIndex--;
      }
     }
    }
    else
    {
     if (! isVisibleColumnIndexChanged && FocusedColumn.VisibleIndex == VisibleColumns.Count - 1)
     {
      MoveFocusedCell(1 - VisibleColumns.Count);
      mLastSelectedColumnIndex = 0;
     }
     CloseEditor();
     bool editable = false;
     bool checkOne = false;
     // try to find next editable cell in the same row
     while (!editable)
     {
      editable = EditNodeValue(FocusedNode, false);
      if (!editable)
      {
       if (FocusedColumn.VisibleIndex == VisibleColumns.Count - 1)
       {
        if (checkOne)
        {
         break;
        }
        MoveFocusedCell(1 - VisibleColumns.Count);
        mLastSelectedColumnIndex = 0;
        checkOne = true;
       }
       else
       {
        MoveFocusedCell(1);
        mLastSelectedColumnIndex++;
       }
      }
     }
    }
   }
  }

  /// <summary>
  /// The cursor is reset because drag handling may have left the hand or no-drop cursor set.
  /// </summary>
  protected override void OnMouseLeave (EventArgs e)
  {
   base.OnMouseLeave (e);
   Cursor = Cursors.Arrow;
  }

  /// <summary>
  /// The images and the checkbox tooltip are disposed only when disposing and all of them are
  /// present.
  /// </summary>
  protected override void Dispose (bool disposing)
  {
   if (disposing && mDragDropExpandTimer != null && mImgeLocked != null && mImgeShow != null && mImgeUnLocked != null && mImgeUnShow != null && mToolTipForCheckBoxes != null)
   {
    mImgeLocked.Dispose();
    mImgeShow.Dispose();
    mImgeUnLocked.Dispose();
    mImgeUnShow.Dispose();
    mToolTipForCheckBoxes.Dispose();
   }
   base.Dispose (disposing);
  }

  /// <summary>
  /// A double-click cancels any pending slow-click edit. On an empty row it is swallowed before the
  /// base sees it.
  /// </summary>
  protected override void OnMouseDoubleClick(MouseEventArgs e)
  {
   CloseEditor();
   mSlowDblClickTimer.Enabled = false;
   TreeListHitInfo hitInfo = CalcHitInfo(e.Location);
   if (hitInfo != null && hitInfo.HitInfoType == HitInfoType.EmptyRow)
   {
    return;
   }
   base.OnMouseDoubleClick(e);
  }

  /// <summary>
  /// Runs after the base click and records the data area for OnMouseDown. A left click inside a
  /// row's lock or show box raises the matching toggle for that row's entity, then repaints. A
  /// right click in the indicator returns before the column is recorded.
  /// </summary>
  protected override void OnMouseClick(MouseEventArgs e)
  {
   base.OnMouseClick(e);
   Point p = e.Location;
   TreeListHitInfo hitInfo = CalcHitInfo(p);

   if (hitInfo == null || hitInfo.Node == null)
   {
    return;
   }

   int x = this.ClientRectangle.X + this.IndicatorWidth;
   int y = this.ClientRectangle.Y + this.ColumnPanelRowHeight;
   int width = this.ClientRectangle.Width - this.IndicatorWidth;
   int height = this.ClientRectangle.Height - this.ColumnPanelRowHeight;
   mDblClickBounds = new Rectangle(x, y, width, height);

   CommonTreeListNode commonNode = hitInfo.Node as CommonTreeListNode;
   if (commonNode == null)
   {
    return;
   }
   NodeExtraProperties nodeEP = hitInfo.Node.Tag as NodeExtraProperties;
   if (nodeEP == null || nodeEP.LockBoxToolTipHelper == null || nodeEP.ShowBoxToolTipHelper == null)
   {
    return;
   }

   if (e.Button == MouseButtons.Left)
   {
    if (nodeEP.LockRectangle.Contains(e.Location))
    {
     LowerCheckBoxClicked(hitInfo.Node, CheckBoxClickType.Lock);
    }
    if (nodeEP.ShowRectangle.Contains(e.Location))
    {
     LowerCheckBoxClicked(hitInfo.Node, CheckBoxClickType.Visible);
    }
    Invalidate();
   }

   if (e.Button == MouseButtons.Right)
   {
    if (nodeEP.IndicatorBounds.Contains(e.Location))
    {
     return;
    }
   }
   // Records the clicked column as the starting point for Tab navigation.
   mLastSelectedColumnIndex = FocusedColumn.VisibleIndex;
  }
  
  /// <summary>
  /// Narrows a multi-selection to the clicked row on a plain left release over one of its cells.
  /// Presses on selected rows keep the selection so it can be dragged, so this is where an ordinary
  /// click takes effect. Clicks on Type or mapping cells that apply to every selected row keep the
  /// selection.
  /// </summary>
  protected override void OnMouseUp(MouseEventArgs e)
  {
   base.OnMouseUp(e);
   TreeListHitInfo hitInfo = CalcHitInfo(new Point (e.X, e.Y));

   TreeListNode nodeInHitInfo = hitInfo.Node;


   if ((Selection.Count > 1)  && hitInfo.HitInfoType == HitInfoType.Cell && 
    (e.Button == MouseButtons.Left) && (nodeInHitInfo != null) && Selection.Contains (nodeInHitInfo)
    && ModifierKeys != Keys.Shift && ModifierKeys != Keys.Control && FocusedColumn != null &&
    ! IsClickedTypeCellOfSelectedItems(hitInfo) && !IsClickedMapCellOfSelectedObjects(hitInfo) && !IsClickedMapCellOfSelectedItems(hitInfo))
   {
    Selection.Clear();
    nodeInHitInfo.Selected = true;
    SendSelectedNodesChangedNotification();
    this.Focus();
   }
  }

  /// <summary>
  /// Runs in a fixed order. The Shift anchor is set and the selection saved, the base handles the
  /// press, and the saved selection comes back for presses on the focused row's indicator or an
  /// empty row. Drag sources are then recorded, the selection change is announced, and editing may
  /// start. So presses on the focused row's boxes do not change the selection.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
   HandleShiftMultiSelection ();

   TreeListHitInfo hitInfo = CalcHitInfo(new Point (e.X, e.Y));
   TreeListNode node = null;
   bool restorePreSelection = false;
   if (hitInfo != null)
   {
    node = hitInfo.Node;
   }
    if (node != null)
    {
     NodeExtraProperties nodeEP = node.Tag as NodeExtraProperties;
     if ((nodeEP != null && nodeEP.IndicatorBounds.Contains(e.Location) && node == FocusedNode) || hitInfo.HitInfoType == HitInfoType.EmptyRow)
     {
      restorePreSelection = true;
     }
    }

   SaveCurrentSelection ();

   base.OnMouseDown(e);

   int i = 0;
   if(restorePreSelection == true)
   {
    Selection.Clear();
    for(i = 0; i < mPreSelection.Count;i++)
    {
     Selection.Add((TreeListNode) mPreSelection[i]);
    }
   }
   // Only a press on a row that ends up selected can start a drag; its hit bounds are the dead
   // zone ReadyToDrag waits to leave. The row's descendants are deselected first so they are not
   // dragged twice. With Ctrl, the row's ancestors are deselected too.
   if (node != null && node.Selected)
   {
    mHitInfoBounds = hitInfo.Bounds;
    // Remove the node's children.
    DeselectDescendant(node);
    mDragNodeSource = GetSelectedParents();
    if (ModifierKeys == Keys.Control)
    {
     DeselectAncestor(node);
    }
   }
   else
   {
    // A press in empty space clears the selection. Any other press off a selected row turns
    // dragging off and cancels a pending slow-click edit.
    if (hitInfo.HitInfoType == HitInfoType.Empty)
    {
     Selection.Clear();
    }
    mHitInfoBounds = Rectangle.Empty;
    mSlowDblClickTimer.Enabled = false;
    CloseEditor();
   }

   // If nothing was recorded, the top-level selected rows are used.
   if (mDragNodeSource.Count == 0)
   {
    mDragNodeSource = GetSelectedParents();
   }

   // A right press outside the selection selects and focuses only that row. Inside the selection,
   // the selection is kept.
   if (e.Button == MouseButtons.Right)
   {
    mSlowDblClickTimer.Stop();
    CloseEditor();
    if (node != null)
    {
     if (! Selection.Contains(node))
     {
      mSlowDblClickTimer.Enabled = false;
      Selection.Clear();
      node.Selected = true;
      SetFocusedNode(node);
     }
    }
   }

   DeselectChildren();

   // Clicking empty space sends a change with null lists before the usual notification.
   if (hitInfo.HitInfoType == HitInfoType.Empty)
   {
    ClearEditNode();
    SelectedNodesChangedEventArgs eve = new SelectedNodesChangedEventArgs (null, null);
    OnSelectedNodesChanged(eve);
   }

   SendSelectedNodesChangedNotification();
   this.Focus();
   // Only a left press on a cell inside the data area may start editing.
   if (hitInfo.HitInfoType == HitInfoType.Cell && FocusedColumn != null && mDblClickBounds.Contains (e.Location) && e.Button == MouseButtons.Left)
   {
    EditNodeValue(hitInfo.Node, false);
   }
  }

  protected override void OnLostFocus(EventArgs e)
  {
   base.OnLostFocus (e);

   HideQuantityToolTip();
  }

  /// <summary>
  /// Keeps the cursor chosen by SetDragDropEffect instead of the default drag cursors. When the
  /// pointer rests on a collapsed row with children, that row is recorded and the expand timer
  /// started.
  /// </summary>
  protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent) 
  {
   base.OnGiveFeedback(gfbevent);
   gfbevent.UseDefaultCursors = false;
   TreeListHitInfo hitInfo = CalcHitInfo(this.PointToClient(Control.MousePosition));
   if (hitInfo.Node != null && hitInfo.Node.HasChildren && ! hitInfo.Node.Expanded)
   {
    mNodeToExpand = hitInfo.Node;
    mDragDropExpandTimer.Start();
   }
  }

  /// <summary>
  /// Escape cancels the drag and clears all drag state. A drop only restores the cursor and stops
  /// the marker; the rest is left to OnDragDrop.
  /// </summary>
  protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
  {
   if (qcdevent.EscapePressed)
   {
    Cursor = Cursors.Arrow;
    qcdevent.Action = DragAction.Cancel;
    ClearDragStuff();
    mIsDragingOver = false;
   }

   if (qcdevent.Action == DragAction.Drop)
   {
    Cursor = Cursors.Arrow;
    mIsDragingOver = false;
   }
  }

  /// <summary>
  /// Accepts only drags that carry this control's node list, and starts drawing the marker.
  /// </summary>
  protected override void OnDragEnter(DragEventArgs drgevent)
  {
   TreeListNode node = GetDragNode(drgevent.Data);

   if (node != null)
   {
    drgevent.Effect = DragDropEffects.All;
    mIsDragingOver = true;
   }
   else
   {
    drgevent.Effect = DragDropEffects.None;
   }
  }

  protected override void OnDragLeave(EventArgs e)
  {
   base.OnDragLeave(e);
   mIsDragingOver = false;
   Invalidate();
  }

  /// <summary>
  /// Recomputes the target, insert position, marker and allowed effect on every drag move. If the
  /// pointer hits empty space, the hit test is repeated at x = IndicatorWidth, so the space to the
  /// right of a short row still targets that row.
  /// </summary>
  protected override void OnDragOver(DragEventArgs drgevent)
  {
   base.OnDragOver(drgevent);
   Invalidate();
   mIsDragingOver = true;
   Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
   TreeListHitInfo srcNodeHitInfo = CalcHitInfo(pt);
   mDragNodeDestination = srcNodeHitInfo.Node;
   if ((srcNodeHitInfo.Node == null) && (srcNodeHitInfo.HitInfoType == HitInfoType.Empty))
   {
    int tmpX;
    TreeListHitInfo srcNodeHitInfo1;
    tmpX = pt.X;
    pt.X = IndicatorWidth ;
    srcNodeHitInfo1 = CalcHitInfo(pt);
    mDragNodeDestination = srcNodeHitInfo1.Node;
    if (mDragNodeDestination != null)
     srcNodeHitInfo = srcNodeHitInfo1;
    else
     pt.X = tmpX;
   }
   Point mousePosition = new Point(mMousePosition.X, mMousePosition.Y);
   if (mDragNodeDestination != null)
   {
    mLastDragOverNodeBounds = srcNodeHitInfo.Bounds;
   }
   if(mDragNodeDestination != null)
   {
    // The row is split into three bands. For a row at y 40 that is 18 high, the top band 40 to 44
    // means before, the middle band 44 to 53 means child or assignment, and the bottom band 53 to
    // 57.5 means after. The marker is then drawn at y 31, 40 or 49.
    RectangleF rect1 = new RectangleF(srcNodeHitInfo.Bounds.X, srcNodeHitInfo.Bounds.Y, srcNodeHitInfo.Bounds.Width, srcNodeHitInfo.Bounds.Height / 4);
    RectangleF rect2 = new RectangleF(srcNodeHitInfo.Bounds.X, srcNodeHitInfo.Bounds.Y + srcNodeHitInfo.Bounds.Height / 4, srcNodeHitInfo.Bounds.Width, srcNodeHitInfo.Bounds.Height / 2);
    float rect3Height = srcNodeHitInfo.Bounds.Height;
    RectangleF rect3 = new RectangleF(srcNodeHitInfo.Bounds.X, srcNodeHitInfo.Bounds.Y + 3 * srcNodeHitInfo.Bounds.Height / 4, srcNodeHitInfo.Bounds.Width, rect3Height / 4);
    if (rect1.Contains(pt))
    {
     mousePosition.Y = srcNodeHitInfo.Bounds.Y - RowHeight / 2;
     mInsertPosition = InsertPosition.InsertBeforeAsPreBrother;

    }
    else if(rect2.Contains(pt))
    {
     mousePosition.Y = srcNodeHitInfo.Bounds.Y;
     mInsertPosition = InsertPosition.InsertAsChild;
     if (CanDragSourceBeAssigned())
     {
      mInsertPosition = InsertPosition.InsertAsAssignment;
     }

    }
    else if(rect3.Contains(pt))
    {
     mousePosition.Y = srcNodeHitInfo.Bounds.Y + RowHeight / 2;
     mInsertPosition = InsertPosition.InsertBehindAsNextBrother;
    }
   }
   else
   {
    // With no row under the pointer, a point within two pixels below the header means first of
    // all; the destination is the first visible row if it has an entity. Any other point means
    // last of all, after the last top-level row.
    int firstRowHeight = (ColumnPanelRowHeight + 2);
    if (PointToClient(Control.MousePosition).Y <= firstRowHeight)
    {
     var firstNode = GetNodeByVisibleIndex(0) as CommonTreeListNode;
     if (firstNode == null || firstNode.TakeoffEntity == null)
     {
      mDragNodeDestination = null;
     }
     else
     {
      mDragNodeDestination = GetNodeByVisibleIndex(0);
     }
     mousePosition.Y = ClientRectangle.Y + ColumnPanelRowHeight - RowHeight / 2 + 2;
     mInsertPosition = InsertPosition.InsertAsFirstOfAll;
    }
    else
    {
     mDragNodeDestination = Nodes[Nodes.Count - 1];
     mousePosition.Y = mLastDragOverNodeBounds.Y + RowHeight / 2;
     mInsertPosition = InsertPosition.InsertAsLastOfAll;
    }
   }
   int width = 0;
   if (mDragNodeDestination != null)
   {
    width = mDragNodeDestination.Level;
   }
   // The marker spans from just right of the indicator to short of the scroll bar, indented 12
   // pixels per level of the destination row. At level 2 it starts at x = 38 + 2 + 24 = 64.
   mDragDropSize = new Size(ClientRectangle.Width - IndicatorWidth - SystemInformation.HorizontalScrollBarThumbWidth - 4 - width * TreeLevelWidth, RowHeight);
   mDragDropLocation = new Point(IndicatorWidth + 2 + width * TreeLevelWidth, mousePosition.Y);

   // Auto-scroll: near the top edge, rows above the target are revealed. The 100 ms sleeps briefly
   // block the UI thread, slowing the scroll rate while OnDragOver keeps firing.
   if(srcNodeHitInfo.Node != null && srcNodeHitInfo.Node != Nodes.FirstNode && srcNodeHitInfo.Node.PrevVisibleNode != null)
   {
    if(pt.Y > 0 && pt.Y < RowHeight * 2)
    {
     if(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode != null && srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode.PrevVisibleNode != null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode.PrevVisibleNode);
     }
     else if (srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode == null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.PrevVisibleNode);
     }
     else
     {
      MakeNodeVisible(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode);
     }
    }
    else if(pt.Y >= RowHeight * 2 && pt.Y < RowHeight * 3)
    {
     if(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode != null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode);
     }
    }
    else if(pt.Y >= RowHeight * 3 && pt.Y < RowHeight * 4)
    {
     if(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode != null && srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode.PrevVisibleNode != null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.PrevVisibleNode.PrevVisibleNode.PrevVisibleNode);
      MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode);
      MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode);
      System.Threading.Thread.Sleep(100);
     }
    }
   }

   // The same near the bottom edge, revealing rows below the target.
   if(srcNodeHitInfo.Node != null && srcNodeHitInfo.Node != Nodes.LastNode && srcNodeHitInfo.Node.NextVisibleNode != null)
   {
    if(Bottom - pt.Y > 0 && Bottom - pt.Y < RowHeight * 2)
    {
     if (srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode != null && srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode.NextVisibleNode != null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode.NextVisibleNode);
     }
     else if (srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode == null)
     {
      MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode);
     }
     else
     {
      MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode);
     }
    }
    else if(Bottom - pt.Y >= RowHeight * 2 && Bottom - pt.Y < RowHeight * 3)
    {
     MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode);
    }
    else if(Bottom - pt.Y >= RowHeight * 3 && Bottom - pt.Y < RowHeight * 4)
    {
     MakeNodeVisible(srcNodeHitInfo.Node.NextVisibleNode.NextVisibleNode);
     System.Threading.Thread.Sleep(100);
    }
   }

   // With no entity row under the pointer, the effect depends only on whether the drop parent
   // accepts the sources and none of them is locked. SetDragDropProperties is not run in this
   // case.
   CommonTreeListNode tempCommonNode = srcNodeHitInfo.Node as CommonTreeListNode;
   if (tempCommonNode == null)
   {
    if (CanDragSourceBeingDropped() && AllDragEntitiesAreUnlocked())
    {
     SetDragDropEffect(drgevent, true);
    }
    else
    {
     SetDragDropEffect(drgevent, false);
    }
    return;
   }
   // An object row is judged by its parent item for the undefined check.
   if (tempCommonNode.TakeoffEntity is ITakeoffObject)
   {
    tempCommonNode = tempCommonNode.ParentNode as CommonTreeListNode;
   }

   // The drop is refused over an undefined target, with no destination, when neither a normal drop
   // nor an assignment is possible, or when any dragged entity is locked.
   SetDragDropProperties();
   if (IsUndefinedNode(tempCommonNode) || mDragNodeDestination == null || ! (CanDragSourceBeingDropped() || mInsertPosition == InsertPosition.InsertAsAssignment) || ! AllDragEntitiesAreUnlocked())
   {
    SetDragDropEffect(drgevent, false);
   }
   else
   {
    SetDragDropEffect(drgevent, true);
   }
  }

  /// <summary>
  /// An assignment drop raises DragDropItemAssigned with the dragged items and the destination
  /// item, and leaves the tree untouched. A non-item among the sources ends it without raising
  /// anything. Any other drop settles the parent and previous node first, then lets the base class
  /// perform it.
  /// </summary>
  protected override void OnDragDrop(DragEventArgs drgevent)
  {
   mIsDragingOver = false;

   if (mInsertPosition == InsertPosition.InsertAsAssignment)
   {
    IList<ITakeoffItem> sourceTakeoffItems = new List<ITakeoffItem>();
    foreach (CommonTreeListNode sourceNode in mDragNodeSource)
    {
     var item = sourceNode.TakeoffEntity as ITakeoffItem;
     if (item == null)
     {
      return;
     }
     sourceTakeoffItems.Add(item);
    }
    CommonTreeListNode commonNode = GetCommonNodeFromTreeListNode(mDragNodeDestination);
    if (commonNode == null)
    {
     return;
    }
    var destItem = commonNode.TakeoffEntity as ITakeoffItem;

    if (sourceTakeoffItems.Count == 0 || destItem == null)
    {
     return;
    }
    var eve = new DragDropAssignmentEventArgs(sourceTakeoffItems, destItem);
    OnItemAssigned(eve);
   }
   else
   {
    SetDragDropProperties();
    base.OnDragDrop (drgevent);
   }
   Invalidate();
  }

  /// <summary>
  /// Draws over the base painting: white row separators every RowHeight below the header, a black
  /// line right of the indicator and at each visible column's right edge, and the drop marker while
  /// a drag is over the list. The header offset grows by one pixel when the OS minor version is 1
  /// or higher.
  /// </summary>
  protected override void OnPaint(PaintEventArgs e)
  {
   base.OnPaint(e);

   int systemVersionMinor = System.Environment.OSVersion.Version.Minor;
   int height = ColumnPanelRowHeight;
   if (systemVersionMinor >= 1)
   {
    height = ColumnPanelRowHeight + 1;
   }
   for (int i = ClientRectangle.Top + height + 1; i < Bottom; i += RowHeight)
   {
    e.Graphics.DrawLine(Pens.White, new Point(Left + 2, i), new Point(Right - 2, i));
   }

   Pen pen1 = Pens.Black;

   int xPos     = ClientRectangle.X + IndicatorWidth + 1;
   int yPosTop  = ClientRectangle.Top + 2;
   int yPosBot  = ClientRectangle.Bottom - 2;
   int VscrollWidth = 0;
   IAccessibleGrid accessibleControl = this;
   if (accessibleControl != null )
   {
    if (accessibleControl.HScroll != null)
    {
     yPosBot -= accessibleControl.HScroll.Height + 2;
    }
    if (accessibleControl.VScroll != null)
    {
     VscrollWidth = accessibleControl.VScroll.Width;
    }
   }
   DrawTLPBlackLine(e.Graphics, pen1, xPos, yPosTop, yPosBot);
   int pix = 1;
   for (int i = 0; i < Columns.Count; i ++)
   {
    if (Columns[i].VisibleIndex != -1)
    {
     if (ViewInfo.ColumnsInfo.ColumnsCount == 0)
     {
      return;
     }
     pix = ViewInfo.ColumnsInfo[Columns[i]].Bounds.Right - ViewInfo.EmptyArea.X + 1;
     // Column lines are drawn only between the indicator and the vertical scroll bar.
     if(pix > IndicatorWidth && pix < Width - VscrollWidth)
     {
      e.Graphics.DrawLine(Pens.Black,new Point(pix,yPosTop),new Point(pix,yPosBot));
     }
    }
   }
   if(mIsDragingOver)
   {
    DrawDragDropLines(mDragDropLocation, mDragDropSize, e.Graphics);
   }
  }
  #endregion

  /// <summary>
  /// Fires once per start. The node expands only if the pointer still rests on it, and its first
  /// child is scrolled into view so the drag can continue into it.
  /// </summary>
  private void DragDropExpandTimer_Tick(object sender, EventArgs e)
  {
   if (mNodeToExpand == null)
   {
    return;
   }
   TreeListHitInfo hitInfo = CalcHitInfo(PointToClient(Control.MousePosition));
   if (mNodeToExpand == hitInfo.Node && mNodeToExpand != null && mNodeToExpand.HasChildren)
   {
    try
    {
     mNodeToExpand.Expanded = true;
     if (mNodeToExpand.FirstNode != null)
     {
      MakeNodeVisible (mNodeToExpand.FirstNode);
     }
    }
    catch (NullReferenceException)
    {
    }
   }
   mDragDropExpandTimer.Stop();
  }

  /// <summary>
  /// Sets colours for every cell, then fully paints WBS, Description, Assigned (for assigned items)
  /// and Remarks. Other cells keep default drawing with the colours set here. Selected rows use the
  /// highlight colour, and rows reported by ObjectNodeIsPartiallySelected use the partial-selection
  /// colour.
  /// </summary>
  private void PaletteTreeListControl_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
  {
   e.Appearance.ForeColor = GetCellTextColor(e.Node);
   if (e.Node.Selected)
   {
    e.Appearance.BackColor = TakeoffUISettings.Colors.Highlight;
   }
   else if (ObjectNodeIsPartiallySelected(e.Node))
   {
    e.Appearance.BackColor = TakeoffUISettings.Colors.PartialSelection;
   }
   Graphics graphics = e.Graphics;
   if (e.Column.Name == "WBS")
   {
    // WBS draws the background, then the text one pixel down, measured within the cell and ended
    // with an ellipsis.
    Font font;
    Point textLocation;
    Size textSize;
    Rectangle cellButtonRec;

    e.Graphics.FillRectangle(new SolidBrush(e.Appearance.BackColor), e.Bounds);

    textLocation = new Point(e.Bounds.X, e.Bounds.Y + 1);

    font = Font;
    textSize = TextRenderer.MeasureText(graphics, e.CellText, font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis);
    cellButtonRec = new Rectangle (textLocation, textSize);
    TextRenderer.DrawText(graphics, e.CellText, font, cellButtonRec, e.Appearance.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    e.Handled = true;
    return;
   }

   if (e.Column.Name == "Description")
   {
    var node1 = e.Node as CommonTreeListNode;
    if (node1 == null)
    {
     return;
    }
    graphics.SmoothingMode = SmoothingMode.HighSpeed;
    graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

    // The colour swatch is RowHeight - 6 = 12 pixels square at x + 2, y + 3, clipped to the cell.
    // With FillMode.Alternate, the cell and swatch rectangles together fill only the area outside
    // the swatch, so the background never covers it.
    Rectangle objectRectangle = e.Bounds;
    objectRectangle = new Rectangle (objectRectangle.X + 2, e.Bounds.Y + 3, RowHeight - 6, RowHeight - 6);
    objectRectangle = Rectangle.Intersect (e.Bounds, objectRectangle);

    GraphicsPath backGroundGraphicsPath = new GraphicsPath();
    backGroundGraphicsPath.FillMode = FillMode.Alternate;
    if (node1.TakeoffEntity is ITakeoffItem || node1.TakeoffEntity is ITakeoffObject)
    {
     backGroundGraphicsPath.AddRectangle (objectRectangle);
    }
    backGroundGraphicsPath.AddRectangle (e.Bounds);
    backGroundGraphicsPath.CloseFigure();
    Region backGroundRegion = new Region (backGroundGraphicsPath);
    graphics.FillRegion (new SolidBrush (e.Appearance.BackColor), backGroundRegion);
    if (mCopiedEntities != null && node1 != null && mCopiedEntities.Contains(node1.TakeoffEntity))
    {
     mMarqueePainter.DrawMarquee(graphics, e.Bounds);
    }
    
    if (node1.TakeoffEntity is ITakeoffItem || node1.TakeoffEntity is ITakeoffObject)
    {
     Color color = Color.Empty;
     if (node1.TakeoffEntity is ITakeoffItem)
     {
      color = (node1.TakeoffEntity as ITakeoffItem).Color;
     }
     else if (node1.TakeoffEntity.Parent is ITakeoffItem)
     {
      // An object takes the colour of its parent item; under any other parent it has none.
      color = (node1.TakeoffEntity.Parent as ITakeoffItem).Color;
     }
     var newBrush = new SolidBrush (color);
     // A white one-pixel frame is drawn first, then the colour inside it.
     objectRectangle.Inflate (1, 1);
     graphics.FillRectangle (Brushes.White, objectRectangle);
     objectRectangle.Inflate (-1, -1);
     graphics.FillRectangle (newBrush, objectRectangle);

     // Text starts two pixels right of the swatch, and its measured size is clipped to the cell.
     Point location = new Point(e.Bounds.X + objectRectangle.Width + 2, e.Bounds.Y + 1);
     Size size = new Size(e.Bounds.Width - e.Bounds.Height, e.Bounds.Height);
     Size textSize = TextRenderer.MeasureText(graphics, e.CellText, Font, size, TextFormatFlags.EndEllipsis|TextFormatFlags.NoPrefix);
     Rectangle textRec = new Rectangle (location, textSize);
     textRec = Rectangle.Intersect (e.Bounds, textRec);
     TextRenderer.DrawText(graphics, e.CellText, Font, textRec, e.Appearance.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis);
    }
    else
    {
     Point location = new Point(e.Bounds.X, e.Bounds.Y + 1);
     Font font = Font;
     Size textSize = TextRenderer.MeasureText(graphics, e.CellText, font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis);
     Rectangle textRec = new Rectangle (location, textSize);
     TextRenderer.DrawText(graphics, e.CellText, font, textRec, e.Appearance.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }
    e.Handled = true;
    return;
   }
   
   if (e.Column.Name == "Assigned")
   {
    var node = e.Node as CommonTreeListNode;
    if (node == null)
    {
     return;
    }
    var entity = node.TakeoffEntity as ITakeoffItem;

    if (entity == null)
    {
     return;
    }

    if (!entity.Assigned)
    {
     return;
    }

    // The link image is half the cell height tall and twice that wide; in an 18-pixel cell it is
    // 18 by 9 at x + 3, y + 4.5, clipped to the cell. Unassigned items and non-items fall through
    // to default drawing.
    float size = e.Bounds.Height / 2f;
    float imageSize = size * 2f;
    float x = e.Bounds.X + 3;
    float y = e.Bounds.Y + e.Bounds.Height / 4f;
    RectangleF imageRect = new RectangleF(x, y, imageSize, size);
    imageRect.Intersect(e.Bounds);
    e.Graphics.FillRectangle(new SolidBrush (e.Appearance.BackColor), e.Bounds);
    e.Graphics.DrawImage(mAssignedBmp, imageRect);
    e.Handled = true;
    return;
   }

   if (e.Column.Name == "Remarks")
   {
    var node1 = e.Node as CommonTreeListNode;
    if (node1 == null)
    {
     return;
    }
    graphics.SmoothingMode = SmoothingMode.HighSpeed;
    graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
    
    GraphicsPath backGroundGraphicsPath = new GraphicsPath();
    backGroundGraphicsPath.FillMode = FillMode.Alternate;
    backGroundGraphicsPath.AddRectangle(e.Bounds);
    backGroundGraphicsPath.CloseFigure();
    Region backGroundRegion = new Region (backGroundGraphicsPath);
    graphics.FillRegion (new SolidBrush (e.Appearance.BackColor), backGroundRegion);
    if (mCopiedEntities != null && node1 != null && mCopiedEntities.Contains(node1.TakeoffEntity))
    {
     mMarqueePainter.DrawMarquee(graphics, e.Bounds);
    }

    string cellText = e.CellText;
    if (!string.IsNullOrEmpty(e.CellText))
    {
     // Newlines are removed so a multi-line remark stays on one row; "a\nb" is drawn as "ab".
     cellText = cellText.Replace("\n", string.Empty);
    }
    else
    {
     cellText = string.Empty;
    }

    Point location = new Point (e.Bounds.X, e.Bounds.Y + 1);
    Font font             = Font;
    Size textSize         = TextRenderer.MeasureText (graphics, cellText, font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis);
    Rectangle textRec     = new Rectangle (location, textSize);
    TextRenderer.DrawText (graphics, cellText, font, textRec, e.Appearance.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    e.Handled = true;
    return;
   }
  }

  /// <summary>
  /// Expand buttons are solid black triangles in an 8-pixel box, pointing down when expanded and
  /// right when collapsed.
  /// </summary>
  private void PaletteTreeListControl_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
  {
   Graphics graphics = e.Graphics;
   graphics.SmoothingMode = SmoothingMode.AntiAlias;
   if (e.Expanded)
   {
    Point[] points = {new Point(e.Bounds.X + 1, e.Bounds.Y + 1), new Point(e.Bounds.X + 9, e.Bounds.Y + 1), new Point(e.Bounds.X + 5, e.Bounds.Y + 9)};
    graphics.FillPolygon(Brushes.Black, points);
   }
   else
   {
    Point[] points = {new Point(e.Bounds.X + 1, e.Bounds.Y + 1), new Point(e.Bounds.X + 1, e.Bounds.Y + 9), new Point(e.Bounds.X + 9, e.Bounds.Y + 5)};
    graphics.FillPolygon(Brushes.Black, points);
   }
   e.Handled = true;
  }
 }
}
