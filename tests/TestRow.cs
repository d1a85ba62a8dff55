using System;
using System.Collections.Generic;
using System.Globalization;
using NorreLix;

namespace PelviMex_Reporting_Library.Tests
{
    /// <summary>
    /// A caller's row with a Region, a Customer and an Amount. Every total it is asked to show is
    /// kept in Shown, when one is given.
    /// </summary>
    public sealed class TestRow : InterfaceReportColumnData
    {
        private Dictionary<string, object> _Values = new Dictionary<string, object>();
        private List<decimal> _Shown;

        public TestRow(string Region, string Customer, decimal Amount, List<decimal> Shown = null)
        {
            _Values["Region"] = Region;
            _Values["Customer"] = Customer;
            _Values["Amount"] = Amount;
            _Shown = Shown;
        }

        public object DataForName(string Name)
        {
            return _Values[Name];
        }

        public string VisualRepresentationOfData(string Name)
        {
            return Convert.ToString(_Values[Name], CultureInfo.InvariantCulture);
        }

        public string VisualRepresentationOfTotal(string DataName, ReportColumn.T_DATA_KIND DataKind, decimal Value)
        {
            if (_Shown != null) _Shown.Add(Value);
            return "T" + Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Region is the group column, then Customer, then Amount: FINANCIAL, RIGHT, with ShowTotal.
        /// Each has its own Source.
        /// </summary>
        public static ReportDefinition Definition()
        {
            ReportDefinition Result = new ReportDefinition();
            Result.Columns.Columns.Add(new ReportColumn() { DataName = "Region", Title = "Region", Source = "Regions", GroupBy = true });
            Result.Columns.Columns.Add(new ReportColumn() { DataName = "Customer", Title = "Customer", Source = "Customers" });
            Result.Columns.Columns.Add(new ReportColumn() { DataName = "Amount", Title = "Amount", Source = "Sales", DataKind = ReportColumn.T_DATA_KIND.FINANCIAL, Align = T_HORIZONTAL_ALIGNMENT.RIGHT, ShowTotal = true });
            return Result;
        }
    }
}
