namespace NorreLix
{
    /// <summary>
    /// What a report shows: its columns, and whether each group is collapsed to one line.
    /// </summary>
    public sealed class ReportDefinition
    {
        private ReportColumns _Columns;
        private bool _CollapseGroupIndicated;

        public ReportDefinition()
        {
            Columns = new ReportColumns();
        }

        public ReportColumns Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }

        /// <summary>
        /// When set, each group is printed as one line of totals instead of a heading and its rows.
        /// </summary>
        public bool CollapseGroupIndicated
        {
            get { return _CollapseGroupIndicated; }
            set { _CollapseGroupIndicated = value; }
        }
    }
}
