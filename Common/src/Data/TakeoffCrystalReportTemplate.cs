namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>A report template of the recent-reports list.</summary>
    public class TakeoffCrystalReportTemplate
    {
        /// <summary>Creates the template of the report with the name.</summary>
        public TakeoffCrystalReportTemplate(string reportName)
        {
            ReportName = reportName;
        }

        /// <summary>The name of the report.</summary>
        public string ReportName { get; private set; }

        /// <summary>Whether the report lists the objects under their items, as well as the groups and items.</summary>
        public bool IncludesObjects { get; set; }
    }
}
