// A stand-in for C1.C1Pdf, a commercial PDF library that no package registry serves. It holds only
// the members that ReportPDFer calls, and hands the PDF itself on to PDFsharp.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace C1.C1Pdf
{
    /// <summary>
    /// This stand-in draws no text of its own, so the font type changes nothing.
    /// </summary>
    public enum FontTypeEnum { Embedded };

    /// <summary>
    /// Each value is the resolution, in dots per inch, that DrawImage renders an image at.
    /// </summary>
    public enum ImageQualityEnum { High = 300 };

    /// <summary>
    /// A PDF document whose pages all have the size and orientation it was made with. It starts
    /// with one page.
    /// </summary>
    public sealed class C1PdfDocument : IDisposable
    {
        /// <summary>
        /// Adds pages to its document.
        /// </summary>
        public sealed class PageCollection
        {
            private C1PdfDocument _Owner;

            public PageCollection(C1PdfDocument Owner)
            {
                _Owner = Owner;
            }

            public void Add()
            {
                PdfPage Page = _Owner._Document.AddPage();
                Page.Width = XUnit.FromPoint(_Owner._PageSize.Width);
                Page.Height = XUnit.FromPoint(_Owner._PageSize.Height);
            }
        }

        private PdfDocument _Document = new PdfDocument();
        private XSize _PageSize;
        private PageCollection _Pages;
        private FontTypeEnum _FontType;
        private ImageQualityEnum _ImageQuality = ImageQualityEnum.High;

        /// <summary>
        /// Pages take the paper's size in points, turned on their side when Landscape is set.
        /// </summary>
        public C1PdfDocument(PaperKind Paper, bool Landscape)
        {
            XSize Size = PageSizeConverter.ToSize((PageSize)Enum.Parse(typeof(PageSize), Paper.ToString()));
            _PageSize = Landscape ? new XSize(Size.Height, Size.Width) : Size;
            _Pages = new PageCollection(this);
            Pages.Add();
        }

        public PageCollection Pages
        {
            get { return _Pages; }
        }

        public FontTypeEnum FontType
        {
            get { return _FontType; }
            set { _FontType = value; }
        }

        public ImageQualityEnum ImageQuality
        {
            get { return _ImageQuality; }
            set { _ImageQuality = value; }
        }

        /// <summary>
        /// Renders Img into a bitmap at ImageQuality's resolution and places it on the last page,
        /// stretched to Rect, which is in points.
        /// </summary>
        public void DrawImage(Image Img, RectangleF Rect)
        {
            float Scale = (int)ImageQuality / 72f;
            using (Bitmap Raster = new Bitmap((int)(Rect.Width * Scale), (int)(Rect.Height * Scale)))
            using (MemoryStream Png = new MemoryStream())
            {
                using (Graphics G = Graphics.FromImage(Raster))
                {
                    G.DrawImage(Img, 0, 0, Raster.Width, Raster.Height);
                }
                Raster.Save(Png, ImageFormat.Png);
                Png.Position = 0;
                using (XGraphics Gfx = XGraphics.FromPdfPage(_Document.Pages[_Document.PageCount - 1]))
                {
                    Gfx.DrawImage(XImage.FromStream(Png), Rect.X, Rect.Y, Rect.Width, Rect.Height);
                }
            }
        }

        public void Save(string FileName)
        {
            _Document.Save(FileName);
        }

        public void Dispose()
        {
            _Document.Dispose();
        }
    }
}
