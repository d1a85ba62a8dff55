using System.Collections.Generic;

namespace NorreLix
{
    /// <summary>
    /// The caller's rows split into groups by the raw value of the definition's group column. The
    /// groups come in the order of their first rows, and each keeps its rows in the order given.
    /// With no group column, every row is in one group.
    /// </summary>
    public sealed class ReportGroups
    {
        private ReportDefinition _Definition;
        private List<List<InterfaceReportColumnData>> _Groups;

        public ReportGroups(ReportDefinition Definition, IEnumerable<InterfaceReportColumnData> Rows)
        {
            _Definition = Definition;
            _Groups = new List<List<InterfaceReportColumnData>>();
            ReportColumn GroupCol = Definition.Columns.GroupColumn;
            List<object> GroupValues = new List<object>();
            foreach (InterfaceReportColumnData Row in Rows)
            {
                object Value = GroupCol == null ? null : Row.DataForName(GroupCol.DataName);
                int Index = GroupValues.FindIndex(V => Equals(V, Value));
                if (Index < 0)
                {
                    Index = GroupValues.Count;
                    GroupValues.Add(Value);
                    Groups.Add(new List<InterfaceReportColumnData>());
                }
                Groups[Index].Add(Row);
            }
        }

        public ReportDefinition Definition
        {
            get { return _Definition; }
            set { _Definition = value; }
        }

        public List<List<InterfaceReportColumnData>> Groups
        {
            get { return _Groups; }
            set { _Groups = value; }
        }
    }
}
