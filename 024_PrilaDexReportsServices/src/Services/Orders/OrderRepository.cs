/*
 * Holds the selected order and selected operation and keeps them consistent when the order
 * changes. When the operation is dropped, it also clears the machine selection in
 * IMachineCenterRepository.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrilaDex.Reports.Services.Services.Machines;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;

namespace PrilaDex.Reports.Services.Services.Orders;

public class OrderRepository : ObservableObject, IOrderRepository, PrilaDex.Reports.Services.Interfaces.Orders.IOrderRepository
{
	private readonly IMachineCenterRepository _machineCenterRepository;
	private Order _selectedOrder;
	private OrderOperation _selectedOperation;

	public MethodExecutor<OrderRepositoryMethod> Executor { get; } = new();

	public OrderRepository(IMachineCenterRepository machineCenterRepository)
	{
		this._machineCenterRepository = machineCenterRepository;
	}

	public Order SelectedOrder
	{
		get => _selectedOrder;
		set
		{
			// Read before SelectedOrderSetter, which may clear the operation. If one was selected,
			// it is looked up again by ID in the new order, so SelectedOperation refers to the new
			// order's instance. For example, operation 5 is reselected if the new order has it;
			// otherwise the ID becomes -1 and the result is null.
			bool notSelectedOperation = _selectedOperation is null;
			SelectedOrderSetter(value);
			OnPropertyChanged(nameof(SelectedOrder));

			if (notSelectedOperation == false)
			{
				SelectedOperation = _selectedOrder?.OrderOperations?.FirstOrDefault(x => x.ID == _tempSelectedOrderOperationID);
			}
		}
	}

	/// <summary>
	/// Holds -1 when no operation ID is being carried over.
	/// </summary>
	int _tempSelectedOrderOperationID = -1;

	public void SelectedOrderSetter(Order order)
	{
		Executor.ExecuteMethod(() =>
		{
			if (order is null && _selectedOrder is not null)
			{
				// Clearing the order drops the BOM items of the order being deselected.
				_selectedOrder.BomItems = null;
			}
			_selectedOrder = order;
			if (SelectedOperation is not null)
			{
				if (_selectedOrder is not null && _selectedOrder.OrderOperations.Any(x => x.ID == SelectedOperation.ID) == true)
				{
					_tempSelectedOrderOperationID = SelectedOperation.ID;
				}
				else
				{
					_tempSelectedOrderOperationID = -1;
					SelectedOperation = null;

					_machineCenterRepository.SelectedMergedMachines = null;
				};
			}
		}, OrderRepositoryMethod.SelectedOrderSetter, order);
	}




	public OrderOperation SelectedOperation
	{
		get => _selectedOperation;
		set
		{
			_selectedOperation = value;
			OnPropertyChanged(nameof(SelectedOperation));
		}
	}

	public int? SelectedNumberSerialId { get; set; }
}
