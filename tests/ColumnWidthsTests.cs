/*
 * Checks ColumnWidths against TestRow.Definition, built over no rows, since only the definition
 * matters. The tests cover which columns are displayed, plainly and when collapsed, and how their
 * titles, alignments, values and totals come out. They also cover how SetColWidths and
 * RecalcWidths share the margin width by proportion. Where the displayed set must change, the
 * definition is edited and a new ColumnWidths built. The width test keeps one instance to show
 * that proportions are read when SetColWidths runs.
 */
using System.Collections.Generic;
using System.Drawing;
using NorreLix;
using Xunit;

namespace PelviMex_Reporting_Library.Tests
{
    public class ColumnWidthsTests
    {
        private static ColumnWidths Widths(ReportDefinition Definition)
        {
            return new ColumnWidths(new ReportGroups(Definition, new TestRow[0]));
        }

        [Fact]
        public void ColumnWidths_ShowsTheVisibleColumnsButTheGroupColumn()
        {
            ReportDefinition Definition = TestRow.Definition();
            // A column with Visible false must stay out of every array.
            Definition.Columns.Columns.Add(new ReportColumn() { DataName = "Hidden", Visible = false });
            ColumnWidths Cols = Widths(Definition);
            TestRow Row = new TestRow("North", "Ann", 5);

            Assert.Equal(new string[] { "Customer", "Amount" }, Cols.ColumnTitles);
            Assert.Equal(new T_HORIZONTAL_ALIGNMENT[] { T_HORIZONTAL_ALIGNMENT.CENTRE, T_HORIZONTAL_ALIGNMENT.CENTRE }, Cols.ColumnTitleAlignments);
            Assert.Equal(new T_HORIZONTAL_ALIGNMENT[] { T_HORIZONTAL_ALIGNMENT.LEFT, T_HORIZONTAL_ALIGNMENT.RIGHT }, Cols.ColumnDataAlignments);
            Assert.Equal(new string[] { "Ann", "5" }, Cols.ColumnDataValues(Row));
            Assert.Equal(new object[] { "Ann", 5m }, Cols.ColumnDataValuesRaw(Row));
            // In the plain layout a null total becomes an empty string.
            Assert.Equal(new string[] { "", "T7" }, Cols.TotalValues(Row, new List<decimal?> { null, 7 }));
        }

        [Fact]
        public void ColumnWidths_Collapsed_ShowsTheGroupTotalledAndSameSourceColumns()
        {
            ReportDefinition Definition = TestRow.Definition();
            Definition.CollapseGroupIndicated = true;
            ColumnWidths Cols = Widths(Definition);
            Assert.Equal(new string[] { "Region", "Amount" }, Cols.ColumnTitles);
            Assert.Equal(new string[] { "North", "T7" }, Cols.CollapsedTotalValues(new TestRow("North", "Ann", 5), new List<decimal?> { 7 }));

            // Matching the group column's Source keeps Customer displayed when collapsed.
            Definition.Columns.Columns[1].Source = "Regions";
            Assert.Equal(new string[] { "Region", "Customer", "Amount" }, Widths(Definition).ColumnTitles);

            // A null total leaves its own column empty; the next total stays in its column.
            Definition.Columns.Columns[1].DataKind = ReportColumn.T_DATA_KIND.FINANCIAL;
            // Unlike the plain layout at 835, a collapsed null total stays null rather than "".
            Assert.Equal(new string[] { "North", null, "T7" }, Widths(Definition).CollapsedTotalValues(new TestRow("North", "Ann", 5), new List<decimal?> { null, 7 }));

            // With no group column nothing is displayed.
            Definition.Columns.Columns[0].GroupBy = false;
            Assert.Empty(Widths(Definition).Columns);
        }

        [Fact]
        public void SetColWidths_SpreadsTheMarginByProportion()
        {
            ReportDefinition Definition = TestRow.Definition();
            Definition.Columns.Columns[1].PreferredProportionalWidth = 0.4;
            Definition.Columns.Columns[2].PreferredProportionalWidth = 0.3;
            ColumnWidths Cols = Widths(Definition);
            DataPrinter.DeviceContext DC = new DataPrinter.DeviceContext();
            DC.MarginBounds = new Rectangle(50, 50, 727, 1069);

            // Proportions summing below 1 leave space unused.
            Assert.Equal(508.9, Cols.SetColWidths(DC), 2);
            Assert.Equal(290.8, Cols.Widths[0], 2);
            Assert.Equal(218.1, Cols.Columns[1].Width, 2);
            // UnscaledWidth stays the full margin width even when the columns use less.
            Assert.Equal(727, Cols.UnscaledWidth, 2);

            Definition.Columns.Columns[1].PreferredProportionalWidth = 2;
            Definition.Columns.Columns[2].PreferredProportionalWidth = 2;
            // Proportions summing above 1 are scaled down: 2 / (2 + 2) × 727 = 363.5 each, 727 in
            // all.
            Assert.Equal(727, Cols.SetColWidths(DC), 2);
            Assert.Equal(363.5, Cols.Columns[0].Width, 2);

            Cols.Columns[0].Width = 300;
            Cols.Columns[1].Width = 100;
            // Widths 300 and 100 give a total of 400. They are written back into the definition as
            // 300/400 = 0.75 and 100/400 = 0.25.
            Cols.RecalcWidths();
            Assert.Equal(400, Cols.TotalWidthOfColumns);
            Assert.Equal(0.75, Definition.Columns.Columns[1].PreferredProportionalWidth, 5);
            Assert.Equal(0.25, Definition.Columns.Columns[2].PreferredProportionalWidth, 5);
        }
    }
}
