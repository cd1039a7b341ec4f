namespace Autodesk.Takeoff.Common.Enums
{
    /// <summary>The commands of the View and Window menus; each is registered under its name.</summary>
    public enum ECommand
    {
        /// <summary>The documents palette shows details.</summary>
        VIEWDOCDETAIL,
        /// <summary>The documents palette shows a list.</summary>
        VIEWDOCLIST,
        /// <summary>The documents palette shows small thumbnails.</summary>
        VIEWDOCSMALLTHUMB,
        /// <summary>The documents palette shows large thumbnails.</summary>
        VIEWDOCLARGETHUMB,
        /// <summary>Shows or hides the documents palette.</summary>
        VIEWDOCUMENTS,
        /// <summary>Shows or hides the bookmarks palette.</summary>
        VIEWBOOKMARKS,
        /// <summary>Shows or hides the takeoff list palette.</summary>
        VIEWTLP,
        /// <summary>Shows or hides the tool palette.</summary>
        VIEWTOOLS,
        /// <summary>Shows or hides the contextual toolbar.</summary>
        VIEWTOOLBAR,
        /// <summary>Shows or hides the layers palette.</summary>
        VIEWLAYERS,
        /// <summary>Shows or hides the properties palette.</summary>
        VIEWPROPERTIES,
        /// <summary>Shows or hides the models palette.</summary>
        VIEWMODELS,
        /// <summary>Shows or hides the navigator palette.</summary>
        VIEWNAVIGATOR,
        /// <summary>Shows or hides the workbook.</summary>
        VIEWWORKBOOK,
        /// <summary>Shows or hides the search palette.</summary>
        VIEWSEARCH,
        /// <summary>Brings back the default layout of bars and palettes.</summary>
        VIEWRESETLAYOUT,
        /// <summary>Shows or hides the labels of takeoffs.</summary>
        VIEWLABELS,
        /// <summary>Snaps points to the geometry of the drawing.</summary>
        SNAPTOGEOMETRY,
        /// <summary>Shows the drawing in colour.</summary>
        VIEWCOLOR,
        /// <summary>Shows the drawing in gray scale.</summary>
        VIEWGRAYSCALE,
        /// <summary>Shows the drawing in black and white.</summary>
        VIEWBLACKANDWHITE,
        /// <summary>Looks at the model from the front.</summary>
        STANDARD_VIEW_FRONT,
        /// <summary>Looks at the model from the back.</summary>
        STANDARD_VIEW_BACK,
        /// <summary>Looks at the model from the left.</summary>
        STANDARD_VIEW_LEFT,
        /// <summary>Looks at the model from the right.</summary>
        STANDARD_VIEW_RIGHT,
        /// <summary>Looks at the model from the top.</summary>
        STANDARD_VIEW_TOP,
        /// <summary>Looks at the model from the bottom.</summary>
        STANDARD_VIEW_BOTTOM,
        /// <summary>Looks at the model from the front, bottom and left.</summary>
        STANDARD_VIEW_FRONTBOTTOMLEFT,
        /// <summary>Looks at the model from the front, bottom and right.</summary>
        STANDARD_VIEW_FRONTBOTTOMRIGHT,
        /// <summary>Looks at the model from the front, top and left.</summary>
        STANDARD_VIEW_FRONTTOPLEFT,
        /// <summary>Looks at the model from the front, top and right.</summary>
        STANDARD_VIEW_FRONTTOPRIGHT,
        /// <summary>The zoom tool.</summary>
        ZOOM,
        /// <summary>The zoom window tool.</summary>
        ZOOMRECT,
        /// <summary>Fits the sheet to the viewer.</summary>
        FITTOWINDOW
    }
}
