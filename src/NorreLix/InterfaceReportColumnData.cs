/*
 * Supplies a row's raw values, display text, and formatted totals by column data name.
 */
namespace NorreLix
{
    public interface InterfaceReportColumnData
    {
        object DataForName(string Name);
        string VisualRepresentationOfData(string Name);
        string VisualRepresentationOfTotal(string DataName, ReportColumn.T_DATA_KIND DataKind, decimal Value);
    }
}
