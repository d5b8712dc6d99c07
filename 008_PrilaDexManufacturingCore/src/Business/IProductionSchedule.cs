/*
 * Declares a schedule record with a description and nullable start, end and modified dates, so
 * each date can be left unset.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo;
	using PrilaDex.Manufacturing.Core.Enums;
	using System;
	using System.ComponentModel;

	public interface IProductionSchedule
	{
		int ID { get; set; }
		DateTime? StartDate { get; set; }
		DateTime? EndDate { get; set; }
		string Description { get; set; }
		DateTime? ModifiedDate { get; set; }
	}
}
