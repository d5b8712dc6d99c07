/*
 * Plain in-memory holder, not an XPO object, that bundles what a cooperant printout needs: an
 * HmContractors value, the selected order items, the selected operations and their production
 * order. Each property is a bare get/set over its private field with no checks, so assigned lists
 * are shared by reference.
 */
using PrilaDex.Manufacturing.Core.Business;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Models
{
    public class CooperantPrintoutData
    {
        private HmContractors _selectedCooperants;
        private List<CooperantSelectedProducts> _selectedOrderItems;
        private List<ProductionOrderOperation> _selectedOperations;
        private ProductionOrder _productionOrder;

        public HmContractors SelectedCooperants { get => _selectedCooperants; set => _selectedCooperants = value; }
        public List<CooperantSelectedProducts> SelectedOrderItems { get => _selectedOrderItems; set => _selectedOrderItems = value; }
        public List<ProductionOrderOperation> SelectedOperations { get => _selectedOperations; set => _selectedOperations = value; }
        public ProductionOrder ProductionOrder { get => _productionOrder; set => _productionOrder = value; }
    }
}
