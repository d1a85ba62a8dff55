/*
 * Tests for writing reports to PDF and for the printing path behind it. Report builds rows that
 * all share the region North, so they form one group. Print drives DataPrinter with a
 * ReportRenderer on an A4-sized bitmap to count the lines and the pages. Other tests check page
 * counts, page size and orientation, a failed save, how groups become lines, and how ReportGroups
 * splits rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NorreLix;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PelviMex_Reporting_Library.Tests
{
    public class ReportPDFerTests
    {
        private static ReportGroups Report(int NumRows, ReportDefinition Definition, List<decimal> Shown = null)
        {
            List<InterfaceReportColumnData> Rows = new List<InterfaceReportColumnData>();
            // Amounts run 0 to NumRows-1, and each row adds its shown totals to the same Shown
            // list, if one is given.
            for (int rx = 0; rx < NumRows; rx++) Rows.Add(new TestRow("North", "Customer " + rx, rx, Shown));
            return new ReportGroups(Definition, Rows);
        }

        [Fact]
        public void SaveReportAsPDF_WritesA4PagesThatFollowTheRows()
        {
            // A random subfolder lets the test point at a folder that does not exist, and lets it
            // remove everything at the end.
            string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            string FileName = Path.Combine(Folder, "report.pdf");

            Assert.True(ReportPDFer.SaveReportAsPDF(Report(10, TestRow.Definition()), FileName, false));
            Assert.Equal(1, PdfReader.Open(FileName, PdfDocumentOpenMode.Import).PageCount);

            Assert.True(ReportPDFer.SaveReportAsPDF(Report(150, TestRow.Definition()), FileName, false));
            PdfDocument Portrait = PdfReader.Open(FileName, PdfDocumentOpenMode.Import);
            Assert.Equal(2, Portrait.PageCount);
            // 595 by 842 points is A4 portrait.
            Assert.Equal(595, (int)Math.Round(Portrait.Pages[1].Width.Point));
            Assert.Equal(842, (int)Math.Round(Portrait.Pages[1].Height.Point));

            // Landscape pages hold fewer lines, so the same 150 rows need three pages, each wider
            // than tall.
            Assert.True(ReportPDFer.SaveReportAsPDF(Report(150, TestRow.Definition()), FileName, true));
            PdfDocument Landscape = PdfReader.Open(FileName, PdfDocumentOpenMode.Import);
            Assert.Equal(3, Landscape.PageCount);
            Assert.True(Landscape.Pages[2].Width.Point > Landscape.Pages[2].Height.Point);

            // Saving into a folder that does not exist returns false instead of throwing.
            Assert.False(ReportPDFer.SaveReportAsPDF(Report(10, TestRow.Definition()), Path.Combine(Folder, "missing", "report.pdf"), false));
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Prints onto a bitmap as the PDF does, and returns the lines and the pages printed.
        /// </summary>
        private static int[] Print(ReportGroups Groups)
        {
            DataPrinter Printer = new DataPrinter();
            Printer.ShowFooter = true;
            ReportRenderer Renderer = new ReportRenderer(Printer, Groups);
            // 827 by 1169 pixels is A4 at 100 pixels per inch.
            using (Bitmap Page = new Bitmap(827, 1169))
            using (Graphics G = Graphics.FromImage(Page))
            {
                DataPrinter.DeviceContext DC = new DataPrinter.DeviceContext();
                DC.g = G;
                DC.PageBounds = new Rectangle(0, 0, 827, 1169);
                // A 50-pixel margin on each side leaves 827-100 = 727 by 1169-100 = 1069.
                DC.MarginBounds = new Rectangle(50, 50, 727, 1069);
                // Column widths are set for this device context first; Initialise returns the
                // number of lines to print.
                int NumLines = Printer.Initialise(DC, Renderer.Options, Renderer, Renderer.ColRenderers.SetColWidths(DC));
                Printer.PrintPage(DC);
                // After one page has been printed, the reset must rewind to the first line;
                // otherwise the count below would miss pages.
                Printer.ResetPrintPage(DC);
                // PrintPage returns true while more pages follow, so the count starts at one for
                // the page that ends the loop.
                int NumPages = 1;
                while (Printer.PrintPage(DC)) NumPages++;
                return new int[] { NumLines, NumPages };
            }
        }

        [Fact]
        public void Printer_PagesEveryLineAndStartsAgainAfterReset()
        {
            // One heading, the rows and one total line: 150 lines fill two pages.
            Assert.Equal(new int[] { 150, 2 }, Print(Report(148, TestRow.Definition())));
            // No rows give no lines, yet one page is still printed.
            Assert.Equal(new int[] { 0, 1 }, Print(Report(0, TestRow.Definition())));
        }

        [Fact]
        public void Renderer_GivesEachGroupItsHeadingRowsAndTotals_OrOneLineCollapsed()
        {
            List<decimal> Shown = new List<decimal>();
            List<InterfaceReportColumnData> Rows = new List<InterfaceReportColumnData>();
            Rows.Add(new TestRow("North", "Ann", 1, Shown));
            Rows.Add(new TestRow("South", "Bob", 10, Shown));
            Rows.Add(new TestRow("North", "Cy", 2, Shown));
            ReportDefinition Definition = TestRow.Definition();

            // North gives a heading, Ann, Cy and a total (4 lines), and South gives a heading, Bob
            // and a total (3 lines): 7 in all.
            Assert.Equal(7, Print(new ReportGroups(Definition, Rows))[0]);
            // The totals are 1+2 = 3 for North and 10 for South, in the order each region first
            // appears.
            Assert.Equal(new decimal[] { 3, 10 }, Shown);

            Shown.Clear();
            Definition.CollapseGroupIndicated = true;
            // Collapsed, each group takes one line, and the totals are still asked for.
            Assert.Equal(2, Print(new ReportGroups(Definition, Rows))[0]);
            Assert.Equal(new decimal[] { 3, 10 }, Shown);

            // Without ShowTotal there is no total line, and without a group column no heading.
            Definition.CollapseGroupIndicated = false;
            Definition.Columns.Columns[2].ShowTotal = false;
            Definition.Columns.Columns[0].GroupBy = false;
            // With one ungrouped group and no totals, only the three rows remain.
            Assert.Equal(3, Print(new ReportGroups(Definition, Rows))[0]);
        }

        [Fact]
        public void ReportGroups_SplitsByGroupValueInTheOrderGiven()
        {
            TestRow Ann = new TestRow("North", "Ann", 1);
            TestRow Bob = new TestRow("South", "Bob", 2);
            TestRow Cy = new TestRow("North", "Cy", 3);
            ReportDefinition Definition = TestRow.Definition();

            List<List<InterfaceReportColumnData>> Groups = new ReportGroups(Definition, new TestRow[] { Ann, Bob, Cy }).Groups;
            // Rows join the group of their value in the order given, and groups follow the order
            // in which each value first appears.
            Assert.Equal(new InterfaceReportColumnData[] { Ann, Cy }, Groups[0]);
            Assert.Equal(new InterfaceReportColumnData[] { Bob }, Groups[1]);

            Definition.Columns.Columns[0].GroupBy = false;
            // With no group column, every row falls into one group.
            Assert.Single(new ReportGroups(Definition, new TestRow[] { Ann, Bob, Cy }).Groups);
        }
    }
}
