/*
 * Wraps a contact person record as a metadata complex type whose fields are wrapper objects
 * fetched through GetProp by name, and moves data between it, a Contractor and tax payer data.
 * PopulateFromContractor reads a Contractor by id and hands it to CopyFrom, which fills Name and
 * Nip or clears them. CreateContractor goes the other way, building and saving a new Contractor
 * from this contact's names, address and contact details. Default flags in the contact details
 * collection are handled per group of compatible types: GetCompatibleTypes defines the groups,
 * GetDefaultFromType looks for another default in the group, and AddContactDetail and ClearDefault
 * rely on them.
 */
namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO {
  using PrilaDex.Common.Metadata.API.DTO;
  using PrilaDex.Common.Metadata.API.Services;
  using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Serialization;
  using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
  using System.ComponentModel.DataAnnotations;
  using PrilaDex.Common.Interfaces.Globalization;

  /// <summary>
  /// The overrides give a fixed notification name and two fixed lock values; each field getter
  /// hands GetProp its key and a factory for the wrapper.
  /// </summary>
  public class ContactPerson: ComplexTypeWrapper {

    /// <summary> Nazwa powiadomienia. </summary>
    public override string NotificationDataName {
      get { return "ContactPersons"; }
    }

    /// <summary> Ograniczenie użytkownika. </summary>
    public override int? LockOwner {
      get { return 1; }
    }

    /// <summary> Rodzaj ograniczenia metadanych. </summary>
    public override int? LockType {
      get { return 90; }
    }

    #region Fields

    /// <summary>
    /// Each field below is exposed through its wrapper interface and serialized under the name in
    /// its XmlElement attribute, and the key passed to GetProp matches that name.
    /// </summary>
    [XmlElement("Id")]
    public virtual ISimpleTypeWrapper<int> Id {
      get { return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("FirstName")]
    public virtual ISimpleTypeWrapper<string> FirstName {
      get { return GetProp<SimpleTypeWrapper<string>>("FirstName", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("SurName")]
    public virtual ISimpleTypeWrapper<string> SurName {
      get { return GetProp<SimpleTypeWrapper<string>>("SurName", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("SupervisorId")]
    public virtual IDictionaryTypeWrapper<int> SupervisorId {
      // SupervisorId, Marker and Tags use a dictionary wrapper instead of a simple one, and its
      // constructor takes a fixed string argument.
      get { return GetProp<DictionaryTypeWrapper<int>>("SupervisorId", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVc2Vycyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
    }

    [XmlElement("Role")]
    public virtual ISimpleTypeWrapper<string> Role {
      get { return GetProp<SimpleTypeWrapper<string>>("Role", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("Name")]
    public virtual ISimpleTypeWrapper<string> Name {
      get { return GetProp<SimpleTypeWrapper<string>>("Name", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("Nip")]
    public virtual ISimpleTypeWrapper<string> Nip {
      get { return GetProp<SimpleTypeWrapper<string>>("Nip", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("ContractorId")]
    public virtual ISimpleTypeWrapper<int?> ContractorId {
      get { return GetProp<SimpleTypeWrapper<int?>>("ContractorId", () => new SimpleTypeWrapper<int?>()); }
    }

    [XmlElement("Address")]
    public virtual Address Address {
      get { return GetProp<Address>("Address", () => new Address()); }
    }

    [XmlElement("ContactDetails")]
    [XmlArrayItem("ContactDetail", typeof(ContactDetail))]
    public virtual ICollectionTypeWrapper ContactDetails {
      // This GetProp overload also takes the item element name and item type, matching the
      // XmlArrayItem attribute above.
      get { return GetProp<CollectionTypeWrapper>("ContactDetails", "ContactDetail", typeof(ContactDetail), () => new CollectionTypeWrapper()); }
    }

    [XmlElement("Marker")]
    public virtual IDictionaryTypeWrapper<string> Marker {
      get { return GetProp<DictionaryTypeWrapper<string>>("Marker", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1puYWN6bmlraToga29udGFrdHknPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); }
    }

    [XmlElement("Status")]
    public virtual ISimpleTypeWrapper<string> Status {
      get { return GetProp<SimpleTypeWrapper<string>>("Status", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("Tags")]
    public virtual IDictionaryTypeWrapper<string> Tags {
      get { return GetProp<DictionaryTypeWrapper<string>>("Tags", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDb250YWN0VGFncyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
    }

    [XmlElement("IsAnonymized")]
    public virtual ISimpleTypeWrapper<bool> IsAnonymized {
      get { return GetProp<SimpleTypeWrapper<bool>>("IsAnonymized", () => new SimpleTypeWrapper<bool>()); }
    }

    [XmlElement("Note")]
    public virtual ISimpleTypeWrapper<string> Note {
      get { return GetProp<SimpleTypeWrapper<string>>("Note", () => new SimpleTypeWrapper<string>()); }
    }

    [XmlElement("Attachments")]
    [XmlArrayItem("Attachment", typeof(Attachment))]
    public virtual ICollectionTypeWrapper Attachments {
      get { return GetProp<CollectionTypeWrapper>("Attachments", "Attachment", typeof(Attachment), () => new CollectionTypeWrapper()); }
    }
    #endregion

    #region Properties

    /// <summary>
    /// True only for a positive id: a null ContractorId makes the lifted comparison false, as do 0
    /// and negative ids, e.g. null gives false and 5 gives true.
    /// </summary>
    public bool HasContractor => ContractorId.Value > 0;

    #endregion

    #region Methods

    /// <summary> Kopiuje informację z DTO Kontrahenta. </summary>
    /// <param name="dto">Kontraktor</param>
    public void CopyFrom(Contractor dto) {
      // A null contractor clears Name and Nip to empty strings instead of leaving their previous
      // values.
      if (dto != null) {
        this.Name.Value = dto.Name.Value;
        this.Nip.Value = dto.Nip.Value;
      } else {
        this.Name.Value = String.Empty;
        this.Nip.Value = String.Empty;
      }
    }

    /// <summary> Kopiuje informację z DTO Kontrahenta. </summary>
    /// <param name="contractorId">Identyfikator kontrahenta</param>
    public void PopulateFromContractor(int? contractorId) {
      Contractor dto = this.MetadataDTOFactory.Empty<Contractor>();
      // Null, zero or negative ids skip the read and leave the empty DTO; whenever IsValid returns
      // false, CopyFrom receives null and clears Name and Nip.
      if (contractorId > 0) {
        dto.Read(contractorId.Value);
      }
      this.CopyFrom(dto.IsValid() ? dto : null);
    }

    /// <summary>Tworzy nowy kontraktor z kopiowaniem pewnych danych kontaktowych</summary>
    public OperationResult CreateContractor(String shortcut, out int? contractorId) {
      Contractor contractor = this.MetadataDTOFactory.Create<Contractor>("Contractor", true);
      contractor.New();
      contractor.Shortcut.Value = shortcut;
      contractor.Name.Value = this.Name.Value;
      contractor.Nip.Value = this.Nip.Value;
      // The chained assignments copy the first and last names onto both the new contractor and its
      // own contact person.
      contractor.FirstName.Value = contractor.ContactPerson.FirstName.Value = this.FirstName.Value;
      contractor.SurName.Value = contractor.ContactPerson.SurName.Value = this.SurName.Value;
      contractor.MainAddress.CopyFrom(this.Address);
      // Each contact detail is copied, in order, into the contractor's contact person through its
      // CopyFrom.
      for (int i = 0; i < ContactDetails.Count; i++) {
        ContactDetail item = ContactDetails.Get<ContactDetail>(i);
        contractor.ContactPerson.CopyFrom(item);
      }
      contractor.Normalize();
      // The id comes from a Contractor rebuilt from the update's ResultData, and the
      // OperationResult is returned to the caller unchanged.
      OperationResult result = contractor.Update(blockValidate: true);
      var createdContractor = this.MetadataDTOFactory.CreateFromData<Contractor>(result.ResultData);
      contractorId = createdContractor.Id.Value;
      return result;
    }

    public int GetDefaultContactDetailIndex() {
      // Gives the index of the first detail whose IsDefault is true, or -1 when none is, because
      // List.FindIndex returns -1 when nothing matches.
      return ContactDetails.GetItems<Boolean>("IsDefault").ToList().FindIndex(x => x == true);
    }


    public void AddContactDetail(ContactDetail.CMType contactDetailType, String content, String comment = null, ContactDetail contactDetal = null) {
      // This is computed before any new item is added, so the detail becomes default only if no
      // other detail of a compatible type already is; e.g. with a default Phone present, adding a
      // PrivatePhone gives false. The Id is reset to 0 on both new and passed-in details.
      Boolean setAsDefault = !this.GetDefaultFromType(contactDetailType, contactDetal);
      contactDetal = contactDetal ?? ContactDetails.AddNew<ContactDetail>();
      contactDetal.Id.Value = 0;
      contactDetal.PopulateData(contactDetailType, content, setAsDefault, comment);
    }

    public void CopyFrom(TaxPayerDataDTO taxPayerdata) {
      // Name is always overwritten; contact details are replaced only when a phone or email is
      // present, so tax payer data with neither keeps the existing ones.
      Name.Value = taxPayerdata.Name;
      if (!String.IsNullOrEmpty(taxPayerdata.Phone) || !String.IsNullOrEmpty(taxPayerdata.Email)) {
        // After DeleteAll no defaults remain, so the phone and the email each become the default
        // of their own type group; SetModified then marks the collection as changed.
        ContactDetails.DeleteAll();
        if (!String.IsNullOrEmpty(taxPayerdata.Phone)) {
          AddContactDetail(ContactDetail.CMType.Phone, taxPayerdata.Phone);
        }
        if (!String.IsNullOrEmpty(taxPayerdata.Email)) {
          AddContactDetail(ContactDetail.CMType.Email, taxPayerdata.Email);
        }
        ContactDetails.SetModified();
      }
      // Prefers the first address entry with a non-null Address line and falls back to the first
      // entry. The copy is skipped only when an entry is found but both City and Address are
      // empty; finding no entry still calls Address.CopyFrom with null.
      var taxPayerAddress = taxPayerdata.Addresses?.FirstOrDefault(x => x.Address != null) ?? taxPayerdata.Addresses?.FirstOrDefault();
      if (taxPayerAddress == null || !String.IsNullOrEmpty(taxPayerAddress.City) || !String.IsNullOrEmpty(taxPayerAddress.Address)) {
        this.Address.CopyFrom(taxPayerAddress);
      }
    }

    public IEnumerable<ContactDetail.CMType> GetCompatibleTypes(ContactDetail.CMType contactDetailType) {
      // Phone and PrivatePhone form one group, and every other type is compatible only with
      // itself.
      if (contactDetailType == ContactDetail.CMType.Phone || contactDetailType == ContactDetail.CMType.PrivatePhone) {
        return new[] { ContactDetail.CMType.Phone, ContactDetail.CMType.PrivatePhone };
      } else {
        return new[] { contactDetailType };
      }
    }

    public Boolean GetDefaultFromType(ContactDetail.CMType contactDetailType, ContactDetail current = null) {
      var compatibleTypes = GetCompatibleTypes(contactDetailType);
      for (int index = 0; index < ContactDetails.Count; index++) {
        ContactDetail item = ContactDetails.Get<ContactDetail>(index);
        // Items are matched to current by XPath; when current is null, current?.XPath is null, so
        // every item with a non-null XPath is checked.
        if (item.XPath != current?.XPath && compatibleTypes.Any(x => item.Type.Value == (int)x) && item.IsDefault.Value) {
          return true;
        }
      }
      return false;
    }

    public void ClearDefault(ContactDetail current) {
      // current must not be null, because its Type is read directly. It keeps its own IsDefault,
      // while every other detail of a compatible type is set to false.
      var compatibleTypes = GetCompatibleTypes((ContactDetail.CMType)current.Type.Value);
      for (int index = 0; index < ContactDetails.Count; index++) {
        ContactDetail item = ContactDetails.Get<ContactDetail>(index);
        if (item.XPath != current.XPath && compatibleTypes.Any(x => item.Type.Value == (int)x)) {
          item.IsDefault.Value = false;
        }
      }
    }
    #endregion

  }
}
