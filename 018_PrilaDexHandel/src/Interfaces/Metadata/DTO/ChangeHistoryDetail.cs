/*
 * Wraps one change entry for XML exchange and is the item type of ChangeHistory.HistoryDetails. It
 * holds the entry's id, whether it concerns the main element, the modification type as both id and
 * text, its source, the creating user and time, and a text of total changes. Every property is
 * get-only and returns the wrapper GetProp keeps under the same name as its XmlElement, supplying
 * a factory for an empty wrapper.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ChangeHistoryDetail : ComplexTypeWrapper
	{
		[XmlElement("Id")]
		public virtual ISimpleTypeWrapper<int> Id
		{
			get
			{
				return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>());
			}
		}

		[XmlElement("IsMainElement")]
		public virtual ISimpleTypeWrapper<bool> IsMainElement
		{
			get
			{
				return GetProp<SimpleTypeWrapper<bool>>("IsMainElement", () => new SimpleTypeWrapper<bool>());
			}
		}

		/// <summary>
		/// The numeric id and the text in ModificationType are separate wrappers, and neither is
		/// filled from the other here.
		/// </summary>
		[XmlElement("ModificationTypeId")]
		public virtual ISimpleTypeWrapper<int> ModificationTypeId
		{
			get
			{
				return GetProp<SimpleTypeWrapper<int>>("ModificationTypeId", () => new SimpleTypeWrapper<int>());
			}
		}

		[XmlElement("ModificationType")]
		public virtual ISimpleTypeWrapper<string> ModificationType
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("ModificationType", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("ModificationSource")]
		public virtual ISimpleTypeWrapper<string> ModificationSource
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("ModificationSource", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("CreatedByUser")]
		public virtual ISimpleTypeWrapper<string> CreatedByUser
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("CreatedByUser", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("CreatedDateTime")]
		public virtual ISimpleTypeWrapper<DateTime> CreatedDateTime
		{
			get
			{
				return GetProp<SimpleTypeWrapper<DateTime>>("CreatedDateTime", () => new SimpleTypeWrapper<DateTime>());
			}
		}

		/// <summary>
		/// Typed as a string wrapper rather than a numeric one.
		/// </summary>
		[XmlElement("TotalChanges")]
		public virtual ISimpleTypeWrapper<string> TotalChanges
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("TotalChanges", () => new SimpleTypeWrapper<string>());
			}
		}
	}
}
