/*
 * Clears the selection state held by the order, user and machine-center repositories, with each
 * clearing passed to Executor under a CleanerServiceMethod tag; CleanAll runs both narrower
 * clearings inside its own executor call.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using PrilaDex.Reports.Services.Interfaces;

namespace PrilaDex.Reports.Services.Services;

public class CleanerService : ICleanerService
{
    private readonly IOrderRepository _orderRepository;
    private readonly IUserRepository _userRepository;

    private readonly IMachineCenterRepository _machineCenterRepository;

    public MethodExecutor<CleanerServiceMethod> Executor { get; } = new();

    public CleanerService(IOrderRepository orderRepository, IUserRepository userRepository,
        IMachineCenterRepository machineCenterRepository)
    {
        _machineCenterRepository = machineCenterRepository;
        
        _orderRepository = orderRepository;
        _userRepository = userRepository;
    }


    public void CleanSelectedOperation()
    {
        Executor.ExecuteMethod(() =>
        {
            // The null! form suppresses nullable-reference warnings on these assignments.
            _orderRepository.SelectedOperation = null!;
            // Only the started job is cleared, not the user itself, so SelectedUser must be
            // non-null here or this line throws.
            _userRepository.SelectedUser.StartedJob = null!;
            _machineCenterRepository.SelectedMergedMachines = null!;
        }, CleanerServiceMethod.CleanSelectedOperation);
    }
    
    public void CleanWorkCardView()
    {
        Executor.ExecuteMethod(() =>
        {
            _orderRepository.SelectedOrder = null!;
            _orderRepository.SelectedOperation = null!;
        }, CleanerServiceMethod.CleanWorkCardView);
    }

    public void CleanAll()
    {
        Executor.ExecuteMethod(() =>
        {
            // SelectedOperation is cleared by both calls, so the order of these two calls does not
            // change the final state.
            CleanSelectedOperation();
            CleanWorkCardView();
        }, CleanerServiceMethod.CleanAll);
    }
}
