using System;
using System.Globalization;
using PelviMexUtilities;

namespace NorreLix
{
    /// <summary>
    /// One column of a report: the data it shows, its title and alignment, and whether it is shown,
    /// grouped on, sorted and totalled.
    /// </summary>
    public sealed class ReportColumn
    {
        /// <summary>
        /// FINANCIAL columns are summed for collapsed groups. TEXT is every other kind of data.
        /// </summary>
        public enum T_DATA_KIND { TEXT, FINANCIAL };

        public enum T_SORT_DIRECTION { NONE, ASC, DES };

        private string _DataName;
        private string _Title;
        private string _Source;
        private T_DATA_KIND _DataKind;
        private T_HORIZONTAL_ALIGNMENT _Align;
        private bool _Visible;
        private bool _GroupBy;
        private bool _ShowTotal;
        private T_SORT_DIRECTION _SortDirection;
        private double _PreferredProportionalWidth;

        /// <summary>
        /// A visible TEXT column, aligned LEFT, not grouped, sorted or totalled, with a preferred
        /// proportional width of 1.
        /// </summary>
        public ReportColumn()
        {
            DataName = "";
            Title = "";
            Source = "";
            Visible = true;
            PreferredProportionalWidth = 1;
        }

        /// <summary>
        /// The name that rows are asked for this column's data by.
        /// </summary>
        public string DataName
        {
            get { return _DataName; }
            set { _DataName = value; }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Where the data comes from. Columns sharing the group column's Source stay displayed
        /// when groups are collapsed.
        /// </summary>
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        public T_DATA_KIND DataKind
        {
            get { return _DataKind; }
            set { _DataKind = value; }
        }

        public T_HORIZONTAL_ALIGNMENT Align
        {
            get { return _Align; }
            set { _Align = value; }
        }

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public bool GroupBy
        {
            get { return _GroupBy; }
            set { _GroupBy = value; }
        }

        public bool ShowTotal
        {
            get { return _ShowTotal; }
            set { _ShowTotal = value; }
        }

        public T_SORT_DIRECTION SortDirection
        {
            get { return _SortDirection; }
            set { _SortDirection = value; }
        }

        /// <summary>
        /// This column's share of the page width, relative to the other displayed columns.
        /// </summary>
        public double PreferredProportionalWidth
        {
            get { return _PreferredProportionalWidth; }
            set { _PreferredProportionalWidth = value; }
        }

        /// <summary>
        /// True when Right has the same DataName, ignoring case as ReportColumns.ColumnWithDataName
        /// does, and the same DataKind.
        /// </summary>
        public bool MatchKind(ReportColumn Right)
        {
            return DataName.ToUpper().Equals(Right.DataName.ToUpper()) && DataKind == Right.DataKind;
        }

        /// <summary>
        /// Every setting that Save writes is compared. DataName is compared with its case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ReportColumn)) return false;
            ReportColumn Right = (ReportColumn)obj;

            return DataName == Right.DataName && Title == Right.Title && Source == Right.Source
                && DataKind == Right.DataKind && Align == Right.Align && Visible == Right.Visible
                && GroupBy == Right.GroupBy && ShowTotal == Right.ShowTotal
                && SortDirection == Right.SortDirection
                && PreferredProportionalWidth == Right.PreferredProportionalWidth;
        }

        /// <summary>
        /// Each setting becomes a child element of Element. The width is written culture-invariant.
        /// </summary>
        public void Save(CSimpleXmlElement Element)
        {
            Element.AddChildElement("DataName", DataName);
            Element.AddChildElement("Title", Title);
            Element.AddChildElement("Source", Source);
            Element.AddChildElement("DataKind", DataKind.ToString());
            Element.AddChildElement("Align", Align.ToString());
            Element.AddChildElement("Visible", Visible.ToString());
            Element.AddChildElement("GroupBy", GroupBy.ToString());
            Element.AddChildElement("ShowTotal", ShowTotal.ToString());
            Element.AddChildElement("SortDirection", SortDirection.ToString());
            Element.AddChildElement("PreferredProportionalWidth", PreferredProportionalWidth.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads what Save writes. A missing element leaves its setting as it is, which for a new
        /// column is the constructor's default.
        /// </summary>
        public void Load(CSimpleXmlElement Element)
        {
            DataName = Element.GetElement("DataName", DataName);
            Title = Element.GetElement("Title", Title);
            Source = Element.GetElement("Source", Source);
            DataKind = (T_DATA_KIND)Enum.Parse(typeof(T_DATA_KIND), Element.GetElement("DataKind", DataKind.ToString()));
            Align = (T_HORIZONTAL_ALIGNMENT)Enum.Parse(typeof(T_HORIZONTAL_ALIGNMENT), Element.GetElement("Align", Align.ToString()));
            Visible = bool.Parse(Element.GetElement("Visible", Visible.ToString()));
            GroupBy = bool.Parse(Element.GetElement("GroupBy", GroupBy.ToString()));
            ShowTotal = bool.Parse(Element.GetElement("ShowTotal", ShowTotal.ToString()));
            SortDirection = (T_SORT_DIRECTION)Enum.Parse(typeof(T_SORT_DIRECTION), Element.GetElement("SortDirection", SortDirection.ToString()));
            PreferredProportionalWidth = double.Parse(Element.GetElement("PreferredProportionalWidth", PreferredProportionalWidth.ToString("R", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
    }
}
