/*
 * Loads production machines and machine centers through ProductionDbContext and turns them into
 * flat MergedMachines entries, each pairing one machine with its center. GetMachineCenters also
 * rebuilds MergedMachinesCollection from the centers it loads. Each public method runs through
 * Executor.ExecuteMethod with a MachineCenterRepositoryMethod tag. The properties raise
 * PropertyChanged when assigned, but no method here sets MachineCenters.
 */
using Symfonia.MF.Reports.Common;
using System.Data.Entity;

using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.Mappers;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace PrilaDex.Reports.Services.Services.Machines;

public class MachineCenterRepository : ObservableObject, IMachineCenterRepository
{
	private ObservableCollection<MachineCenter> _machineCenters;
	private MergedMachines _selectedMergedMachines;
	private ObservableCollection<MergedMachines> _mergedMachinesCollection;
	public MethodExecutor<MachineCenterRepositoryMethod> Executor { get; } = new();

	public MachineCenterRepository()
	{
	}

	public ObservableCollection<MachineCenter> MachineCenters { get => _machineCenters; set { _machineCenters = value; OnPropertyChanged(nameof(MachineCenters)); } }


	public ObservableCollection<MergedMachines> GetMachinesWithoutMachineCenter()
	{
		return Executor.ExecuteMethod(() =>
		{
			var machines = new List<Machine>();
			using (var db = new ProductionDbContext())
			{
				var results = db.ProductionMachines
					.Where(c => c.MachineCenter == null)
					.Include(c => c.MachineCenter).ToList();

				// The query is materialised by ToList, and then mapped inside the using block
				// while the context is still open.
				machines = results.Select(x => x.ToMachine()).ToList();
			}
			var converted = new ObservableCollection<MergedMachines>();

			foreach (var machine in machines)
			{
				// Only Machine is set, and MachineCenter keeps its default, because these machines
				// have no center.
				var merged = new MergedMachines();
				merged.Machine = machine;
				converted.Add(merged);
			}

			return converted;
		}, MachineCenterRepositoryMethod.GetMachinesWithoutMachineCenter);
	}

	public ObservableCollection<MachineCenter> GetMachineCenters()
	{
		return Executor.ExecuteMethod(() =>
		{
			List<MachineCenter> machineCenters;
			using (var db = new ProductionDbContext())
			{
				var results = db.ProductionMachineCenters
					.Include(x => x.Machines).ToList();

				machineCenters = results.Select(x => x.ToMachineCenter()).ToList();
			}

			// Distinct relies on whatever equality MachineCenter defines. Assigning
			// MergedMachinesCollection here raises PropertyChanged as a side effect of this read.
			var uniqueCenters = machineCenters.Distinct().ToObservableCollection();
			MergedMachinesCollection = MergeMachines(uniqueCenters);
			return uniqueCenters;
		}, MachineCenterRepositoryMethod.GetMachineCenters);
	}

	public ObservableCollection<MergedMachines> MergeMachines(ObservableCollection<MachineCenter> machineCenters)
	{
		return Executor.ExecuteMethod(() =>
		{
			var converted = new ObservableCollection<MergedMachines>();

			// Produces one entry per machine per center. Center A with machines m1 and m2 and
			// center B with none give two entries, (A, m1) and (A, m2); B adds nothing.
			foreach (var machineCenter in machineCenters)
			{
				foreach (var machine in machineCenter.Machines)
				{
					var merged = new MergedMachines();
					merged.Machine = machine;
					merged.MachineCenter = machineCenter;
					converted.Add(merged);
				}
			}
			return converted;
		}, MachineCenterRepositoryMethod.MergeMachines, machineCenters);
	}

	public ObservableCollection<MergedMachines> MergedMachinesCollection { get => _mergedMachinesCollection; set { _mergedMachinesCollection = value; OnPropertyChanged(nameof(MergedMachinesCollection)); } }

	public MergedMachines SelectedMergedMachines { get => _selectedMergedMachines; set { _selectedMergedMachines = value; OnPropertyChanged(nameof(SelectedMergedMachines)); } }
}
