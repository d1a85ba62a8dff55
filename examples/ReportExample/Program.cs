/*
 * Builds a report definition grouped by region, saves its columns to an XML file beside the PDF,
 * and reloads them from that file. It then makes 120 sales rows, groups them and hands them to
 * ReportPDFer to write the PDF. The exit code is 2 when no file is given, 1 when the PDF save
 * fails and 0 on success. A failed XML round trip is only reported, and the PDF is still written
 * from the in-memory definition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NorreLix;
using PelviMexUtilities;

namespace ReportExample
{
    /// <summary>
    /// One sale: the caller's own row, which supplies its values to the report by DataName.
    /// </summary>
    public sealed class SaleRow : InterfaceReportColumnData
    {
        private string _Region;
        private string _Customer;
        private decimal _Amount;

        public SaleRow(string Region, string Customer, decimal Amount)
        {
            _Region = Region;
            _Customer = Customer;
            _Amount = Amount;
        }

        /// <summary>
        /// Any name other than Region or Customer returns the amount, so an unknown name also
        /// yields a decimal.
        /// </summary>
        public object DataForName(string Name)
        {
            if (Name == "Region") return _Region;
            if (Name == "Customer") return _Customer;
            return _Amount;
        }

        public string VisualRepresentationOfData(string Name)
        {
            object Value = DataForName(Name);
            // The amount is the only non-string value, so every other name reaches the string
            // cast. N2 uses the current culture, e.g. 12.5 gives "12.50" under en-US.
            if (Value is decimal) return ((decimal)Value).ToString("N2");
            return (string)Value;
        }

        /// <summary>
        /// DataName and DataKind are ignored, so every total gets the same "Total " label.
        /// </summary>
        public string VisualRepresentationOfTotal(string DataName, ReportColumn.T_DATA_KIND DataKind, decimal Value)
        {
            return "Total " + Value.ToString("N2");
        }
    }

    /// <summary>
    /// Writes a sales report, grouped by region, to the PDF named on the command line, with its
    /// column definitions in an XML file beside it. Add "landscape" to turn the pages.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] Args)
        {
            if (Args.Length < 1)
            {
                Console.WriteLine("usage: ReportExample.exe FILE.pdf [landscape]");
                return 2;
            }
            // A full path makes ChangeExtension give an absolute XML path, e.g. "out/sales.pdf"
            // becomes ".../out/sales.xml".
            string PdfFile = Path.GetFullPath(Args[0]);
            // Only an exact, case-sensitive "landscape" turns the pages.
            bool Landscape = Args.Length > 1 && Args[1] == "landscape";

            ReportDefinition Definition = new ReportDefinition();
            Definition.Columns.Columns.Add(new ReportColumn() { DataName = "Region", Title = "Region", GroupBy = true });
            Definition.Columns.Columns.Add(new ReportColumn() { DataName = "Customer", Title = "Customer", PreferredProportionalWidth = 0.7 });
            Definition.Columns.Columns.Add(new ReportColumn() { DataName = "Amount", Title = "Amount", DataKind = ReportColumn.T_DATA_KIND.FINANCIAL, Align = T_HORIZONTAL_ALIGNMENT.RIGHT, ShowTotal = true, PreferredProportionalWidth = 0.3 });

            string XmlFile = Path.ChangeExtension(PdfFile, ".xml");
            try
            {
                XmlDocument Doc = new XmlDocument();
                Doc.AppendChild(Doc.CreateElement("ReportColumns"));
                Definition.Columns.Save(new CSimpleXmlElement(Doc.DocumentElement));
                Doc.Save(XmlFile);
                // A fresh document forces Load to read the file on disk rather than the tree just
                // built.
                Doc = new XmlDocument();
                Doc.Load(XmlFile);
                Definition.Columns.Load(new CSimpleXmlElement(Doc.DocumentElement));
                Console.WriteLine("Wrote and loaded back the column definitions: " + XmlFile);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not write the column definitions: " + ex.Message);
            }

            List<InterfaceReportColumnData> Rows = new List<InterfaceReportColumnData>();
            foreach (string Region in new string[] { "North", "South", "East" })
            {
                // Each region's amounts run from 12.50 to 500.00 and sum to 12.5 × 820 = 10250.
                // Rows are added region by region, so the groups come out as North, South, East.
                for (int ix = 1; ix <= 40; ix++) Rows.Add(new SaleRow(Region, Region + " customer " + ix, ix * 12.5m));
            }

            bool Saved = ReportPDFer.SaveReportAsPDF(new ReportGroups(Definition, Rows), PdfFile, Landscape);
            Console.WriteLine((Saved ? "Saved " : "Failed to save ") + Rows.Count + " rows to " + PdfFile);
            return Saved ? 0 : 1;
        }
    }
}
