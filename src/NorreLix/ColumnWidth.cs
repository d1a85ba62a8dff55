namespace NorreLix
{
    /// <summary>
    /// A displayed column and the width it is given on the page.
    /// </summary>
    public sealed class ColumnWidth
    {
        private ReportColumn _Column;
        private float _Width;

        public ColumnWidth(ReportColumn Column)
        {
            _Column = Column;
        }

        public ReportColumn Column
        {
            get { return _Column; }
            set { _Column = value; }
        }

        public float Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
    }
}
