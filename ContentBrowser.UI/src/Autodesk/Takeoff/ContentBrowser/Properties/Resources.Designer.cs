namespace Autodesk.Takeoff.ContentBrowser.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Takeoff.ContentBrowser.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Compare {
            get {
                object obj = ResourceManager.GetObject("HCB_Compare", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Delete {
            get {
                object obj = ResourceManager.GetObject("HCB_Delete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_2D_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_2D_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_2D_Takeoff_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_2D_Takeoff_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_3D_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_3D_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_3D_Takeoff_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_3D_Takeoff_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_DWF_32 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_DWF_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_NoImage {
            get {
                object obj = ResourceManager.GetObject("HCB_File_NoImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_NoImage_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_NoImage_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_Report_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_Report_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_File_Report_32 {
            get {
                object obj = ResourceManager.GetObject("HCB_File_Report_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Folder_Close_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_Folder_Close_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Folder_Close_32 {
            get {
                object obj = ResourceManager.GetObject("HCB_Folder_Close_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Folder_Open_16 {
            get {
                object obj = ResourceManager.GetObject("HCB_Folder_Open_16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Folder_Open_32 {
            get {
                object obj = ResourceManager.GetObject("HCB_Folder_Open_32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_Import {
            get {
                object obj = ResourceManager.GetObject("HCB_Import", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_NewFolder {
            get {
                object obj = ResourceManager.GetObject("HCB_NewFolder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap HCB_TakeoffBadge {
            get {
                object obj = ResourceManager.GetObject("HCB_TakeoffBadge", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string STR_AUTHOR {
            get {
                return ResourceManager.GetString("STR_AUTHOR", resourceCulture);
            }
        }
        
        internal static string STR_CHANGINGPUBLISHEDSCALE {
            get {
                return ResourceManager.GetString("STR_CHANGINGPUBLISHEDSCALE", resourceCulture);
            }
        }
        
        internal static string STR_CONTAINS {
            get {
                return ResourceManager.GetString("STR_CONTAINS", resourceCulture);
            }
        }
        
        internal static string STR_CREATED {
            get {
                return ResourceManager.GetString("STR_CREATED", resourceCulture);
            }
        }
        
        internal static string STR_CUSTOM {
            get {
                return ResourceManager.GetString("STR_CUSTOM", resourceCulture);
            }
        }
        
        internal static string STR_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_DOCUMENT_TITLE {
            get {
                return ResourceManager.GetString("STR_DOCUMENT_TITLE", resourceCulture);
            }
        }
        
        internal static string STR_DRAWINGUNITS {
            get {
                return ResourceManager.GetString("STR_DRAWINGUNITS", resourceCulture);
            }
        }
        
        internal static string STR_DWF_EXTENSION {
            get {
                return ResourceManager.GetString("STR_DWF_EXTENSION", resourceCulture);
            }
        }
        
        internal static string STR_HCBACCUMULATION {
            get {
                return ResourceManager.GetString("STR_HCBACCUMULATION", resourceCulture);
            }
        }
        
        internal static string STR_HCBADDITION {
            get {
                return ResourceManager.GetString("STR_HCBADDITION", resourceCulture);
            }
        }
        
        internal static string STR_HCBAUTHOR {
            get {
                return ResourceManager.GetString("STR_HCBAUTHOR", resourceCulture);
            }
        }
        
        internal static string STR_HCBDATEMODIFIED {
            get {
                return ResourceManager.GetString("STR_HCBDATEMODIFIED", resourceCulture);
            }
        }
        
        internal static string STR_HCBDEFAULTNAME {
            get {
                return ResourceManager.GetString("STR_HCBDEFAULTNAME", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETEDOCUMENTS {
            get {
                return ResourceManager.GetString("STR_HCBDELETEDOCUMENTS", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETEFOLDER {
            get {
                return ResourceManager.GetString("STR_HCBDELETEFOLDER", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETEMULTIFOLDER {
            get {
                return ResourceManager.GetString("STR_HCBDELETEMULTIFOLDER", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETEREPORT {
            get {
                return ResourceManager.GetString("STR_HCBDELETEREPORT", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETESHEET {
            get {
                return ResourceManager.GetString("STR_HCBDELETESHEET", resourceCulture);
            }
        }
        
        internal static string STR_HCBDELETION {
            get {
                return ResourceManager.GetString("STR_HCBDELETION", resourceCulture);
            }
        }
        
        internal static string STR_HCBDESCRIPTION {
            get {
                return ResourceManager.GetString("STR_HCBDESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_HCBDOCUMENTPROPERTIES {
            get {
                return ResourceManager.GetString("STR_HCBDOCUMENTPROPERTIES", resourceCulture);
            }
        }
        
        internal static string STR_HCBDRAGTOCHILDDETAIL {
            get {
                return ResourceManager.GetString("STR_HCBDRAGTOCHILDDETAIL", resourceCulture);
            }
        }
        
        internal static string STR_HCBDRAGTOCHILDSOLUTION {
            get {
                return ResourceManager.GetString("STR_HCBDRAGTOCHILDSOLUTION", resourceCulture);
            }
        }
        
        internal static string STR_HCBDRAGTOCHILDTITLE {
            get {
                return ResourceManager.GetString("STR_HCBDRAGTOCHILDTITLE", resourceCulture);
            }
        }
        
        internal static string STR_HCBEMPTYNAME {
            get {
                return ResourceManager.GetString("STR_HCBEMPTYNAME", resourceCulture);
            }
        }
        
        internal static string STR_HCBFOLDER {
            get {
                return ResourceManager.GetString("STR_HCBFOLDER", resourceCulture);
            }
        }
        
        internal static string STR_HCBFOLDERPROPERTIES {
            get {
                return ResourceManager.GetString("STR_HCBFOLDERPROPERTIES", resourceCulture);
            }
        }
        
        internal static string STR_HCBINVALIDCOLUMN {
            get {
                return ResourceManager.GetString("STR_HCBINVALIDCOLUMN", resourceCulture);
            }
        }
        
        internal static string STR_HCBLEGEND {
            get {
                return ResourceManager.GetString("STR_HCBLEGEND", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUCOMPARE {
            get {
                return ResourceManager.GetString("STR_HCBMENUCOMPARE", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUCOPY {
            get {
                return ResourceManager.GetString("STR_HCBMENUCOPY", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUCUT {
            get {
                return ResourceManager.GetString("STR_HCBMENUCUT", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUDELETE {
            get {
                return ResourceManager.GetString("STR_HCBMENUDELETE", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUDETAILVIEW {
            get {
                return ResourceManager.GetString("STR_HCBMENUDETAILVIEW", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUIMPORT {
            get {
                return ResourceManager.GetString("STR_HCBMENUIMPORT", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENULARGETHUMBNAILVIEW {
            get {
                return ResourceManager.GetString("STR_HCBMENULARGETHUMBNAILVIEW", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENULEGEND {
            get {
                return ResourceManager.GetString("STR_HCBMENULEGEND", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENULISTVIEW {
            get {
                return ResourceManager.GetString("STR_HCBMENULISTVIEW", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUNEWFOLDER {
            get {
                return ResourceManager.GetString("STR_HCBMENUNEWFOLDER", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUOPEN {
            get {
                return ResourceManager.GetString("STR_HCBMENUOPEN", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUOPTIONS {
            get {
                return ResourceManager.GetString("STR_HCBMENUOPTIONS", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUPASTE {
            get {
                return ResourceManager.GetString("STR_HCBMENUPASTE", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUPROPERTIES {
            get {
                return ResourceManager.GetString("STR_HCBMENUPROPERTIES", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENURENAME {
            get {
                return ResourceManager.GetString("STR_HCBMENURENAME", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUSMALLTHUMBNAILVIEW {
            get {
                return ResourceManager.GetString("STR_HCBMENUSMALLTHUMBNAILVIEW", resourceCulture);
            }
        }
        
        internal static string STR_HCBMENUVIEWOPTION {
            get {
                return ResourceManager.GetString("STR_HCBMENUVIEWOPTION", resourceCulture);
            }
        }
        
        internal static string STR_HCBMODEL {
            get {
                return ResourceManager.GetString("STR_HCBMODEL", resourceCulture);
            }
        }
        
        internal static string STR_HCBNAME {
            get {
                return ResourceManager.GetString("STR_HCBNAME", resourceCulture);
            }
        }
        
        internal static string STR_HCBRASTER {
            get {
                return ResourceManager.GetString("STR_HCBRASTER", resourceCulture);
            }
        }
        
        internal static string STR_HCBREPORT {
            get {
                return ResourceManager.GetString("STR_HCBREPORT", resourceCulture);
            }
        }
        
        internal static string STR_HCBREPORTPROPERTIES {
            get {
                return ResourceManager.GetString("STR_HCBREPORTPROPERTIES", resourceCulture);
            }
        }
        
        internal static string STR_HCBSCALE {
            get {
                return ResourceManager.GetString("STR_HCBSCALE", resourceCulture);
            }
        }
        
        internal static string STR_HCBSHEET {
            get {
                return ResourceManager.GetString("STR_HCBSHEET", resourceCulture);
            }
        }
        
        internal static string STR_HCBSHEETPROPERTIES {
            get {
                return ResourceManager.GetString("STR_HCBSHEETPROPERTIES", resourceCulture);
            }
        }
        
        internal static string STR_HCBSIZE {
            get {
                return ResourceManager.GetString("STR_HCBSIZE", resourceCulture);
            }
        }
        
        internal static string STR_HCBTAKEOFF {
            get {
                return ResourceManager.GetString("STR_HCBTAKEOFF", resourceCulture);
            }
        }
        
        internal static string STR_HCBUNITS {
            get {
                return ResourceManager.GetString("STR_HCBUNITS", resourceCulture);
            }
        }
        
        internal static string STR_INVALID_SCALE_CAPTION {
            get {
                return ResourceManager.GetString("STR_INVALID_SCALE_CAPTION", resourceCulture);
            }
        }
        
        internal static string STR_INVALID_SCALE_RANGE {
            get {
                return ResourceManager.GetString("STR_INVALID_SCALE_RANGE", resourceCulture);
            }
        }
        
        internal static string STR_INVALIDIMPORTEDFILE {
            get {
                return ResourceManager.GetString("STR_INVALIDIMPORTEDFILE", resourceCulture);
            }
        }
        
        internal static string STR_INVALIDIMPORTEDFILETITLE {
            get {
                return ResourceManager.GetString("STR_INVALIDIMPORTEDFILETITLE", resourceCulture);
            }
        }
        
        internal static string STR_LOCATION {
            get {
                return ResourceManager.GetString("STR_LOCATION", resourceCulture);
            }
        }
        
        internal static string STR_MODIFIED {
            get {
                return ResourceManager.GetString("STR_MODIFIED", resourceCulture);
            }
        }
        
        internal static string STR_NAMEALREADYEXIST_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_NAMEALREADYEXIST_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_NAMEALREADYEXIST_SOLUTION {
            get {
                return ResourceManager.GetString("STR_NAMEALREADYEXIST_SOLUTION", resourceCulture);
            }
        }
        
        internal static string STR_NEEDONESECTIONSHOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_NEEDONESECTIONSHOW_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_NEEDONESECTIONSHOW_SOLUTION {
            get {
                return ResourceManager.GetString("STR_NEEDONESECTIONSHOW_SOLUTION", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_ACTUALSCALENOTSET {
            get {
                return ResourceManager.GetString("STR_PROPERTY_ACTUALSCALENOTSET", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_INVALIDNAME {
            get {
                return ResourceManager.GetString("STR_PROPERTY_INVALIDNAME", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_INVALIDPROPORTION {
            get {
                return ResourceManager.GetString("STR_PROPERTY_INVALIDPROPORTION", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_ONPAGESCALENOTSET {
            get {
                return ResourceManager.GetString("STR_PROPERTY_ONPAGESCALENOTSET", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_ARCHI {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_ARCHI", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_CENTIMETERS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_CENTIMETERS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_ENGINEER {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_ENGINEER", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_FEET {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_FEET", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_FEETANDINCHES {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_FEETANDINCHES", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_INCHES {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_INCHES", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_KILOMETERS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_KILOMETERS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_METERS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_METERS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_MILES {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_MILES", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_MILLIMETERS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_MILLIMETERS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_POINTS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_POINTS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_TWIPS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_TWIPS", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_UNKNOWN {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string STR_PROPERTY_SCALE_YARDS {
            get {
                return ResourceManager.GetString("STR_PROPERTY_SCALE_YARDS", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISH_PERCENT {
            get {
                return ResourceManager.GetString("STR_PUBLISH_PERCENT", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISH_PROPERTY {
            get {
                return ResourceManager.GetString("STR_PUBLISH_PROPERTY", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISH_SHEETS {
            get {
                return ResourceManager.GetString("STR_PUBLISH_SHEETS", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISH_STEPS {
            get {
                return ResourceManager.GetString("STR_PUBLISH_STEPS", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISH_TAKEOFFENTITIES {
            get {
                return ResourceManager.GetString("STR_PUBLISH_TAKEOFFENTITIES", resourceCulture);
            }
        }
        
        internal static string STR_PUBLISHED {
            get {
                return ResourceManager.GetString("STR_PUBLISHED", resourceCulture);
            }
        }
        
        internal static string STR_REPORTSIZE {
            get {
                return ResourceManager.GetString("STR_REPORTSIZE", resourceCulture);
            }
        }
        
        internal static string STR_SCALE {
            get {
                return ResourceManager.GetString("STR_SCALE", resourceCulture);
            }
        }
        
        internal static string STR_SHEETSIZE {
            get {
                return ResourceManager.GetString("STR_SHEETSIZE", resourceCulture);
            }
        }
        
        internal static string STR_TYPE {
            get {
                return ResourceManager.GetString("STR_TYPE", resourceCulture);
            }
        }
        
        internal static string STR_VISITING_CANCELLED {
            get {
                return ResourceManager.GetString("STR_VISITING_CANCELLED", resourceCulture);
            }
        }
        
        internal static string STR_VISITING_FINISHED {
            get {
                return ResourceManager.GetString("STR_VISITING_FINISHED", resourceCulture);
            }
        }
        
        internal static string STR_VISITING_VISITING {
            get {
                return ResourceManager.GetString("STR_VISITING_VISITING", resourceCulture);
            }
        }
    }
}
