using System;
using System.Collections.Generic;

namespace NorreLix
{
    /// <summary>
    /// Turns a report's groups into the lines that its DataPrinter prints, through the report's
    /// ColumnWidths.
    /// </summary>
    public sealed class ReportRenderer
    {
        private DataPrinter _Printer;
        private ReportGroups _Groups;
        private ColumnWidths _ColRenderers;

        public ReportRenderer(DataPrinter Printer, ReportGroups Groups)
        {
            _Printer = Printer;
            _Groups = Groups;
            ColRenderers = new ColumnWidths(Groups);
        }

        /// <summary>
        /// The displayed columns, their widths and their text.
        /// </summary>
        public ColumnWidths ColRenderers
        {
            get { return _ColRenderers; }
            set { _ColRenderers = value; }
        }

        /// <summary>
        /// The definition that Render lays the lines out by.
        /// </summary>
        public ReportDefinition Options
        {
            get { return _Groups.Definition; }
        }

        /// <summary>
        /// Hands the printer every line below the column titles. Normally each group gets a heading
        /// with its group column's value, its rows, and a line of sums when a displayed column has
        /// ShowTotal. With CollapseGroupIndicated each group gets one line, with a sum for each
        /// displayed FINANCIAL column.
        /// </summary>
        internal void Render(ReportDefinition Options)
        {
            ReportColumn GroupCol = Options.Columns.GroupColumn;
            T_HORIZONTAL_ALIGNMENT[] Alignments = ColRenderers.ColumnDataAlignments;
            foreach (List<InterfaceReportColumnData> Group in _Groups.Groups)
            {
                List<decimal?> Totals = GroupTotals(Group, Options.CollapseGroupIndicated);
                if (Options.CollapseGroupIndicated)
                {
                    _Printer.AddLine(ColRenderers.CollapsedTotalValues(Group[0], Totals), Alignments);
                    continue;
                }
                if (GroupCol != null) _Printer.AddHeading(Group[0].VisualRepresentationOfData(GroupCol.DataName));
                foreach (InterfaceReportColumnData Row in Group)
                {
                    _Printer.AddLine(ColRenderers.ColumnDataValues(Row), Alignments);
                }
                if (Totals.Exists(T => T != null)) _Printer.AddLine(ColRenderers.TotalValues(Group[0], Totals), Alignments);
            }
        }

        /// <summary>
        /// Collapsed: one sum for each displayed FINANCIAL column, in display order. Otherwise one
        /// entry for each displayed column: the sum where it has ShowTotal, else null.
        /// </summary>
        private List<decimal?> GroupTotals(List<InterfaceReportColumnData> Group, bool Collapsed)
        {
            List<decimal?> Result = new List<decimal?>();
            foreach (ColumnWidth Col in ColRenderers.Columns)
            {
                if (Collapsed ? Col.Column.DataKind == ReportColumn.T_DATA_KIND.FINANCIAL : Col.Column.ShowTotal)
                {
                    decimal Sum = 0;
                    foreach (InterfaceReportColumnData Row in Group) Sum += Convert.ToDecimal(Row.DataForName(Col.Column.DataName));
                    Result.Add(Sum);
                }
                else if (!Collapsed)
                {
                    Result.Add(null);
                }
            }
            return Result;
        }
    }
}
