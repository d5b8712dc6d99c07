using DevExpress.XtraReports.UI;

namespace Manufacture.UI
{
    /// <summary>
    /// Built-in layouts of the production plan's printouts (the plan window saves one as the default stored
    /// layout of its group when none is stored yet). The report's data is the plan: a header with the plan's
    /// number and dates, then a table of the plan positions the printout is about.
    /// </summary>
    internal static class PlanPrintoutLayout
    {
        /// <summary>Lays out the report: title and plan header, then one row per plan position that fits the filter.</summary>
        internal static void Build(XtraReport report, string title, string filter, string groupField, params (string Caption, string Expression)[] columns)
        {
            report.DisplayName = title;
            report.Name = report.GetType().Name;
            var header = new ReportHeaderBand { Name = "ReportHeader" };
            header.Controls.Add(new XRLabel { Name = "lblTitle", Text = title });
            header.Controls.Add(Label("lblPlan", "'Plan: ' + [DocNumber] + '  ' + [Description]"));
            header.Controls.Add(Label("lblDates", "'Od: ' + [StartDate] + '  Do: ' + [EndDate]"));
            report.Bands.Add(header);
            report.Bands.Add(new DetailBand { Name = "Detail" });

            var positions = new DetailReportBand { Name = "DetailReportPositions", DataMember = "ProductionPlanDetails", FilterString = filter };
            var captions = new XRTableRow { Name = "rowCaptions" };
            var values = new XRTableRow { Name = "rowValues" };
            foreach (var (caption, expression) in columns)
            {
                captions.Cells.Add(new XRTableCell { Text = caption });
                var cell = new XRTableCell();
                cell.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", expression));
                values.Cells.Add(cell);
            }
            var captionTable = new XRTable { Name = "tblCaptions" };
            captionTable.Rows.Add(captions);
            var valueTable = new XRTable { Name = "tblValues" };
            valueTable.Rows.Add(values);
            var positionsHeader = new ReportHeaderBand { Name = "PositionsHeader" };
            positionsHeader.Controls.Add(captionTable);
            positions.Bands.Add(positionsHeader);
            if (groupField != null)
            {
                var group = new GroupHeaderBand { Name = "GroupHeader" };
                group.GroupFields.Add(new GroupField(groupField));
                group.Controls.Add(Label("lblGroup", "[" + groupField + "]"));
                positions.Bands.Add(group);
            }
            var detail = new DetailBand { Name = "PositionsDetail" };
            detail.SortFields.Add(new GroupField(groupField ?? "LP"));
            detail.Controls.Add(valueTable);
            positions.Bands.Add(detail);
            report.Bands.Add(positions);
        }

        static XRLabel Label(string name, string expression)
        {
            var label = new XRLabel { Name = name };
            label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", expression));
            return label;
        }
    }

    /// <summary>The plan: its products and semi-products with quantities, dates and sites.</summary>
    public class PrintoutPlanning : XtraReport
    {
        public PrintoutPlanning()
        {
            PlanPrintoutLayout.Build(this, "Plan produkcji", "[PositionType] <> 'Operation'", null,
                ("LP", "[LP]"), ("Kod towaru", "[Item.ItemCode]"), ("Nazwa", "[Item.ItemName]"), ("Termin", "[DueDate]"),
                ("Plan", "[QTYPlanned]"), ("Z magazynu", "[QTYFromSite]"), ("Do produkcji", "[QTYToMake]"), ("JM", "[UOM]"));
        }
    }

    /// <summary>The plan's stock items: materials and items taken from the warehouse, with their source site.</summary>
    public class PrintoutPlanningMaterials : XtraReport
    {
        public PrintoutPlanningMaterials()
        {
            PlanPrintoutLayout.Build(this, "Plan - pozycje magazynowe", "[PositionType] = 'Material' Or [PositionType] = 'Receipt'", null,
                ("LP", "[LP]"), ("Kod towaru", "[Item.ItemCode]"), ("Nazwa", "[Item.ItemName]"), ("Ilość", "[QTYPlanned]"),
                ("Z magazynu", "[QTYFromSite]"), ("JM", "[UOM]"), ("Magazyn", "[SourceSite.SiteCode]"));
        }
    }

    /// <summary>The plan's operations: work centre, machine, times and planned dates.</summary>
    public class PrintoutPlanningOperations : XtraReport
    {
        public PrintoutPlanningOperations()
        {
            PlanPrintoutLayout.Build(this, "Plan - operacje", "[PositionType] = 'Operation'", null,
                ("LP", "[LP]"), ("Kod operacji", "[Operation.OperationCode]"), ("Nazwa operacji", "[Operation.OperationName]"),
                ("Gniazdo", "[MachineCenter.Name]"), ("Stanowisko", "[Machine.Name]"), ("Tpz", "[SetupTime]"), ("Ti", "[PlanedTime]"),
                ("Start", "[PlannedStartDate]"), ("Koniec", "[PlannedEndDate]"));
        }
    }

    /// <summary>Balance of the plan's semi-products, grouped by item.</summary>
    public class PrintoutPlanningSemiproductsGrouped : XtraReport
    {
        public PrintoutPlanningSemiproductsGrouped()
        {
            PlanPrintoutLayout.Build(this, "Plan - półprodukty bilans", "[PositionType] = 'SemiProduct' Or [PositionType] = 'Receipt'", "Item.ItemCode",
                ("Nazwa", "[Item.ItemName]"), ("Plan", "[QTYPlanned]"), ("Z magazynu", "[QTYFromSite]"), ("Do produkcji", "[QTYToMake]"),
                ("JM", "[UOM]"), ("Termin", "[DueDate]"));
        }
    }
}
