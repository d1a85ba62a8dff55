/*
 * Picks which report columns are shown and builds per-row arrays of titles, alignments, values and
 * totals, in display order. The constructor filters the definition's columns through
 * ColumnIsDisplayed, so every array built later has one entry per shown column, in the same order.
 * Widths stays null until RecalcWidths or SetColWidths runs. SetColWidths turns each
 * PreferredProportionalWidth into a width on the page margins, and RecalcWidths does the reverse,
 * turning current widths back into fractions of their sum.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NorreLix
{
    public sealed class ColumnWidths
    {
        /// <summary>
        /// Filled only by RecalcWidths or SetColWidths; null before either is called.
        /// </summary>
        private float[] _Widths;
        private List<ColumnWidth> _Columns;
        private float _TotalWidthOfColumns;

        public ColumnWidths(ReportGroups Groups)
        {
            Columns = new List<ColumnWidth>();
            foreach (ReportColumn Col in Groups.Definition.Columns.Columns)
            {
                // Column order follows the definition, but hidden columns get no entry, so indexes
                // here differ from the definition's indexes.
                if (ColumnIsDisplayed( Col, Groups.Definition))
                {
                    ColumnWidth NewCol = new ColumnWidth(Col);
                    Columns.Add(NewCol);
                }
            }
        }

        public List<ColumnWidth> Columns
        {
            get { return _Columns; }
            set { _Columns = value; }
        }

        public float[] Widths
        {
            get { return _Widths; }
        }

        public string[] ColumnTitles
        {
            get
            {
                string[] Result = new string[Columns.Count];
                for (int cx = 0; cx < Columns.Count; cx++) Result[cx] = Columns[cx].Column.Title;
                return Result;
            }
        }

        public T_HORIZONTAL_ALIGNMENT[] ColumnTitleAlignments
        {
            get
            {
                T_HORIZONTAL_ALIGNMENT[] Result = new T_HORIZONTAL_ALIGNMENT[Columns.Count];
                // Titles are centred whatever the column's own data alignment is.
                for (int cx = 0; cx < Columns.Count; cx++) Result[cx] = T_HORIZONTAL_ALIGNMENT.CENTRE;
                return Result;
            }
        }

        public T_HORIZONTAL_ALIGNMENT[] ColumnDataAlignments
        {
            get
            {
                T_HORIZONTAL_ALIGNMENT[] Result = new T_HORIZONTAL_ALIGNMENT[Columns.Count];
                for (int cx = 0; cx < Columns.Count; cx++) Result[cx] = Columns[cx].Column.Align;
                return Result;
            }
        }

        public string[] ColumnDataValues(InterfaceReportColumnData ColumnData)
        {
            string[] Result = new string[Columns.Count];
            for (int cx = 0; cx < Columns.Count; cx++)
            {
                Result[cx] = ColumnData.VisualRepresentationOfData(Columns[cx].Column.DataName);
            }
            return Result;
        }

        public object[] ColumnDataValuesRaw(InterfaceReportColumnData ColumnData)
        {
            object[] Result = new object[Columns.Count];
            for (int cx = 0; cx < Columns.Count; cx++)
            {
                Result[cx] = ColumnData.DataForName(Columns[cx].Column.DataName);
            }
            return Result;
        }

        /// <summary>
        /// Totals are consumed in order by FINANCIAL columns only, so Totals holds one entry per
        /// financial column, not one per column; other columns show their row data. Example:
        /// columns Name (text), Amount and Tax (financial) with Totals [10, null] give Name's data,
        /// the total text for 10, and null for Tax.
        /// </summary>
        public string[] CollapsedTotalValues(InterfaceReportColumnData ColumnData, List<decimal?> Totals)
        {
            string[] Result = new string[Columns.Count];
            int TotalIndex = 0;
            int ResultIndex = 0;
            foreach (ColumnWidth Col in Columns)
            {
                if (Col.Column.DataKind == ReportColumn.T_DATA_KIND.FINANCIAL)
                {
                    if (ResultIndex < Result.Length)
                    {
                        if (TotalIndex < Totals.Count)
                        {
                            decimal? Value = Totals[TotalIndex];
                            // A null total still uses up its slot in Totals and leaves a null
                            // string in the result, not an empty one.
                            if (Value != null)
                            {
                                Result[ResultIndex] = ColumnData.VisualRepresentationOfTotal(Col.Column.DataName, Col.Column.DataKind, Totals[TotalIndex].Value);
                            }
                            TotalIndex++;
                        }
                        ResultIndex++;
                    }
                }
                else
                {
                    if (ResultIndex < Result.Length)
                    {
                        Result[ResultIndex] = ColumnData.VisualRepresentationOfData(Col.Column.DataName);
                        ResultIndex++;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Unlike CollapsedTotalValues, Totals is indexed by column position here, and a null list,
        /// a short list or a null entry yields an empty string.
        /// </summary>
        public string[] TotalValues(InterfaceReportColumnData ColumnData, List<decimal?> Totals)
        {
            string[] Result = new string[Columns.Count];
            for (int cx = 0; cx < Columns.Count; cx++)
            {
                if (Totals != null && cx < Totals.Count && (Totals[cx]!=null ) && ( Totals[cx].HasValue ) )
                {
                    Result[cx] = ColumnData.VisualRepresentationOfTotal(Columns[cx].Column.DataName, Columns[cx].Column.DataKind, Totals[cx].Value);
                }
                else
                {
                    Result[cx] = "";
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns the first group-by column in definition order, or null when none is marked.
        /// </summary>
        public static ReportColumn GroupColumn(ReportDefinition Definition)
        {
            foreach (ReportColumn RC in Definition.Columns.Columns)
            {
                if (RC.GroupBy) return RC;
            }
            return null;
        }

        public static bool ColumnIsDisplayed(ReportColumn Col, ReportDefinition Definition)
        {
            // In collapsed mode a group column must exist, otherwise nothing is shown; the
            // group-by column is always shown, plus visible columns that either show a total or
            // share the group column's Source.
            if (Definition.CollapseGroupIndicated)
            {
                    ReportColumn GrpCol = GroupColumn(Definition);
                    if (GrpCol == null) return false;
                    if (Col.GroupBy || ( Col.Visible && ( Col.ShowTotal || Col.Source == GrpCol.Source ) ) ) return true;
                    return false;
            }
            else
            {
                // Otherwise the group-by column is hidden and only visible columns show.
                return (Col.Visible && !Col.GroupBy);
            }
        }

        public float TotalWidthOfColumns
        {
            get { return _TotalWidthOfColumns; }
            set { _TotalWidthOfColumns = value; }
        }

        /// <summary>
        /// Sum of widths divided by sum of proportions, the width that a proportion of 1.0 stands
        /// for. Example: widths 140 and 210 with proportions 0.2 and 0.3 give 350 / 0.5 = 700.
        /// </summary>
        public float UnscaledWidth
        {
            get
            {
                float denominator = 0f;
                foreach (ColumnWidth C in Columns)
                {
                    denominator += (float)C.Column.PreferredProportionalWidth;
                }

                float totalWidthOfColumns = 0f;
                for (int i = 0; i < Columns.Count; i++)
                {
                    totalWidthOfColumns += Columns[i].Width;
                }
                return totalWidthOfColumns / denominator;

            }
        }

        /// <summary>
        /// Records each current width and their total, then stores each width as a fraction of that
        /// total, so the proportions sum to 1. Example: widths 100 and 300 become 0.25 and 0.75.
        /// </summary>
        public void RecalcWidths()
        {
            _Widths = new float[Columns.Count];
            // Size the columns so that they will fit on the page.
            float TotalWidth = 0;

            for (int i = 0; i < Columns.Count; i++)
            {
                _Widths[i] = Columns[i].Width;
                TotalWidth += Widths[i];
            }

            TotalWidthOfColumns = TotalWidth;


            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].Column.PreferredProportionalWidth = ( Widths[i] / TotalWidth);
            }
        }

        public float SetColWidths(DataPrinter.DeviceContext DC)
        {
            // Ensure that the full report width is fully occupied by the columns
            double OccupiedWidth = 0;
            foreach (ColumnWidth Col in Columns)
            {
                OccupiedWidth += Col.Column.PreferredProportionalWidth;
            }

            double RDenominator = OccupiedWidth;
            // Flooring the divisor at 1 stops proportions that sum below 1 from being stretched,
            // so they fill only that share of the margin width; sums above 1 are shrunk to fit.
            // Example: a 700 margin with 0.2 and 0.3 gives 140 and 210; with 1 and 3 it gives 175
            // and 525.
            if (RDenominator < 1) RDenominator = 1;
            foreach (ColumnWidth Col in Columns)
            {
                // Column widths and the Widths array use the same formula, so both agree after
                // this call.
                Col.Width = (float)((Col.Column.PreferredProportionalWidth) * DC.MarginBounds.Width / RDenominator);
            }

            _Widths = new float[Columns.Count];

            // Size the columns so that they will fit on the page.
            float WidthNow = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                _Widths[i] = (float)(Columns[i].Column.PreferredProportionalWidth * DC.MarginBounds.Width / RDenominator);
                WidthNow = WidthNow + _Widths[i];
            }

            TotalWidthOfColumns = WidthNow;
            return WidthNow;
        }

    }
}
