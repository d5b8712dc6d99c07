/*
 * An XPO persistent object, keyed by a string ID, that holds production planning settings: the
 * scheduling switch, the grouping options, granularity, default plan type, scrap calculation and
 * planning start type. Every property setter goes through SetPropertyValue, which lets XPO track
 * the change and routes it into OnChanged. Turning DisableGrouping on clears three of the grouping
 * flags. When saving, scheduling is forced off if the licence check fails, then Validate runs.
 * After a successful save, SystemService is told whether scheduling is on.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
	/// <summary>
	/// With deferred deletion off, XPO removes the row outright instead of marking it deleted.
	/// </summary>
	[DeferredDeletion(false)]
	public class ProductionSysPlanningSettings : XPCustomObject
	{
		/// <summary>
		/// Not stored in the database; Validate fills it, and OnSaving uses it as the exception
		/// text.
		/// </summary>
		[NonPersistent]
		public string ValidationMessage;

		private string fID;

		private bool fEnableSchedule;

		private bool fDisableGrouping;

		private bool fEnableSeparateOrdersGrouping;

		private bool fEnableDueDateGrouping;

		private PlanningDueDateGroupingType? fDueDateGroupingType;

		private bool fEnableGroupingByPriority;

		private bool fEnableCustomAttrbiuteGrouping;

		private SchedulegroupingCustomAttribute? fCustomAttributeKind;

		private PlanningScheduleGranularity fGranularity;

		private ProductionPlanType fDefaultPlanningType;

		private bool fEnableMaterialScrapCalculation;

		private PlanningStartType fPlanningStartType;

		/// <summary>
		/// String primary key; nothing here generates it, so the creator must assign it before
		/// saving.
		/// </summary>
		[Key]
		public string ID
		{
			get
			{
				return fID;
			}
			set
			{
				SetPropertyValue("ID", ref fID, value);
			}
		}

		[DisplayName("Włącz harmonogramowanie")]
		public bool EnableSchedule
		{
			get
			{
				return fEnableSchedule;
			}
			set
			{
				SetPropertyValue("EnableSchedule", ref fEnableSchedule, value);
			}
		}

		[DisplayName("Wyłącz grupowanie")]
		public bool DisableGrouping
		{
			get
			{
				return fDisableGrouping;
			}
			set
			{
				SetPropertyValue("DisableGrouping", ref fDisableGrouping, value);
			}
		}

		public bool EnableSeparateOrdersGrouping
		{
			get
			{
				return fEnableSeparateOrdersGrouping;
			}
			set
			{
				SetPropertyValue("EnableSeparateOrdersGrouping", ref fEnableSeparateOrdersGrouping, value);
			}
		}

		[DisplayName("Włącz grupowanie w/g terminu")]
		public bool EnableDueDateGrouping
		{
			get
			{
				return fEnableDueDateGrouping;
			}
			set
			{
				SetPropertyValue("EnableDueDateGrouping", ref fEnableDueDateGrouping, value);
			}
		}

		[DisplayName("Rozdzielczość grupowania w/g terminu")]
		public PlanningDueDateGroupingType? DueDateGroupingType
		{
			get
			{
				return fDueDateGroupingType;
			}
			set
			{
				SetPropertyValue("DueDateGroupingType", ref fDueDateGroupingType, value);
			}
		}

		[DisplayName("Włącz grupowanie w/g priorytetu")]
		public bool EnableGroupingByPriority
		{
			get
			{
				return fEnableGroupingByPriority;
			}
			set
			{
				SetPropertyValue("EnableGroupingByPriority", ref fEnableGroupingByPriority, value);
			}
		}

		[DisplayName("Włącz grupowanie w/g atrybutu")]
		public bool EnableCustomAttrbiuteGrouping
		{
			get
			{
				return fEnableCustomAttrbiuteGrouping;
			}
			set
			{
				SetPropertyValue("EnableCustomAttrbiuteGrouping", ref fEnableCustomAttrbiuteGrouping, value);
			}
		}

		public SchedulegroupingCustomAttribute? CustomAttributeKind
		{
			get
			{
				return fCustomAttributeKind;
			}
			set
			{
				SetPropertyValue("CustomAttributeKind", ref fCustomAttributeKind, value);
			}
		}

		[DisplayName("Dokładność harmonogramowania operacji")]
		public PlanningScheduleGranularity Granularity
		{
			get
			{
				return fGranularity;
			}
			set
			{
				SetPropertyValue("Granularity", ref fGranularity, value);
			}
		}

		public ProductionPlanType DefaultPlanningType
		{
			get
			{
				return fDefaultPlanningType;
			}
			set
			{
				SetPropertyValue("DefaultPlanningType", ref fDefaultPlanningType, value);
			}
		}

		[DisplayName("Uwzględnij straty")]
		public bool EnableMaterialScrapCalculation
		{
			get
			{
				return fEnableMaterialScrapCalculation;
			}
			set
			{
				SetPropertyValue("EnableMaterialScrapCalculation", ref fEnableMaterialScrapCalculation, value);
			}
		}

		public PlanningStartType PlanningStartType
		{
			get
			{
				return fPlanningStartType;
			}
			set
			{
				SetPropertyValue("PlanningStartType", ref fPlanningStartType, value);
			}
		}

		public ProductionSysPlanningSettings(Session session)
			: base(session)
		{
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
		}

		/// <summary>
		/// Runs for every property change made through SetPropertyValue, including the cascaded
		/// assignments below.
		/// </summary>
		protected override void OnChanged(string propertyName, object oldValue, object newValue)
		{
			base.OnChanged(propertyName, oldValue, newValue);
			// The IsLoading check keeps rows read from the database exactly as stored. Only a
			// change to true cascades; setting DisableGrouping back to false restores none of the
			// flags. EnableSeparateOrdersGrouping is not among the flags cleared.
			if (!base.IsLoading && propertyName == "DisableGrouping" && (bool)newValue)
			{
				// Each assignment re-enters OnChanged under a different property name, so the
				// cascade stops after these three.
				EnableDueDateGrouping = false;
				EnableCustomAttrbiuteGrouping = false;
				EnableGroupingByPriority = false;
			}
		}

		/// <summary>
		/// As written, it resets the message and returns true, so OnSaving never reaches the throw.
		/// </summary>
		public bool Validate()
		{
			ValidationMessage = "";
			return true;
		}

		protected override void OnSaving()
		{
			// Runs before base.OnSaving, so the forced false value is what gets persisted.
			if (!Licence.IsScheduleRegistered)
			{
				EnableSchedule = false;
			}
			if (!Validate())
			{
				throw new ValidationError(ValidationMessage);
			}
			base.OnSaving();
		}

		protected override void OnSaved()
		{
			base.OnSaved();
			// Called after the base save completes, with the value that was actually saved, which
			// may have been forced false above.
			SystemService.EnableScheduleSystemElements(EnableSchedule);
		}
	}
}
