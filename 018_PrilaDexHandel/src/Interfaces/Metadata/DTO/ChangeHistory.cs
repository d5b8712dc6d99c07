/*
 * Wraps a change-history record for XML exchange: the type, id and name of the changed entity,
 * plus a collection of ChangeHistoryDetail entries. Each getter asks GetProp for the wrapper
 * stored under its own name and passes a factory that builds an empty one.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ChangeHistory : ComplexTypeWrapper
	{
		[XmlElement("EntityType")]
		public virtual ISimpleTypeWrapper<string> EntityType
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("EntityType", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("EntityId")]
		public virtual ISimpleTypeWrapper<int> EntityId
		{
			get
			{
				return GetProp<SimpleTypeWrapper<int>>("EntityId", () => new SimpleTypeWrapper<int>());
			}
		}

		[XmlElement("EntityName")]
		public virtual ISimpleTypeWrapper<string> EntityName
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("EntityName", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("HistoryDetails")]
		[XmlArrayItem("ChangeHistoryDetail", typeof(ChangeHistoryDetail))]
		public virtual ICollectionTypeWrapper HistoryDetails
		{
			get
			{
				// The item name and item type passed here repeat the pair given in the
				// XmlArrayItem attribute above.
				return GetProp<CollectionTypeWrapper>("HistoryDetails", "ChangeHistoryDetail", typeof(ChangeHistoryDetail), () => new CollectionTypeWrapper());
			}
		}
	}
}
