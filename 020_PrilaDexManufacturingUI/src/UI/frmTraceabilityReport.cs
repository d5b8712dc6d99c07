/*
 * Builds a read-only tree of production and stock documents linked to the serial numbers passed to
 * the form, and lets the user search it, expand or collapse it, refresh it and print it. On Load
 * the handlers are wired, ConfigureTreeList creates nine columns, and GetDataSource runs a chain
 * of SQL queries over the shared uow connection, each one fed the IDs returned by earlier ones.
 * The results are joined in memory into Node objects whose root becomes the tree list's virtual
 * data source. Each node's cell array is read by column absolute index, so it must follow the
 * column order. The search and toolbar handlers walk the built nodes, and NodeCellStyle colours
 * cells from the hidden style column.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.Helpers;
using System.Linq;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Core.CustomEventArgs;
using System.Drawing;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;

namespace PrilaDex.Manufacturing.UI.UI
{
    public partial class frmTraceabilityReport : PrilaDex.Manufacturing.UI.UITemplates.UIBaseDoc
    {
        #region EventHandlers definitions

        /// <summary>
        /// Static event raised from every constructor with the new form as sender, before Load
        /// runs, so subscribers can adjust any instance as it is created.
        /// </summary>
        public static event System.EventHandler OnFormInitialized = null;
        /// <summary>
        /// Raised at the end of a successful Load, after the tree is built and collapsed; it is not
        /// raised if Load throws.
        /// </summary>
        public event System.EventHandler OnLoaded = null;
        /// <summary>
        /// Raised by GetDataSource before any query runs; a handler that sets Cancel stops the tree
        /// from being built.
        /// </summary>
        public event System.EventHandler<CancelableEventArgs> OnBeforeGetDataSource = null;

        public bool BlockBeforeCollapseEvent { get; set; } = false;

        #endregion

        /// <summary>
        /// Serial numbers the report is built for: they go into the first query, the window title
        /// and the red highlighting in NodeCellStyle.
        /// </summary>
        public List<String> SelectedSerialNumbers { get; set; } = new List<string>();

        /// <summary>
        /// Only stores the arguments and hooks Load; handlers, columns and data are set up in
        /// FrmTraceabilityReport_Load, once the form is about to be shown.
        /// </summary>
        public frmTraceabilityReport(String objectID, List<String> selectedSerialNumbers)
        {
            InitializeComponent();

            // The list reference is stored as given, so a null list would make String.Join and the
            // first query fail during Load.
            SelectedSerialNumbers = selectedSerialNumbers;
            this.ID = objectID;

            // Event on Load of the form
            this.Load += FrmTraceabilityReport_Load;

            // Call to raise Events on initialization of form
            OnFormInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wires the handlers, appends the serial numbers to the title, then creates the columns
        /// before loading data, because Node cells are read by column absolute index. Any exception
        /// stops the remaining steps and is shown in a message box.
        /// </summary>
        public void FrmTraceabilityReport_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Subscribing here rather than in the constructor means each handler is attached
                // once per Load of the form.
                buttonRefresh.ItemClick += ButtonRefresh_ItemClick;
                buttonPrint.ItemClick += ButtonPrint_ItemClick;
                buttonExpandRelatedList.ItemClick += ButtonExpandRelatedList_ItemClick;
                buttonCollapseList.ItemClick += ButtonCollapseList_ItemClick;
                buttonExpandList.ItemClick += ButtonExtendList_ItemClick;

                tlTraceability.NodeCellStyle += TreeList1_NodeCellStyle;
                tlTraceability.BeforeCollapse += TlTraceability_BeforeCollapse;
                tlTraceability.ParseFindPanelText += TlTraceability_ParseFindPanelText;

                // With the serial numbers "A" and "B" the title gets "  SN: A, B" appended.
                this.Text += "  SN: " + String.Join(", ", SelectedSerialNumbers);

                ConfigureTreeList();
                // Data is loaded only after ConfigureTreeList has run, since the nine-value cell
                // arrays need the nine columns to exist.
                GetDataSource();

                // Starts the report showing only the top-level order nodes; the user opens deeper
                // levels with the toolbar or the search.
                tlTraceability.CollapseAll();

                OnLoaded?.Invoke(sender, e);

            }
            catch (Exception xe)
            {
                XtraMessageBox.Show(xe.Message);
            }
        }

        /// <summary>
        /// Runs when the find panel parses its text: it expands the paths to the nodes whose first
        /// or third column contains that text, and still lets the find panel apply its own search.
        /// </summary>
        private void TlTraceability_ParseFindPanelText(object sender, DevExpress.Data.ParseFindPanelTextEventArgs e)
        {
            // Only allow this event if not empty
            if (String.IsNullOrWhiteSpace(e.FindPanelText)) return;

            // Preload tree so after search is initialized there is no significant delay in user interface
            PreloadTree(tlTraceability);

            // Expands the ancestors of every match and focuses the first one, before the built-in
            // search acts on the same text.
            FindAndExpand(tlTraceability, e.FindPanelText);

            // Allow further processing of the event.
            ((HandledEventArgs)e).Handled = false;
        }

        /// <summary>
        /// Jumps to the nodes that show the first selected serial number with the "SN: " prefix
        /// used by delivery nodes. With no serial numbers, FirstOrDefault gives null and the text
        /// searched is "SN: ".
        /// </summary>
        private void ButtonExpandRelatedList_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Preload tree so after search is initialized there is no significant delay in user interface
            PreloadTree(tlTraceability);

            FindAndExpand(tlTraceability, "SN: " + SelectedSerialNumbers.FirstOrDefault());

        }

        /// <summary>
        /// Expanding every node makes the tree list ask the Node data for every level of children,
        /// so the recursive walk in FindNodes can reach the whole tree. BeginUpdate and EndUpdate
        /// keep the list from redrawing while this happens.
        /// </summary>
        private void PreloadTree(TreeList treeList)
        {
            treeList.BeginUpdate();
            treeList.ExpandAll();
            treeList.CollapseAll();
            treeList.EndUpdate();
        }

        // Recursive method to find nodes containing the search text
        IEnumerable<TreeListNode> FindNodes(TreeListNode parent, string searchText)
        {
            // Depth-first walk that adds the node itself and then the matches from each child, so
            // results come out in display order from top to bottom.
            List<TreeListNode> nodes = new List<TreeListNode>();
            if (parent == null) return nodes;
            // A case-insensitive substring test on column 0 (the list text) and, if that fails, on
            // column 2 (the serial number). For example, "sn: 12" matches a node showing "SN:
            // 1234". A node is added at most once even if both columns match.
            if (parent.GetDisplayText(0).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                nodes.Add(parent);
            }
            else if (parent.GetDisplayText(2).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                nodes.Add(parent);
            }

            foreach (TreeListNode child in parent.Nodes)
            {
                nodes.AddRange(FindNodes(child, searchText));
            }

            return nodes;
        }

        // Find matching nodes in the TreeList
        List<TreeListNode> SearchTree(TreeList tree, string text)
        {
            // Starts the recursive search from each top-level node, because the tree has no single
            // visible root node.
            List<TreeListNode> found = new List<TreeListNode>();
            foreach (TreeListNode node in tree.Nodes)
            {
                found.AddRange(FindNodes(node, text));
            }
            return found;
        }

        // Expand nodes up to the root
        void ExpandToNode(TreeListNode node)
        {
            // Expands every ancestor of the node but not the node itself, so the match becomes
            // visible while its own children stay hidden.
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                parent.Expand();
            }
        }

        /// <summary>
        /// Collapses the whole tree, then opens only the paths that lead to the matches, so the
        /// result shows the matching branches and nothing else. Blank text leaves the tree as it
        /// is.
        /// </summary>
        public void FindAndExpand(DevExpress.XtraTreeList.TreeList treeList, string searchText)
        {
            if (String.IsNullOrWhiteSpace(searchText)) return;

            var matchingNodes = SearchTree(treeList, searchText);

            // Collapsing after the search and before expanding means that branches opened earlier
            // do not stay open next to the new matches.
            treeList.CollapseAll();

            foreach (var node in matchingNodes)
            {
                ExpandToNode(node);
            }

            // Focus goes to the first match in depth-first order, which scrolls the list to it;
            // when nothing matches, the focus does not change.
            if (matchingNodes.Any())
                treeList.FocusedNode = matchingNodes.First();
        }

        public void ButtonCollapseList_ItemClick(object sender, ItemClickEventArgs e)
        {
            CollapseEachBranchOneLevel(this.tlTraceability);
        }

        /// <summary>
        /// Whenever a node collapses, its whole subtree is collapsed as well, so expanding it again
        /// shows only its direct children.
        /// </summary>
        public void TlTraceability_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            CollapseAllChildren(e.Node);
        }

        /// <summary>
        /// Recurses to the deepest nodes first and collapses on the way back up, so each descendant
        /// is left collapsed by the time its own parent collapses.
        /// </summary>
        public void CollapseAllChildren(TreeListNode node)
        {
            foreach (TreeListNode child in node.Nodes)
            {
                if (child.HasChildren)
                    CollapseAllChildren(child);

                if (child.Expanded)
                    child.Collapse();
            }
        }

        /// <summary>
        /// Creates the nine columns in the order that every Node cell array follows: list text, ID,
        /// serial number, quantity, site, date, contractor, created-by and style. Their absolute
        /// indexes come from the AddRange order, 0 to 8, so adding or reordering a column means
        /// changing every cell array built in GetDataSource.
        /// </summary>
        public void ConfigureTreeList()
        {
            // Gives each column the next VisibleIndex, counting the hidden ID and style columns
            // too.
            int curColIdx = 0;

            TreeListColumn colList = new TreeListColumn();
            colList.Caption = "Lista";
            colList.VisibleIndex = curColIdx++;

            TreeListColumn colID = new TreeListColumn();
            colID.Caption = "ID";
            colID.VisibleIndex = curColIdx++;
            colID.Visible = false;

            TreeListColumn colSerialNumber = new TreeListColumn();
            colSerialNumber.Caption = "Numer seryjny";
            colSerialNumber.VisibleIndex = curColIdx++;

            TreeListColumn colQty = new TreeListColumn();
            colQty.Caption = "Ilość";
            colQty.VisibleIndex = curColIdx++;

            TreeListColumn colSite = new TreeListColumn();
            colSite.Caption = "Magazyn";
            colSite.VisibleIndex = curColIdx++;

            TreeListColumn colDate = new TreeListColumn();
            colDate.Caption = "Data";
            
            // Date cells use a date editor whose yyyy-MM-dd mask also serves as the display
            // format. It is registered with the tree list's RepositoryItems before being assigned
            // to the column.
            DevExpress.XtraEditors.Repository.RepositoryItemDateEdit riDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            riDate.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            riDate.Mask.EditMask = "yyyy-MM-dd";
            riDate.UseMaskAsDisplayFormat = true;
            tlTraceability.RepositoryItems.Add(riDate);
            colDate.ColumnEdit = riDate;
            colDate.VisibleIndex = curColIdx++;

            TreeListColumn colCardNumber = new TreeListColumn();
            colCardNumber.Caption = "Kontrahent";
            colCardNumber.VisibleIndex = curColIdx++;

            TreeListColumn colCreatedBy = new TreeListColumn();
            colCreatedBy.Caption = "Utworzył";
            colCreatedBy.VisibleIndex = curColIdx++;

            TreeListColumn colColor = new TreeListColumn();
            colColor.Caption = "Styl";
            colColor.VisibleIndex = curColIdx++;
            colColor.Visible = false;

            // AddRange fixes the absolute index that Node.VirtualTreeGetCellValue uses; the hidden
            // "Styl" column at index 8 carries the colour name that NodeCellStyle reads.
            tlTraceability.Columns.AddRange(new TreeListColumn[] { colList, colID, colSerialNumber, colQty, colSite, colDate, colCardNumber, colCreatedBy, colColor });
        }

        public void ButtonExtendList_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExpandEachBranchOneLevel(this.tlTraceability);
        }

        /// <summary>
        /// Opens each currently visible collapsed branch by one level, like clicking every visible
        /// expand button once.
        /// </summary>
        public void ExpandEachBranchOneLevel(TreeList treeList)
        {

            //manipulate with each node on analog of single click
            List<TreeListNode> nodeCollection = new List<TreeListNode> { };

            // All branches to open are collected before any is expanded, so children revealed by
            // this click are not opened in the same pass.
            foreach (TreeListNode oneNode in treeList.GetNodeList().Cast<TreeListNode>())
            {
                if (IsVisible(oneNode) && oneNode.HasChildren) nodeCollection.Add(oneNode);
            }

            foreach (TreeListNode oneNode in nodeCollection)
            {
                if (oneNode.Expanded == false) oneNode.Expand();
            }
        }

        /// <summary>
        /// Does the reverse of ExpandEachBranchOneLevel: it finds the deepest level at which
        /// visible nodes are collapsed and collapses the parents of those nodes.
        /// </summary>
        public void CollapseEachBranchOneLevel(TreeList treeList)
        {
            try
            {
                int minLevel = 0;

                //manipulate with each node on analog of single click
                List<TreeListNode> nodeCollection = treeList.GetNodeList().Cast<TreeListNode>().Where(x => (IsVisible(x) && x.Expanded == false)).OrderBy(n => n.Level).ToList();
                // The variable holds the largest level found among visible collapsed nodes. For
                // example, with such nodes at levels 0, 1 and 3 the value is 3, and only the
                // parents of the level-3 nodes collapse. An empty list makes Max throw, the empty
                // catch ignores it, and the click has no effect.
                minLevel = (nodeCollection.Max(x => x.Level));
                foreach (TreeListNode oneNode in nodeCollection)
                {
                    // A node only counts if its parent is open; top-level nodes have no parent, so
                    // the top level itself is never collapsed here.
                    if (oneNode.ParentNode != null && oneNode.ParentNode.Expanded && !oneNode.Expanded && oneNode.Level == minLevel) oneNode.ParentNode.Collapse();
                }
            }
            catch { }

        }

        /// <summary>
        /// A node counts as visible when every ancestor is expanded; its own expanded state does
        /// not matter, and top-level nodes are always visible.
        /// </summary>
        public bool IsVisible(TreeListNode node)
        {
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (!parent.Expanded)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the tree list's ribbon print preview, which prints the rows the way they are
        /// currently expanded.
        /// </summary>
        public void ButtonPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            tlTraceability.ShowRibbonPrintPreview();
        }
        /// <summary>
        /// Rebuilds the tree from the database. The old source is cleared first, so if a handler
        /// cancels OnBeforeGetDataSource or a query fails, the list is left empty.
        /// </summary>
        public void ButtonRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {

            // BeginUpdate and EndUpdate wrap the swap so the list redraws once with the new nodes.
            tlTraceability.BeginUpdate();
            tlTraceability.DataSource = null;

            GetDataSource();

            tlTraceability.RefreshDataSource();
            tlTraceability.EndUpdate();
        }

        /// <summary>
        /// Colours cells in the list-text and serial-number columns. A non-empty value in the
        /// "Styl" cell is used as a colour name and turns the text italic. A cell whose text equals
        /// "SN: " plus one of the selected serial numbers is then made red and bold, overriding the
        /// style colour.
        /// </summary>
        public void TreeList1_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                // Other columns keep their default look; only these two field names are styled.
                if ((e.Column.FieldName != "Lista") && (e.Column.FieldName != "Numer seryjny")) return;
                if (e.Node.GetValue("Styl") == null) return;

                if (!String.IsNullOrEmpty(e.Node.GetValue("Styl").ToString()))
                {
                    // Color.FromName turns the stored name, such as "RoyalBlue" or
                    // "MediumSeaGreen", into a colour.
                    e.Appearance.ForeColor = Color.FromName(e.Node.GetValue("Styl").ToString());
                    e.Appearance.FontStyleDelta = FontStyle.Italic;
                }


                // Compares the full cell text, so "SN: 12" matches only the selected number "12"
                // and not "123". A null cell value throws here, and the empty catch leaves the
                // appearance set so far.
                if (SelectedSerialNumbers.Any(x => "SN: " + x == e.Node.GetValue(e.Column).ToString()))
                {
                    e.Appearance.ForeColor = Color.Red;
                    e.Appearance.FontStyleDelta = FontStyle.Bold;
                }

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// One production order reached from the serial numbers. The first query aliases its
        /// columns to these property names.
        /// </summary>
        public class TraceabilityOrder
        {
            public int OrderID { get; set; }
            public string OrderNumber { get; set; }
        }

        public List<TraceabilityOrder> GetTraceabilityOrdersDataForSerialNumbers(List<String> serialNumbers)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            for (int i = 0; i < serialNumbers.Count; i++)
                parameters.Add(new SqlParameter("@sn" + i, serialNumbers[i] ?? string.Empty));

            // With two numbers, the IN list becomes "@sn0,@sn1"; the values are sent as
            // parameters, not in the text.
            String quotedNumbers = String.Join(",", parameters.Select(p => p.ParameterName));

            // An empty list would leave "IN ()", which is invalid SQL, so the literal '-1' is used
            // and the query returns its matches for that value.
            if (string.IsNullOrEmpty(quotedNumbers))
                quotedNumbers = "'-1'";

            // The inner query groups stock rows by superkoryg over the deliveries whose code is in
            // the list, and keeps only groups whose pw.ilosc sum is not zero; inventory rows whose
            // StockDocID equals such a superkoryg give the order number and ID.
            String query = @"
                                            SELECT pid.OrderNumber, pid.OrderID 
                                            FROM mf.ProductionInventory pid
                                            JOIN (
                                              SELECT mz.superkoryg
                                              FROM hm.mz mz
                                              JOIN hm.pw pw ON pw.iddkmg = mz.super
                                              JOIN hm.dw dw ON dw.id = pw.iddw
                                              WHERE dw.kod in (" + quotedNumbers + @") group by mz.superkoryg having sum(pw.ilosc) <> 0
                                            ) subquery ON subquery.superkoryg = pid.StockDocID
                                            group by OrderNumber, OrderID";

            List<TraceabilityOrder> documentsIssueOfProductForSnList = SqlHelper.RetrieveObjectsFromQuery<TraceabilityOrder>(query, (SqlConnection)uow.Connection, parameters.ToArray());

            return documentsIssueOfProductForSnList;
        }

        /// <summary>
        /// Header of a stock document. Different queries fill different subsets of these
        /// properties, for example OrderID from the order query, DeliveryID from the delivery-based
        /// queries and SuperDeliveryID only from the issue-document query.
        /// </summary>
        public class TraceabilityInventoryDoc
        {
            public int ID { get; set; }
            public int OrderID { get; set; }
            public int DeliveryID { get; set; }
            public int SuperDeliveryID { get; set; }
            public int Subtype { get; set; }
            public string Code { get; set; }
            public string SiteCode { get; set; } // magazyn
            public DateTime? CreateDate { get; set; }
            public string ContractorCode { get; set; }
            public string UserName { get; set; }
        }

        /// <summary>
        /// Loads the stock documents of the given orders, limited to subtypes 74 to 77, together
        /// with the site code, contractor code and creating user from left joins. GetDataSource
        /// later puts subtypes 74 and 75 in the PW block and 76 and 77 in the RW block.
        /// </summary>
        public List<TraceabilityInventoryDoc> GetTraceabilityInventoryDocsDataForOrders(List<int> orderIDs)
        {
            // The integer IDs are joined straight into the SQL text, for example [5, 9] gives
            // "5,9".
            String ordersList = String.Join(",", orderIDs);

            // An empty list is replaced by -1, so the IN clause stays valid SQL; the same rule is
            // used by the other ID-list queries below.
            if (string.IsNullOrEmpty(ordersList))
                ordersList = "-1";

            String query =

                @"
                                                     select ProductionOrderID as OrderID, mg.Kod as Code, mg.subtyp as Subtype, mg.id as ID, kh.kod as SiteCode, mg.datasp as CreateDate, vKh.kod as ContractorCode, STUsers.LoginName as UserName from hm.mg left outer join
                                                     hm.kh on kh.id = mg.magazyn left join
                                                     SSCommon.vKh on mg.khid = vKh.id left outer join
                                                     SSCommon.STUsers on mg.createdBy = STUsers.id
                                                     where mg.ProductionOrderID in (" + ordersList + @") and mg.subtyp in (74, 75, 76, 77)";

            List<TraceabilityInventoryDoc> documents = SqlHelper.RetrieveObjectsFromQuery<TraceabilityInventoryDoc>(query, (SqlConnection)uow.Connection);


            return documents;
        }

        /// <summary>
        /// Maps the ID of each document with subtype 76 or 77 to the DeliveryName of the delivery
        /// reservation it is linked to, for the given orders. GetDataSource shows this name,
        /// prefixed with "SN: ", in the serial-number column of RW rows.
        /// </summary>
        public Dictionary<int, String> GetTraceabilityRWRelatedSerialNumberForOrders(List<int> orderIDs)
        {
            Dictionary<int, String> related = new Dictionary<int, String>();

            String ordersList = String.Join(",", orderIDs);

            if (string.IsNullOrEmpty(ordersList))
                ordersList = "-1";

            String query =
                @"select distinct
                                mg.id,
                                pdr.DeliveryName
                                from MF.ProductionDeliveryRwRelation pdrr
                                JOIN HM.mz mz on mz.id = pdrr.InventoryDocumentId 
                                JOIN HM.mg mg on mg.id = mz.super and mg.subtyp in (76, 77)
                                JOIN MF.ProductionDeliveryBom pdb on pdb.Id = pdrr.DeliveryReservationBomId
                                JOIN MF.ProductionDeliveryReservation pdr on pdr.ID = pdb.DeliveryReservationId
                                where pdr.OrderID in (
            " + ordersList + ")";
            
            // Unlike the other loaders, this one reads the rows directly, because the result is a
            // dictionary and not a list of objects.
            using (SqlCommand command = new SqlCommand(query, (SqlConnection)uow.Connection))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    int idOrdinal = reader.GetOrdinal("id");
                    int deliveryNameOrdinal = reader.GetOrdinal("DeliveryName");

                    while (reader.Read())
                    {
                        var id = reader.GetInt32(idOrdinal);
                        // A null DeliveryName is stored as an empty string, so the RW row later
                        // shows no serial number.
                        var deliveryName = reader.IsDBNull(deliveryNameOrdinal) ? string.Empty : reader.GetString(deliveryNameOrdinal);

                        // The indexer overwrites any earlier value, so when one document ID has
                        // several names, the last row read wins.
                        related[id] = deliveryName;
                    }
                }
            }

            return related;
        }
        /// <summary>
        /// One line of a stock document. SuperCorrectionID and Lp together identify the line across
        /// corrections, and the RW block uses them to find that line's deliveries.
        /// </summary>
        public class TraceabilityInventoryDocPosition
        {
            public int ID { get; set; }
            public int Lp { get; set; }
            public int SuperID { get; set; }
            public int SuperCorrectionID { get; set; }
            public string ItemCode { get; set; }
            public double Qty { get; set; }
            public double? QtyOnLastCorrection { get; set; }
            public string Uom { get; set; }

            /// <summary>
            /// Shows the quantity from the last correction when there is one: Qty 5,
            /// QtyOnLastCorrection 3 and Uom "szt" give "3 szt"; if QtyOnLastCorrection is null the
            /// text is "5 szt".
            /// </summary>
            public string QtyWithUom => $"{(QtyOnLastCorrection ?? Qty)} {Uom}";
        }

        /// <summary>
        /// Loads the lines of the given documents in Lp order; GetDataSource uses it for the
        /// first-level RW documents and for the issue documents reached through PW deliveries.
        /// </summary>
        public List<TraceabilityInventoryDocPosition> GetTraceabilityInventoryDocsPositionsDataForInventoryDocs(List<int> inventoryDocIDs)
        {
            String docsList = String.Join(",", inventoryDocIDs);

            if (string.IsNullOrEmpty(docsList))
                docsList = "-1";

            // The correlated subquery looks for a row with the same superkoryg and lp, kompensata
            // 0 and super different from superkoryg, in the document with the highest matching
            // mg.id. If no row is found, QtyOnLastCorrection stays null.
            String query = @"select mzRoot.kod as ItemCode, mzRoot.id as ID, mgRoot.id as SuperID, mzRoot.superkoryg as SuperCorrectionID, mzRoot.lp as Lp, mzRoot.jm as Uom, mzRoot.ilosc as Qty,
                                                    (select mzParent.ilosc from HM.mz mzParent left outer join 
                                                            hm.mg on mg.id = mzParent.super
                                                            where mzParent.superkoryg = mzRoot.superkoryg and mzParent.lp = mzRoot.lp
                                                            and mzParent.kompensata = 0 and mzParent.super <> mzParent.superkoryg
                                                            and mg.id = (select top 1 max(mg.id) from HM.mz mzChild left outer join 
                                                            hm.mg on mg.id = mzChild.super
                                                            where superkoryg = mzParent.superkoryg and lp = mzParent.lp
                                                            and kompensata = 0 and mzChild.super <> mzParent.superkoryg)
															) as QtyOnLastCorrection
                                                    from HM.mz mzRoot left join
                                                    hm.mg mgRoot on mzRoot.super = mgRoot.id 
                                                    where mgRoot.id in (" + docsList + @")
                                                    order by mzRoot.lp ";

            var data = SqlHelper.RetrieveObjectsFromQuery<TraceabilityInventoryDocPosition>(query, (SqlConnection)uow.Connection);

            return data;
        }
        /// <summary>
        /// One delivery row. It is shared by three queries that fill different properties:
        /// IncomeDocID and item data come from the income-document query, PwID from the
        /// issue-document query, and IssueSuperCorrectionID and MzLp from the position query.
        /// </summary>
        public class TraceabilityDelivery
        {
            public int ID { get; set; }
            public int IncomeDocID { get; set; }
            public int IssueSuperCorrectionID { get; set; }
            public int MzLp { get; set; }
            public int PwID { get; set; }
            public double Qty { get; set; }

            public string Code { get; set; }
            /// <summary>
            /// Item code with the EAN in brackets when one exists: "A1" and "590" give "A1(EAN:
            /// 590)"; a null or empty EAN gives just "A1".
            /// </summary>
            public string ItemCodeWithEan =>
                $"{ItemCode}{(string.IsNullOrEmpty(ItemEan) ? string.Empty : $"(EAN: {ItemEan})")}";
            public string ItemCode { get; set; }
            public string ItemEan { get; set; }
        }

        /// <summary>
        /// Loads the deliveries that the given income documents created, with their item code and
        /// EAN. The CTE first reduces HM.PW to distinct pairs of delivery and document, so each
        /// delivery is returned once per document.
        /// </summary>
        public List<TraceabilityDelivery> GetTraceabilityDeliveriesDataForIncomeInventoryDocs(List<int> inventoryDocIDs)
        {

            String docsList = String.Join(",", inventoryDocIDs);

            if (string.IsNullOrEmpty(docsList))
                docsList = "-1";

            var query = $@"
                                                    WITH PW_Filtered AS (
                                                        SELECT DISTINCT
                                                            iddw,
                                                            iddkmg
                                                        FROM
                                                            HM.PW
                                                        WHERE
                                                            iddkmg IN ({docsList})
                                                    )
                                                    SELECT
                                                        dw.kod AS Code,
                                                        dw.id AS ID,
                                                        tw.kod AS ItemCode,
                                                        tw.kodpaskowy AS ItemEan,
                                                        pwf.iddkmg AS IncomeDocID 
                                                    FROM
                                                        HM.DW dw
                                                    LEFT OUTER JOIN
                                                        hm.tw ON tw.id = dw.idtw 
                                                    INNER JOIN
                                                        PW_Filtered pwf ON dw.id = pwf.iddw;";

            var deliveries = SqlHelper.RetrieveObjectsFromQuery<TraceabilityDelivery>(query, (SqlConnection)uow.Connection);

            return deliveries;
        }

        /// <summary>
        /// Loads the deliveries whose HM.PW rows point, through pw.idmg, to the given IDs, with the
        /// quantity of each row. GetDataSource passes document line IDs here and matches the
        /// results back through PwID.
        /// </summary>
        public List<TraceabilityDelivery> GetTraceabilityDeliveriesDataForIssueInventoryDocs(List<int> inventoryDocIDs)
        {
            String docsList = String.Join(",", inventoryDocIDs);

            if (string.IsNullOrEmpty(docsList))
                docsList = "-1";

            // The WHERE on pw.idmg discards the rows where the left join found no HM.PW row.
            var query = $@"  select pw.idmg as PwID, dw.kod as Code, pw.ilosc as Qty, dw.id as ID from hm.dw left outer join 
                                                    hm.pw on dw.id = pw.iddw
                                                    where pw.idmg in ({docsList})";

            var deliveries = SqlHelper.RetrieveObjectsFromQuery<TraceabilityDelivery>(query, (SqlConnection)uow.Connection);

            return deliveries;
        }

        /// <summary>
        /// For the given superkoryg values, sums pw.ilosc per delivery, superkoryg and line number
        /// over every document those lines belong to. Only deliveries whose net sum is positive are
        /// kept; the RW block matches them to lines by IssueSuperCorrectionID and MzLp.
        /// </summary>
        public List<TraceabilityDelivery> GetTraceabilityDeliveriesDataForIssueInventoryDocsPositions(List<int> issueInventoryDocsPositionsIDs)
        {
            String positionsList = String.Join(",", issueInventoryDocsPositionsIDs);

            if (string.IsNullOrEmpty(positionsList))
                positionsList = "-1";

                var query = $@"  SELECT 
                                        dw.id AS ID,
                                        dw.kod AS Code,
                                        SUM(pw.ilosc) AS Qty,
	                                    mz2.superkoryg AS IssueSuperCorrectionID,
                                        mz1.lp as MzLp
                                    FROM 
                                        hm.pw
                                    LEFT OUTER JOIN 
                                        hm.dw ON dw.id = pw.iddw
                                    INNER JOIN 
                                        hm.mz AS mz1 ON pw.idmg = mz1.id
                                    INNER JOIN 
                                        (
                                            SELECT DISTINCT super, superkoryg
                                            FROM hm.mz
                                            WHERE superkoryg IN ({positionsList})
                                        ) AS mz2 ON mz1.super = mz2.super
                                    GROUP BY 
                                        dw.id, dw.kod, mz2.superkoryg, mz1.lp
                                    HAVING 
                                        SUM(pw.ilosc) > 0;";

            var deliveries = SqlHelper.RetrieveObjectsFromQuery<TraceabilityDelivery>(query, (SqlConnection)uow.Connection);

            return deliveries;
        }

        /// <summary>
        /// Loads the income documents, subtypes 89 and 74, that created the given deliveries.
        /// DeliveryID links each document back to its delivery in the RW block.
        /// </summary>
        public List<TraceabilityInventoryDoc> GetTraceabilityIncomeInventoryDocsDataForIssueInventoryDocsDeliveriesPositions(List<int> issueInventoryDocsDeliveriesIDs)
        {
            String deliveriesList = String.Join(",", issueInventoryDocsDeliveriesIDs);

            if (string.IsNullOrEmpty(deliveriesList))
                deliveriesList = "-1";

            var query = $@"select dw.id as DeliveryID, mg.kod as Code, mg.id as ID, vKh.kod as ContractorCode, mg.datasp as CreateDate, kh.kod as SiteCode, STUsers.LoginName as UserName from hm.dw left outer join
                                    hm.pw on dw.id = pw.iddw left outer join
                                    hm.mg on mg.id = pw.iddkmg left outer join
                                    SSCommon.vKh on mg.khid = vKh.id left outer join
                                    hm.kh on kh.id = mg.magazyn left outer join
                                    SSCommon.STUsers on mg.createdBy = STUsers.id
                                    where mg.subtyp in (89, 74)
                                    and dw.id in ({deliveriesList})";

            var docs = SqlHelper.RetrieveObjectsFromQuery<TraceabilityInventoryDoc>(query, (SqlConnection)uow.Connection);

            return docs;
        }

        /// <summary>
        /// Loads the documents with subtypes 76, 78, 88 or 77 that used the given deliveries or
        /// deliveries derived from them, matched through dw.id or dw.iddw. Results come newest
        /// delivery first.
        /// </summary>
        public List<TraceabilityInventoryDoc> GetTraceabilityIssueInventoryDocsDataForIncomeInventoryDocsDeliveriesPositions(List<int> incomeInventoryDocsDeliveriesIDs)
        {
            String deliveriesList = String.Join(",", incomeInventoryDocsDeliveriesIDs);

            if (string.IsNullOrEmpty(deliveriesList))
                deliveriesList = "-1";

            // Both DeliveryID and SuperDeliveryID are returned, so the PW block can attach a
            // document to either a delivery or its parent delivery.
            var query = $@"
                                    select dw.id as DeliveryID, dw.iddw as SuperDeliveryID, mg.kod as Code, mg.id as ID, mg.subtyp as Subtype, mg.datasp as CreateDate, vKh.kod as ContractorCode, kh.kod as SiteCode, STUsers.LoginName as UserName from HM.DW left join
                                    hm.pw on pw.iddw = dw.id left join
                                    hm.mg on mg.id = pw.iddkmg left join
                                    SSCommon.vKh on mg.khid = vKh.id left join
                                    hm.kh on kh.id = mg.magazyn left outer join
                                    SSCommon.STUsers on mg.createdBy = STUsers.id
                                    where mg.subtyp in ( 76, 78, 88, 77 ) and
                                    (dw.id in ({deliveriesList}) or dw.iddw in({deliveriesList}))
                                    order by dw.id desc";

            var docs = SqlHelper.RetrieveObjectsFromQuery<TraceabilityInventoryDoc>(query, (SqlConnection)uow.Connection);

            return docs;
        }

        /// <summary>
        /// Runs the query chain in a fixed order, because each step needs IDs from an earlier one,
        /// then assembles the nodes and hands the root to the tree list. Any exception stops the
        /// build and is shown in a message box, leaving the previous data source in place.
        /// </summary>
        public void GetDataSource()
        {
            try
            {
                // All queries share the uow connection, so it is opened first if needed.
                if (!uow.IsConnected) uow.Connect();

                var eventArgs = new CancelableEventArgs(false, SelectedSerialNumbers);
                OnBeforeGetDataSource?.Invoke(this, eventArgs);
                // On cancel nothing is queried, and the tree list keeps whatever data source it
                // already had.
                if (eventArgs.Cancel) return;

                // The root has no cells; once it is the data source, its children, one per order,
                // become the top-level rows.
                Node root = new Node(null, null);

                var documentsIssueOfProductForSnList = GetTraceabilityOrdersDataForSerialNumbers(SelectedSerialNumbers);

                // The ?. and ?? chains turn a null result into an empty list, which the loaders
                // then replace with -1 in their SQL.
                var issueOfProductRelatedIDs = documentsIssueOfProductForSnList?.Select(x => x.OrderID)?.ToList() ?? new List<int>();

                // The first-level documents of all orders are loaded in one query and split per
                // order in the loop below.
                var documentsInventoryOneLvl = GetTraceabilityInventoryDocsDataForOrders(issueOfProductRelatedIDs);

                // RW serial numbers
                var relatedSerialNumbersForRw = GetTraceabilityRWRelatedSerialNumberForOrders(issueOfProductRelatedIDs);

                // Positions of issue inventory documents (RW)
                var resultIDs = documentsInventoryOneLvl?.Where(x => x.Subtype == 76 || x.Subtype == 77)?.Select(x => x.ID)?.ToList() ?? new List<int>();

                // The lines of RW documents, subtypes 76 and 77, whose SuperCorrectionID values
                // feed the next delivery query.
                var documentsInventoryOneLvlPositions = GetTraceabilityInventoryDocsPositionsDataForInventoryDocs(resultIDs);

                // Deliveries of income inventory documents (PW)
                var resultIDs2Level = documentsInventoryOneLvl?.Where(x => x.Subtype == 74 || x.Subtype == 75)?.Select(x => x.ID)?.ToList() ?? new List<int>();

                var deliveriesForIncomeInventoryDocs = GetTraceabilityDeliveriesDataForIncomeInventoryDocs(resultIDs2Level);

                // Deliveries for positions of issue inventory documents
                var resultIDs3Level = documentsInventoryOneLvlPositions?.Select(x => x.SuperCorrectionID)?.ToList() ?? new List<int>();
                // RW branch: deliveries per line, then the income documents of those deliveries.
                var deliveriesForDifferentLevels = GetTraceabilityDeliveriesDataForIssueInventoryDocsPositions(resultIDs3Level);

                // Income inventory docs for those deliveries
                var resultIDs4Level = deliveriesForDifferentLevels?.Select(x => x.ID)?.ToList() ?? new List<int>();
                // These income documents become the deepest nodes of the RW block, under each
                // delivery.
                var documentsIncomeInventoryDocsForLastLevel = GetTraceabilityIncomeInventoryDocsDataForIssueInventoryDocsDeliveriesPositions(resultIDs4Level);

                // Issue inventory docs for deliveries of income inventory docs
                var resultIDs5Level = deliveriesForIncomeInventoryDocs?.Select(x => x.ID)?.ToList() ?? new List<int>();
                // PW branch: from the deliveries created by PW documents to the documents that
                // used them, then their lines, then the deliveries of those lines.
                var issueInventoryDocsDeliveriesPositions = GetTraceabilityIssueInventoryDocsDataForIncomeInventoryDocsDeliveriesPositions(resultIDs5Level);

                // Positions of those issue inventory docs
                var resultIDs6Level = issueInventoryDocsDeliveriesPositions?.Select(x => x.ID)?.ToList() ?? new List<int>();
                var inventoryDocPositionsList = GetTraceabilityInventoryDocsPositionsDataForInventoryDocs(resultIDs6Level);

                // Deliveries for those positions
                var resultIDs7Level = inventoryDocPositionsList?.Select(x => x.ID)?.ToList() ?? new List<int>();
                // The IDs passed here are line IDs from the previous step, so each delivery is
                // matched to its line through PwID.
                var deliveriesSnDataForLastLevel = GetTraceabilityDeliveriesDataForIssueInventoryDocs(resultIDs7Level);

                // Each order becomes one top-level node with a PW section and an RW section; a
                // section's header node is only created when that section has documents.
                foreach (var tOrder in documentsIssueOfProductForSnList)
                {
                    // PW Bloks

                    var tPwWithChildren = documentsInventoryOneLvl.Where(x => x.OrderID == tOrder.OrderID && (x.Subtype == 74 || x.Subtype == 75))?.ToList() ?? new List<TraceabilityInventoryDoc>();

                    // Cells follow the column order: list text, ID, serial number, quantity, site,
                    // date, contractor, created-by and style. Every node array must keep these
                    // nine positions.
                    Node nPwMain = new Node(root, new object[] { "Zlecenie: " + tOrder.OrderNumber, tOrder.OrderID.ToString(), "", "", "", "", "", "", "" });

                    // The header stays null only when there are no PW documents, and then the loop
                    // below adds nothing under it.
                    Node nPwHeader = null;
                    if (tPwWithChildren.Count > 0)
                    {
                        nPwHeader = new Node(nPwMain, new object[] { "PW", "", "", "", "", "", "", "", "" });
                    }

                    List<TraceabilityDelivery> deliveriesForPw;
                    Node nPw, nPwDelivery;
                    foreach (var tPw in tPwWithChildren)
                    {

                        // Deliveries created by this PW document, found by its ID.
                        deliveriesForPw = deliveriesForIncomeInventoryDocs.Where(x => x.IncomeDocID == tPw.ID)?.ToList() ?? new List<TraceabilityDelivery>();

                        // The PW document row is added even when it has no deliveries; the
                        // continue below just skips its subtree.
                        nPw = new Node(nPwHeader, new object[] { tPw.Code, tPw.ID.ToString(), "", "", tPw.SiteCode, tPw.CreateDate?.ToString() ?? null, tPw.ContractorCode, tPw.UserName, "" });

                        if (deliveriesForPw.Count <= 0) continue;

                        // A single item node groups all deliveries of this document, labelled with
                        // the first delivery's item code and EAN.
                        nPwDelivery = new Node(nPw, new object[] { deliveriesForPw.FirstOrDefault().ItemCodeWithEan, "", "", "", "", "", "", "", "" });


                        foreach (var tPwDw in deliveriesForPw)
                        {
                            // Documents that used this delivery, either directly or through a
                            // delivery whose parent it is.
                            var tPwDwWithChildren = issueInventoryDocsDeliveriesPositions.Where(x => x.DeliveryID == tPwDw.ID || x.SuperDeliveryID == tPwDw.ID)?.ToList() ?? new List<TraceabilityInventoryDoc>();

                            // The "SN: " prefix is what FindAndExpand and the red highlighting in
                            // NodeCellStyle look for.
                            Node nSnDelivery = new Node(nPwDelivery, new object[] { "SN: " + tPwDw.Code, tPwDw.ID.ToString(), "", "", "", "", "", "", "" });

                            foreach (var tIssueOfProduct in tPwDwWithChildren)
                            {
                                Node nSnDeliveryChild = new Node(nSnDelivery, new object[] { tIssueOfProduct.Code?.ToString(), tIssueOfProduct.ID.ToString(), "", "", tIssueOfProduct.SiteCode?.ToString(), tIssueOfProduct.CreateDate?.ToString() ?? null, tIssueOfProduct.ContractorCode?.ToString(), tIssueOfProduct.UserName?.ToString(), "" });

                                // Lines of this issue document, loaded earlier in one query for
                                // all such documents.
                                var tIssuePositionWithChildren = inventoryDocPositionsList.Where(x => x.SuperID == tIssueOfProduct.ID)?.ToList() ?? new List<TraceabilityInventoryDocPosition>();

                                foreach (var tIssuePosition in tIssuePositionWithChildren)
                                {
                                    string mark = string.Empty;
                                    // When the document has several lines, the line whose item
                                    // matches the delivered item is coloured green through the
                                    // style cell.
                                    if (tIssuePositionWithChildren.Count > 1 && tPwDw.ItemCode == tIssuePosition.ItemCode)
                                        mark = "MediumSeaGreen";

                                    // The quantity cell shows QtyWithUom, which prefers the last
                                    // corrected quantity.
                                    Node nSnDeliveryChildPositions = new Node(nSnDeliveryChild, new object[] { tIssuePosition.ItemCode, tIssuePosition.ID.ToString(), "", tIssuePosition.QtyWithUom, "", "", "", "", mark });

                                    // Deliveries of this line, linked through PwID = line ID.
                                    List<TraceabilityDelivery> deliveriesForOnPositions = deliveriesSnDataForLastLevel.Where(x => x.PwID == tIssuePosition.ID)?.ToList() ?? new List<TraceabilityDelivery>();

                                    foreach (var tPwDelivery in deliveriesForOnPositions)
                                    {
                                        // Delivery leaves are coloured RoyalBlue through the style
                                        // column.
                                        Node nDsnDeliveryChildPositions = new Node(nSnDeliveryChildPositions, new object[] { "SN: " + tPwDelivery.Code, tPwDelivery.ID.ToString(), "", tPwDelivery.Qty.ToString(), "", "", "", "", "RoyalBlue" });
                                    }
                                }
                            }

                        }
                    }

                    // RW Bloks

                    var tRwWithChildren = documentsInventoryOneLvl.Where(x => x.OrderID == tOrder.OrderID && (x.Subtype == 76 || x.Subtype == 77))?.ToList() ?? new List<TraceabilityInventoryDoc>();

                    // Same rule as the PW header: it is created only when there are RW documents,
                    // so a null parent is never used.
                    Node nRwHeader = null;
                    if (tRwWithChildren.Count > 0)
                    {
                        nRwHeader = new Node(nPwMain, new object[] { "RW", "", "", "", "", "", "", "", "" });
                    }

                    foreach (var tOrderRw in tRwWithChildren)
                    {
                        // TryGetValue leaves null when the document has no related serial number,
                        // and the ?? below turns that into an empty cell.
                        relatedSerialNumbersForRw.TryGetValue(tOrderRw.ID, out string rwSerialNumber);
                        if (!string.IsNullOrEmpty(rwSerialNumber)) rwSerialNumber = "SN: " + rwSerialNumber;
                        Node nRw = new Node(nRwHeader, new object[] { tOrderRw.Code, tOrderRw.ID.ToString(), rwSerialNumber ?? "", "", tOrderRw.SiteCode, tOrderRw.CreateDate?.ToString() ?? null, tOrderRw.ContractorCode, tOrderRw.UserName, "" });

                        // Lines of this RW document; their superkoryg and Lp select the deliveries
                        // below.
                        var tRwPositionWithChildren = documentsInventoryOneLvlPositions.Where(x => x.SuperID == tOrderRw.ID)?.ToList() ?? new List<TraceabilityInventoryDocPosition>();

                        foreach (var tRwPosition in tRwPositionWithChildren)
                        {
                            Node nRwChildPositions = new Node(nRw, new object[] { tRwPosition.ItemCode, tRwPosition.ID.ToString(), "", tRwPosition.QtyWithUom, "", "", "", "", "" });
                            // A delivery belongs to a line when both the superkoryg and the line
                            // number match, for example superkoryg 501 and Lp 2.
                            List<TraceabilityDelivery> deliveriesForRwPositions = deliveriesForDifferentLevels.Where(x => x.IssueSuperCorrectionID == tRwPosition.SuperCorrectionID && x.MzLp == tRwPosition.Lp)?.ToList() ?? new List<TraceabilityDelivery>();

                            foreach (var tRwPositionsDw in deliveriesForRwPositions)
                            {
                                Node nRwChildPositions2 = new Node(nRwChildPositions, new object[] { "SN: " + tRwPositionsDw.Code, tRwPositionsDw.ID.ToString(), "", tRwPositionsDw.Qty.ToString(), "", "", "", "", "RoyalBlue" });
                                // The income documents that created this delivery are listed under
                                // it as the deepest level.
                                List<TraceabilityInventoryDoc> incomeDeliveries = documentsIncomeInventoryDocsForLastLevel.Where(x => x.DeliveryID == tRwPositionsDw.ID)?.ToList() ?? new List<TraceabilityInventoryDoc>();
                                foreach (var tIssueOfProduct in incomeDeliveries)
                                {
                                    Node nRwChildPositions2Child = new Node(nRwChildPositions2, new object[] { tIssueOfProduct.Code?.ToString(), tIssueOfProduct.ID.ToString(), "", "", tIssueOfProduct.SiteCode?.ToString(), tIssueOfProduct.CreateDate?.ToString() ?? null, tIssueOfProduct.ContractorCode?.ToString(), tIssueOfProduct.UserName?.ToString(), "" });

                                }

                            }
                        }

                    }
                }

                // Setting the root makes the tree list read the hierarchy through Node's
                // IVirtualTreeListData methods.
                tlTraceability.DataSource = root;
                // Columns are sized to their contents, but only from the rows currently shown,
                // which is the top level, since Load collapses the tree afterwards.
                tlTraceability.BestFitColumns();

            }
            catch (Exception xe)
            {
                XtraMessageBox.Show(xe.Message);
            }
        }

        /// <summary>
        /// Disposes the designer's component container before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A virtual tree data node: the tree list asks it for its children and cell values instead
        /// of binding to a table. Building the tree only means creating nodes in order, each linked
        /// to its parent.
        /// </summary>
        public class Node : TreeList.IVirtualTreeListData
        {
            protected Node parentCore;
            protected object[] cellsCore;
            /// <summary>
            /// Children in the order they were created, which is the order they are displayed.
            /// </summary>
            protected ArrayList childrenCore = new ArrayList();

            public Node(Node parent, object[] cells)
            {
                this.parentCore = parent;
                this.cellsCore = cells;
                if (this.parentCore != null)
                {
                    // Registering with the parent here is what links the tree, so a node must be
                    // created after its parent; a null parent makes a root.
                    this.parentCore.childrenCore.Add(this);
                }
            }
            //TreeList.IVirtualTreeListData implementation
            void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
            {
                // The live child list is returned, so nodes added later would also be returned.
                info.Children = childrenCore;
            }
            void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
            {
                // The cell is picked by the column's absolute index, so an array shorter than the
                // column count throws here.
                info.CellData = cellsCore[info.Column.AbsoluteIndex];
            }
            void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
            {
                // Writes an edited value back into the cell array; the designer makes the tree
                // read-only, so editing is switched off.
                cellsCore[info.Column.AbsoluteIndex] = info.NewCellData;
            }
        }
    }
}
