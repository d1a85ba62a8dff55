/*
 * Tests for ReportColumns, each built fresh from TestRow.Definition (Region as the group column,
 * then Customer, then Amount) so that no test sees another's changes. The tests cover finding
 * columns by data name, the group and filter columns, the visible count and when sorting is
 * needed. They also cover saving to XML and loading back under a culture with a decimal comma, the
 * defaults for missing elements, MergeColumnsFrom, and the difference between Equals and SetMatch.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using NorreLix;
using PelviMexUtilities;
using Xunit;

namespace PelviMex_Reporting_Library.Tests
{
    public class ReportColumnsTests
    {
        [Fact]
        public void ReportColumns_FindsColumnsAndTellsWhatTheReportNeeds()
        {
            ReportColumns Columns = TestRow.Definition().Columns;
            // Hiding Customer leaves Region and Amount visible, so NumColumnsVisible is 2 below,
            // while PrimaryFilterColumn still finds the hidden column.
            Columns.Columns[1].Visible = false;
            // The filter names are given in the wrong case: "customer" and "AMOUNT" still find
            // their columns, but "Date" names no column, so TertiaryFilterColumn is null.
            Columns.PrimaryFilterDataName = "customer";
            Columns.SecondaryFilterDataName = "AMOUNT";
            Columns.TertiaryFilterDataName = "Date";

            // Lookup by data name ignores case and returns the column object itself.
            Assert.Same(Columns.Columns[2], Columns.ColumnWithDataName("amount"));
            Assert.Same(Columns.Columns[0], Columns.GroupColumn);
            Assert.Same(Columns.Columns[1], Columns.PrimaryFilterColumn);
            Assert.Same(Columns.Columns[2], Columns.SecondaryFilterColumn);
            Assert.Null(Columns.TertiaryFilterColumn);
            Assert.Equal(2, Columns.NumColumnsVisible);

            // A group column needs sorting even when its SortDirection is NONE.
            Assert.True(Columns.SortingNeeded);
            // With no group column and every SortDirection left at its default, no sorting is
            // needed; one descending column brings it back.
            Columns.Columns[0].GroupBy = false;
            Assert.False(Columns.SortingNeeded);
            Columns.Columns[2].SortDirection = ReportColumn.T_SORT_DIRECTION.DES;
            Assert.True(Columns.SortingNeeded);
        }

        [Fact]
        public void SaveAndLoad_RoundTripThroughAFileInAnyCulture()
        {
            // The culture belongs to the test thread, so it is restored in the finally block
            // before other code runs on that thread.
            CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
            // German formats 0.25 as "0,25", so the text check below shows that Save writes
            // numbers the same way in any culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            string FileName = Path.GetTempFileName();
            try
            {
                ReportColumns Columns = TestRow.Definition().Columns;
                // Non-default values for Source, SortDirection and width, so the round trip has to
                // carry each of them.
                Columns.Columns[1].Source = "";
                Columns.Columns[1].SortDirection = ReportColumn.T_SORT_DIRECTION.ASC;
                Columns.Columns[2].PreferredProportionalWidth = 0.25;
                Columns.PrimaryFilterDataName = "Region";
                Columns.SecondaryFilterDataName = "Customer";
                Columns.TertiaryFilterDataName = "Amount";
                XmlDocument Doc = new XmlDocument();
                // Save writes into an element it is given, so the document needs its root element
                // first.
                Doc.AppendChild(Doc.CreateElement("Columns"));
                Columns.Save(new CSimpleXmlElement(Doc.DocumentElement));
                Doc.Save(FileName);
                Assert.Contains(">0.25<", File.ReadAllText(FileName));

                XmlDocument Read = new XmlDocument();
                // Keeping whitespace leaves the text nodes between saved elements in the tree, so
                // Load has to step past them for the comparison below to hold.
                Read.PreserveWhitespace = true;
                Read.Load(FileName);
                ReportColumns Loaded = new ReportColumns();
                Loaded.Load(new CSimpleXmlElement(Read.DocumentElement));
                // Assert.Equal compares through ReportColumns.Equals, so this checks every column
                // field by position.
                Assert.Equal(Columns, Loaded);
                // The three filter names are checked in their own order.
                Assert.Equal(new string[] { "Region", "Customer", "Amount" }, new string[] { Loaded.PrimaryFilterDataName, Loaded.SecondaryFilterDataName, Loaded.TertiaryFilterDataName });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture;
                File.Delete(FileName);
            }
        }

        [Fact]
        public void Load_MissingElementsTakeTheDefaults()
        {
            XmlDocument Doc = new XmlDocument();
            // Only the primary filter and one column with just a DataName are present.
            Doc.LoadXml("<Columns><PrimaryFilter>Amount</PrimaryFilter><Column><DataName>Amount</DataName></Column></Columns>");
            ReportColumns Loaded = new ReportColumns();
            Loaded.Load(new CSimpleXmlElement(Doc.DocumentElement));

            // Filter elements that are missing load as empty strings.
            Assert.Equal("", Loaded.SecondaryFilterDataName);
            Assert.Equal("", Loaded.TertiaryFilterDataName);
            // A column equal to a new ReportColumn with only DataName set shows that every other
            // field keeps its constructor default.
            Assert.Equal(new ReportColumn() { DataName = "Amount" }, Assert.Single(Loaded.Columns));
        }

        [Fact]
        public void MergeColumnsFrom_ChangesOnlyDataKindAndAppendsNewColumns()
        {
            ReportColumns Columns = TestRow.Definition().Columns;
            ReportColumns Newer = new ReportColumns();
            // "CUSTOMER" matches the existing Customer column despite its case; its Title and
            // DataKind differ from that column's.
            Newer.Columns.Add(new ReportColumn() { DataName = "CUSTOMER", Title = "Client", DataKind = ReportColumn.T_DATA_KIND.FINANCIAL });
            // Date matches no existing column, so merging appends it.
            ReportColumn Date = new ReportColumn() { DataName = "Date" };
            Newer.Columns.Add(Date);
            Columns.MergeColumnsFrom(Newer);

            // Three original columns plus the appended Date give 4.
            Assert.Equal(4, Columns.Columns.Count);
            Assert.Equal(ReportColumn.T_DATA_KIND.FINANCIAL, Columns.Columns[1].DataKind);
            // The merge leaves the Title as it was; only DataKind was taken from Newer.
            Assert.Equal("Customer", Columns.Columns[1].Title);
            // The appended column is the same object from Newer, not a copy.
            Assert.Same(Date, Columns.Columns[3]);
        }

        [Fact]
        public void SetMatchAndEquals_CompareColumnsByPosition()
        {
            ReportColumns Left = TestRow.Definition().Columns;
            ReportColumns Right = TestRow.Definition().Columns;
            Assert.True(Left.Equals(Right));

            // SetMatch looks only at DataName, ignoring case, and DataKind.
            Right.Columns[1].DataName = "CUSTOMER";
            Right.Columns[1].Title = "Client";
            // Equals also compares Title, so a changed title breaks equality while SetMatch still
            // holds.
            Assert.False(Left.Equals(Right));
            Assert.True(Left.SetMatch(Right));
            Right.Columns[1].DataKind = ReportColumn.T_DATA_KIND.FINANCIAL;
            Assert.False(Left.SetMatch(Right));

            // The same three columns in another order do not match, because columns are compared
            // by position.
            Assert.False(Left.SetMatch(new ReportColumns(new ReportColumn[] { Left.Columns[1], Left.Columns[0], Left.Columns[2] })));
        }

        [Fact]
        public void LocalizedStrings_ReadTheLibraryResources()
        {
            // Both strings are read from the library's resources; the second checks that "&" comes
            // through as a plain character.
            Assert.Equal("Ascending", ReportLabels.LocalizedStrings.ASC);
            Assert.Equal("Products & Preferred Supplier", ReportLabels.LocalizedStrings.DEFAULT_PRODUCT_PREFERRED_SUPPLIER_TITLE);
        }
    }
}
