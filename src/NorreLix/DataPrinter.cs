using System;
using System.Collections.Generic;
using System.Drawing;

namespace NorreLix
{
    /// <summary>
    /// Lays a renderer's lines out on pages and draws one page at a time: the column titles at the
    /// top of every page, as many lines as fit below them, and the footer when ShowFooter is set.
    /// </summary>
    public sealed class DataPrinter
    {
        /// <summary>
        /// Where a page is drawn: its Graphics, and the page and margin bounds in that Graphics' units.
        /// </summary>
        public sealed class DeviceContext
        {
            private Graphics _g;
            private Rectangle _MarginBounds;
            private Rectangle _PageBounds;

            public Graphics g
            {
                get { return _g; }
                set { _g = value; }
            }

            public Rectangle MarginBounds
            {
                get { return _MarginBounds; }
                set { _MarginBounds = value; }
            }

            public Rectangle PageBounds
            {
                get { return _PageBounds; }
                set { _PageBounds = value; }
            }
        }

        private bool _ShowFooter;
        private ReportRenderer _Renderer;
        private float _TotalWidthOfColumns;
        // A null alignment marks a group heading, drawn in bold across all the columns.
        private List<string[]> _Lines = new List<string[]>();
        private List<T_HORIZONTAL_ALIGNMENT[]> _Alignments = new List<T_HORIZONTAL_ALIGNMENT[]>();
        private float _LineHeight;
        private int _LinesPerPage;
        private int _NumPages;
        private int _PageNumber;
        private Font _Font = new Font(FontFamily.GenericSansSerif, 8);
        private Font _BoldFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);

        public DataPrinter()
        {
        }

        /// <summary>
        /// Whether each page ends with "Page n of m".
        /// </summary>
        public bool ShowFooter
        {
            get { return _ShowFooter; }
            set { _ShowFooter = value; }
        }

        /// <summary>
        /// Gathers the renderer's lines for Options and works out how many fit on a page of DC,
        /// below the titles and above the footer. Returns the number of lines.
        /// </summary>
        public int Initialise(DeviceContext DC, ReportDefinition Options, ReportRenderer Renderer, float TotalWidthOfColumns)
        {
            _Renderer = Renderer;
            _TotalWidthOfColumns = TotalWidthOfColumns;
            _Lines.Clear();
            _Alignments.Clear();
            Renderer.Render(Options);
            _LineHeight = _BoldFont.GetHeight(DC.g);
            _LinesPerPage = Math.Max(1, (int)(DC.MarginBounds.Height / _LineHeight) - (ShowFooter ? 2 : 1));
            _NumPages = Math.Max(1, (_Lines.Count + _LinesPerPage - 1) / _LinesPerPage);
            _PageNumber = 0;
            return _Lines.Count;
        }

        internal void AddLine(string[] Values, T_HORIZONTAL_ALIGNMENT[] Alignments)
        {
            _Lines.Add(Values);
            _Alignments.Add(Alignments);
        }

        internal void AddHeading(string Heading)
        {
            AddLine(new string[] { Heading }, null);
        }

        public void ResetPrintPage(DeviceContext DC)
        {
            _PageNumber = 0;
        }

        /// <summary>
        /// Draws the next page onto DC.g inside DC.MarginBounds. Returns whether more pages follow.
        /// </summary>
        public bool PrintPage(DeviceContext DC)
        {
            float Y = DC.MarginBounds.Top;
            DrawLine(DC, Y, _Renderer.ColRenderers.ColumnTitles, _Renderer.ColRenderers.ColumnTitleAlignments, _BoldFont);
            int Last = Math.Min(_Lines.Count, (_PageNumber + 1) * _LinesPerPage);
            for (int lx = _PageNumber * _LinesPerPage; lx < Last; lx++)
            {
                Y += _LineHeight;
                if (_Alignments[lx] == null)
                {
                    DrawCell(DC, _Lines[lx][0], T_HORIZONTAL_ALIGNMENT.LEFT, _BoldFont, new RectangleF(DC.MarginBounds.Left, Y, _TotalWidthOfColumns, _LineHeight));
                }
                else
                {
                    DrawLine(DC, Y, _Lines[lx], _Alignments[lx], _Font);
                }
            }
            _PageNumber++;
            if (ShowFooter)
            {
                string Footer = String.Format("Page {0} of {1}", _PageNumber, _NumPages);
                DrawCell(DC, Footer, T_HORIZONTAL_ALIGNMENT.CENTRE, _Font, new RectangleF(DC.MarginBounds.Left, DC.MarginBounds.Bottom - _LineHeight, DC.MarginBounds.Width, _LineHeight));
            }
            return _PageNumber < _NumPages;
        }

        /// <summary>
        /// Draws each value in its column's width, from the left margin.
        /// </summary>
        private void DrawLine(DeviceContext DC, float Y, string[] Values, T_HORIZONTAL_ALIGNMENT[] Alignments, Font LineFont)
        {
            float X = DC.MarginBounds.Left;
            float[] Widths = _Renderer.ColRenderers.Widths;
            for (int cx = 0; cx < Values.Length; cx++)
            {
                DrawCell(DC, Values[cx], Alignments[cx], LineFont, new RectangleF(X, Y, Widths[cx], _LineHeight));
                X += Widths[cx];
            }
        }

        private static void DrawCell(DeviceContext DC, string Value, T_HORIZONTAL_ALIGNMENT Align, Font CellFont, RectangleF Cell)
        {
            using (StringFormat Format = new StringFormat(StringFormatFlags.NoWrap))
            {
                Format.Trimming = StringTrimming.EllipsisCharacter;
                if (Align == T_HORIZONTAL_ALIGNMENT.CENTRE) Format.Alignment = StringAlignment.Center;
                if (Align == T_HORIZONTAL_ALIGNMENT.RIGHT) Format.Alignment = StringAlignment.Far;
                DC.g.DrawString(Value, CellFont, Brushes.Black, Cell, Format);
            }
        }
    }
}
