/*
 * Holds a flat form of a contact person with plain strings and ints instead of wrappers, plus
 * light types for the address, contact details and attachments.
 */
namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO {
  using System.Xml.Serialization;
  using PrilaDex.Common.Metadata.API.DTO;
  using PrilaDex.Common.Metadata.API.Services;
  using System;
  using System.Collections.Generic;

  public class ContactPersonLight: LightDataRow {
    public static String[] Props {
      get { return LocalProps; }
    }
    /// <summary>
    /// Props returns this one shared array, so a write into it is seen by every caller. It lists
    /// the thirteen scalar properties and leaves out Address, ContactDetails and Attachments.
    /// </summary>
    protected readonly static String[] LocalProps = new String[] { nameof(Id), nameof(FirstName), nameof(SurName), nameof(SupervisorId), nameof(Role), nameof(Name), nameof(Nip), nameof(ContractorId), nameof(Marker), nameof(Status), nameof(Tags), nameof(IsAnonymized), nameof(Note) };

    public int Id { get; set; }

    public string FirstName { get; set; }

    public string SurName { get; set; }

    public int SupervisorId { get; set; }

    public string Role { get; set; }

    public string Name { get; set; }

    public string Nip { get; set; }

    public int? ContractorId { get; set; }

    public AddressLight Address { get; set; }

    public List<ContactDetailLight> ContactDetails { get; set; }

    public string Marker { get; set; }

    public string Status { get; set; }

    public string Tags { get; set; }

    public Boolean IsAnonymized { get; set; }

    public string Note { get; set; }

    public List<AttachmentLight> Attachments { get; set; }

  }

}
