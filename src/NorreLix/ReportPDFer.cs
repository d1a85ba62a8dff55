/*
 * Renders a report into an A4 PDF by drawing each printed page into an in-memory EMF+ metafile and
 * placing that image on a PDF page. A first metafile serves only as a drawing surface for fixing
 * column widths and initialising the printer. After that, one fresh metafile per page is filled by
 * DataPrinter.PrintPage until it reports no more pages. Any exception makes the method return
 * false, and the PDF document and drawing objects are disposed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using C1.C1Pdf;

namespace NorreLix
{
    public sealed class ReportPDFer
    {
        public ReportPDFer()
        {
        }

        /// <summary>
        /// A throwaway bitmap supplies the reference device context the metafile needs; its handle
        /// is released only after the metafile is created.
        /// </summary>
        private static Metafile MetaFile(int Width, int Height)
        {
            Bitmap DummyBitmap = new Bitmap(100, 100);
            Graphics DummyGraphics = Graphics.FromImage(DummyBitmap);
            IntPtr hdc = DummyGraphics.GetHdc();

            Metafile Result = new Metafile(hdc, new RectangleF(0, 0, Width, Height), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);

            DummyGraphics.ReleaseHdc(hdc);
            DummyGraphics.Dispose();
            DummyBitmap.Dispose();

            return Result;
        }

        public static bool SaveReportAsPDF(ReportGroups Report, string FileName, bool Landscape)
        {
            
            bool Result = true;
            DataPrinter DP = new DataPrinter();
            DP.ShowFooter = true;
            ReportRenderer RP = new ReportRenderer(DP, Report);
            C1PdfDocument ExportDoc = null;
            Metafile MF = null;
            Graphics PageGraphics = null;
            try
            {
                ExportDoc = new C1PdfDocument(PaperKind.A4, Landscape);
                ExportDoc.FontType = FontTypeEnum.Embedded;
                // Page sizes are in hundredths of an inch, matching A4 at 8.27 by 11.69 inches;
                // the margins leave half an inch on each side.
                int PageX = 1169;
                int PageY = 827;
                if (Landscape)
                {
                    PageX = 1169;
                    PageY = 827;
                }
                else
                {
                    PageX = 827;
                    PageY = 1169;
                }
                Rectangle Page = new Rectangle(0, 0, PageX, PageY);
                Rectangle PageMargins = new Rectangle(50, 50, PageX - 100, PageY - 100);
                MF = MetaFile(PageX, PageY);
                PageGraphics = Graphics.FromImage(MF);
                DataPrinter.DeviceContext DC = new DataPrinter.DeviceContext();
                DC.MarginBounds = PageMargins;
                DC.PageBounds = Page;
                DC.g = PageGraphics;
                // Column widths are fixed against the margin width before the printer is
                // initialised with their total.
                float TotalWidthOfColumns = RP.ColRenderers.SetColWidths(DC);
                

                // Clear rect then print it to the file
                PageGraphics.Clear(Color.White);
                DP.Initialise(DC, RP.Options, RP, TotalWidthOfColumns);
                DP.ResetPrintPage(DC);
                PageGraphics.Dispose();
                MF.Dispose();
                bool PageNotAdded = true;

                while (true)
                {
                    // The first pass draws on the document's current page, and each later pass
                    // adds a page first, so no blank page follows the last one.
                    if (!PageNotAdded) ExportDoc.Pages.Add();

                    MF = MetaFile(PageX, PageY);
                    PageGraphics = Graphics.FromImage(MF);
                    PageGraphics.Clear(Color.White);      // This clear causes generated PDF page to be white, not transparent
                    DC.g = PageGraphics;
                    bool More = DP.PrintPage(DC);
                    DC.g = null;
                    ExportDoc.ImageQuality = ImageQualityEnum.High;
                    PageGraphics.Dispose();
                    // Converts hundredths of an inch to points, e.g. 827 becomes 595.44 and 1169
                    // becomes 841.68.
                    ExportDoc.DrawImage(MF, new RectangleF(0, 0, (PageX / 100.0f) * 72.0f, (PageY / 100.0f) * 72.0f));    // Annoyingly, C1Pdf thinks that the metafile measurements are in poinst (1/72 of an inch)
                    MF.Dispose();
                    if (!More) break;
                    PageNotAdded = false;
                }

                ExportDoc.Save(FileName);
            }
            catch (Exception)
            {
                Result = false;
            }
            finally
            {
                if (PageGraphics != null) PageGraphics.Dispose();
                if (MF != null) MF.Dispose();
                if (ExportDoc != null) ExportDoc.Dispose();
            }

            return Result;
        }

    }
}
