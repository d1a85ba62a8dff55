using System;
using System.Collections.Generic;
using PelviMexUtilities;

namespace NorreLix
{
    /// <summary>
    /// Ordered column definitions plus the DataNames of up to three filter columns. Column order is
    /// significant, because SetMatch and Equals compare by position.
    /// </summary>
    public sealed class ReportColumns
    {
        private List<ReportColumn> _Columns;
        private string _PrimaryFilterDataName;      // DataName of the column which has a complex filter for the report
        private string _SecondaryFilterDataName;    // DataName of the column which has a complex filter for the report
        private string _TertiaryFilterDataName;    // DataName of the column which has a complex filter for the report

        public ReportColumns()
        {
            Columns = new List<ReportColumn>();
            // Only the primary filter name gets an empty default here. The secondary and tertiary
            // names stay null until they are set or loaded.
            PrimaryFilterDataName = "";
        }

        /// <summary>
        /// The column objects from the array go into a new list as the same references. All three
        /// filter names stay null.
        /// </summary>
        public ReportColumns(ReportColumn[] Cols)
        {
            Columns = new List<ReportColumn>();
            Columns.AddRange( Cols );
        }

        /// <summary>
        /// Return true if every column matches the kind of the corresponding column in the source
        /// </summary>
        public bool SetMatch(ReportColumns Right)
        {
            // Columns are compared by position, so the same columns in a different order do not
            // match.
            if (Columns.Count != Right.Columns.Count) return false;
            for (int cx = 0; cx < Columns.Count; cx++)
            {
                if (!Columns[cx].MatchKind(Right.Columns[cx])) return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {

            // Only the columns are compared. The three filter names play no part in equality.
            if (obj == null || !(obj is ReportColumns)) return false;
            ReportColumns Right = (ReportColumns)obj;

            if (Columns.Count != Right.Columns.Count) return false;
            for (int cx = 0; cx < Columns.Count; cx++)
            {
                if (!Columns[cx].Equals(Right.Columns[cx])) return false;
            }
            return true;
        }

        // The primary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // The column nominated must already exist in the column list
        public string PrimaryFilterDataName
        {
            get { return _PrimaryFilterDataName; }
            set { _PrimaryFilterDataName = value; }
        }

        // The primary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // We specify the column involved - which must already exist in the column list

        public ReportColumn PrimaryFilterColumn
        {
            get
            {
                return ColumnWithDataName(PrimaryFilterDataName);
            }
        }

        // The secondary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // The column nominated must already exist in the column list
        public string SecondaryFilterDataName
        {
            get { return _SecondaryFilterDataName; }
            set { _SecondaryFilterDataName = value; }
        }

        // The secondary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // We specify the column involved - which must already exist in the column list

        public ReportColumn SecondaryFilterColumn
        {
            get
            {
                return ColumnWithDataName(SecondaryFilterDataName);
            }
        }

        // The tertiary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // The column nominated must already exist in the column list
        public string TertiaryFilterDataName
        {
            get { return _TertiaryFilterDataName; }
            set { _TertiaryFilterDataName = value; }
        }

        // The tertiary filter column allows a number of complex filters to exist without having to define a series of new columns in the database lists
        // We specify the column involved - which must already exist in the column list

        public ReportColumn TertiaryFilterColumn
        {
            get
            {
                return ColumnWithDataName(TertiaryFilterDataName);
            }
        }

        /// <summary>
        /// Columns are matched by DataName, ignoring case. A column that already exists keeps all
        /// its settings except DataKind, which follows the source. New columns go after all
        /// existing ones, in source order, as the same objects rather than copies.
        /// </summary>
        public void MergeColumnsFrom(ReportColumns ColumnsToMerge)
        {
            // New columns are collected apart and only looked up against the existing list. So two
            // source columns with the same new DataName are both added.
            List<ReportColumn> ColumnsToAdd = new List<ReportColumn>();
            foreach (ReportColumn NewCol in ColumnsToMerge.Columns)
            {
                ReportColumn ExistingColumn = ColumnWithDataName(NewCol.DataName);
                if (ExistingColumn == null)
                {
                    // We dont have this one, copy the whole thing in
                    ColumnsToAdd.Add(NewCol);
                }
                else if (ExistingColumn.DataKind != NewCol.DataKind)
                {
                    // Type has changed, just change the data kind
                    ExistingColumn.DataKind = NewCol.DataKind;
                }
                // Otherwise, we have this column already, don't alter anything
            }
            Columns.AddRange(ColumnsToAdd);
        }

        /// <summary>
        /// List of Columns
        /// </summary>
        public List<ReportColumn> Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }


        /// <summary>
        /// Returns the first column marked GroupBy, or null if none is. Any later GroupBy columns
        /// are ignored here.
        /// </summary>
        public ReportColumn GroupColumn
        {
            get
            {
                foreach (ReportColumn Col in Columns)
                {
                    if (Col.GroupBy) return Col;
                }
                return null;
            }
        }

        /// <summary>
        /// The match uses ToUpper on both sides, so case is ignored. The first match wins. DataName
        /// must not be null.
        /// </summary>
        public ReportColumn ColumnWithDataName(string DataName)
        {
            string CaseIndependentDataName = DataName.ToUpper();
            if (Columns != null)
            {
                foreach (ReportColumn Col in Columns)
                {
                    if (Col.DataName.ToUpper().Equals(CaseIndependentDataName))
                    {
                        return Col;
                    }
                }
            }
            return null;
        }

        public bool SortingNeeded
        {
            get
            {
                // Check there's something to sort
                foreach (ReportColumn Col in Columns)
                {
                    // A group column counts as needing a sort even when its SortDirection is NONE.
                    if (!Col.GroupBy && Col.SortDirection == ReportColumn.T_SORT_DIRECTION.NONE) continue;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Number of visible columns in the report
        /// </summary>
        public int NumColumnsVisible
        {
            get
            {
                int Count = 0;
                foreach (ReportColumn Col in Columns)
                {
                    if (Col.Visible) Count++;
                }
                return Count;
            }
        }

        /// <summary>
        /// The secondary and tertiary names are written under PrimaryFilter2 and PrimaryFilter3.
        /// Load reads those same element names, so both must change together.
        /// </summary>
        public void Save(CSimpleXmlElement Element)
        {
            Element.AddChildElement("PrimaryFilter", PrimaryFilterDataName);
            Element.AddChildElement("PrimaryFilter2", SecondaryFilterDataName);
            Element.AddChildElement("PrimaryFilter3", TertiaryFilterDataName);
            foreach (ReportColumn Col in Columns)
            {
                CSimpleXmlElement XmlCol = Element.AddChildElement("Column");
                Col.Save( XmlCol );
            }
        }

        public void Load(CSimpleXmlElement Element)
        {
            // Loading replaces the whole column list. A missing filter element loads as an empty
            // string, not null.
            Columns.Clear();
            PrimaryFilterDataName = Element.GetElement("PrimaryFilter", "");
            SecondaryFilterDataName = Element.GetElement("PrimaryFilter2", "");
            TertiaryFilterDataName = Element.GetElement("PrimaryFilter3", "");
            List<CSimpleXmlElement> ColElements = Element.GetSimpleXmlElements("Column");
            foreach (CSimpleXmlElement XmlCol in ColElements)
            {
                ReportColumn NewCol = new ReportColumn();
                NewCol.Load(XmlCol);
                Columns.Add(NewCol);
            }
        }
    }
}
