/*
 * A tab page that can own a header item, built from the page text and given a reference back to
 * this page. Its properties forward to that header item when one exists and fall back to fixed
 * defaults otherwise. Dimmed also toggles PageEnabled, Selected also requests focus, and
 * ScrollBarValue only stores a number for callers.
 */
using DevExpress.XtraTab;

namespace Autodesk.Takeoff.Workbook.TabControl
{
   public class WorkbookTabPage : XtraTabPage
   {
      #region Fileds

      /// <summary>
      /// Stays null when constructed with hasHeader false, which is why every property below checks
      /// it.
      /// </summary>
      private WorkbookTabHeaderItem mHeadItem;

      //ScrollBar的值
      private int mScrollBarValue;

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="text">TabPage的Text属性</param>
      public WorkbookTabPage(string text)
         : this(text, true)
      {
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="text">TabPage的Text属性</param>
      /// <param name="hasHeader">是否创建TabHeader\PageItem</param>
      public WorkbookTabPage(string text, bool hasHeader)
      {      
         Text = text;
         mScrollBarValue = 0;

         if (hasHeader)
         {
            mHeadItem = new WorkbookTabHeaderItem(text);
            mHeadItem.WorkbookTabPage = this;
         }
      }

      #endregion

      #region Properties

      /// <summary>
      /// Kept apart from Text: setting Caption renames only the header item, and without one it
      /// reads empty and assignments are dropped.
      /// </summary>
      public string Caption
      {
         get
         {
            if (mHeadItem != null)
            {
               return mHeadItem.Name;
            }
            else
            {
               return string.Empty;
            }
         }
         set
         {
            if (mHeadItem != null)
            {
               mHeadItem.Name = value;
            }
         }
      }

      public bool Dimmed
      {
         get { return mHeadItem != null? mHeadItem.Dimmed: false; }
         set
         {
            // Dimming disables the page and undimming re-enables it, even when there is no header
            // item.
            PageEnabled = !value;

            if (mHeadItem != null)
            {
               mHeadItem.Dimmed = value;
            }
         }
      }

      public bool CanRename
      {
         get { return mHeadItem != null? mHeadItem.CanRename: false; }
         set
         {
            if (mHeadItem != null)
            {
               mHeadItem.CanRename = value;
            }
         }
      }

      public bool CanDrag
      {
         // Without a header CanDrag reads true, unlike the other flags, which read false; setting
         // it then has no effect.
         get { return mHeadItem != null ? mHeadItem.CanDrag : true; }
         set
         {
            if (mHeadItem != null)
            {
               mHeadItem.CanDrag = value;
            }
         }
      }

      public bool Selected
      {
         get { return mHeadItem != null? mHeadItem.Selected: false; }
         set
         {
            if (mHeadItem != null)
            {
               mHeadItem.Selected = value;
            }

            // Only selecting requests focus; clearing Selected leaves focus where it is.
            if (value)
            {
               Focus();
            }
         }
      }

      /// <summary>
      /// Starts at 0 and is only stored here; this class never reads or applies it.
      /// </summary>
      public int ScrollBarValue
      {
         get { return mScrollBarValue; }
         set { mScrollBarValue = value; }
      }

      public WorkbookTabHeaderItem HeaderItem { get { return mHeadItem; } }

      #endregion Properties
   }
}
