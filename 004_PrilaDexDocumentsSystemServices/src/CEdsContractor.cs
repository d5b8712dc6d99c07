/*
 * Wraps an IContractor from the Symfonia subject model behind the repository contractor interface,
 * and keeps two extra values, PoohContractorUUID and LastCheckDate, on the wrapper itself. The
 * constructor either adopts a given contractor or creates a new active one. Read replaces the
 * wrapped object with one filled from a database row, and CopyFrom takes over another wrapper's
 * object. Most properties forward straight to the wrapped contractor. The address, e-mail and
 * phone properties first run _CheckContact, so the contact, main postal address and main tele/IT
 * contact exist before they are touched. SplitPayment is stored as a named extended attribute on
 * the contractor's element.
 */
using System;
using System.Data.Common;
using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.Contractors;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services
{
  /// <summary>
  /// Several wrappers can share one IContractor, because CopyFrom adopts another wrapper's object
  /// by reference, so an edit made through either wrapper shows in both.
  /// </summary>
  public class CEdsContractor : IRepositoryContractor, IDRInterpreter, ICopyFrom
  {
    #region Data

    /// <summary>
    /// Read and CopyFrom replace this object after construction, and the replacement may have no
    /// contact until _CheckContact runs again.
    /// </summary>
    private IContractor _contractor;

    #endregion Data

    /// <summary>
    /// Builds a fresh CContractor from the current row through its own IDRInterpreter.Read, then
    /// takes LastCheckDate and PoohContractorUUID from the columns of those names. Any exception,
    /// including a missing column reported by GetOrdinal, makes it return false, and by then
    /// _contractor may already be the new, partly read object.
    /// </summary>
    public bool Read(System.Data.Common.DbDataReader dr, System.Collections.Generic.Dictionary<string, string> columns)
    {
      bool result = true;
      try
      {
        _contractor = new CContractor();
        ((IDRInterpreter)_contractor).Read(dr, null);

        // Neither property is reset here, so a NULL column leaves the matching wrapper property at
        // whatever value it already had.
        bool lastCheckDateNotNull = !dr.IsDBNull(dr.GetOrdinal("LastCheckDate"));
        bool poohContractorUuidNotNull = !dr.IsDBNull(dr.GetOrdinal("PoohContractorUUID"));
        if (lastCheckDateNotNull)
        {
          LastCheckDate = dr.GetDateTime(dr.GetOrdinal("LastCheckDate"));
        }
        if (poohContractorUuidNotNull)
        {
          PoohContractorUUID = dr.GetGuid(dr.GetOrdinal("PoohContractorUUID"));
        }

      }
      catch (Exception)
      {
        result = false;
      }

      return result;
    }

    public SplitPayment SplitPayment
    {
      get
      {
        // A missing element or a missing attribute list is treated as Disabled rather than as an
        // error.
        if (((IDataTargetFasade4Subjects)_contractor).Element == null || ((IDataTargetFasade4Subjects)_contractor).Element.ExtendedAttributes == null)
        {
          return SplitPayment.Disabled;
        }
        else
        {
          IExAttribute attribute = ((IDataTargetFasade4Subjects)_contractor).Element.ExtendedAttributes.FirstOrDefault(x => x.Name == ContractorService.SplitPaymentAttrName);

          // The stored value is cast straight to SplitPayment, so a stored number comes back as
          // the enum member with that value.
          return attribute != null ? (SplitPayment)attribute.Value : SplitPayment.Disabled;
        }
      }
      set
      {
        // Writes the enum as Int16. It updates the existing attribute in place, or, when there is
        // none or the list is null, adds a new one whose name and second argument are both
        // SplitPaymentAttrName.
        var attribute = ((IDataTargetFasade4Subjects)_contractor).Element.ExtendedAttributes == null ? null : ((IDataTargetFasade4Subjects)_contractor).Element.ExtendedAttributes.FirstOrDefault(x => x.Name == ContractorService.SplitPaymentAttrName);
        if (attribute != null)
        {
          attribute.Value = (Int16)value;
        }
        else
        {
          ((IDataTargetFasade4Subjects)_contractor).Element.AddExtendedAttribute(ContractorService.SplitPaymentAttrName, ContractorService.SplitPaymentAttrName, (Int16)value, false);
        }
      }

    }

    /// <summary>
    /// Ignores any source that is not an IRepositoryContractor. For a CEdsContractor it takes the
    /// other wrapper's contractor object itself, while PoohContractorUUID and LastCheckDate keep
    /// this instance's values.
    /// </summary>
    public void CopyFrom(object source)
    {
      IRepositoryContractor contractorForUpdate = source as IRepositoryContractor;

      if (contractorForUpdate != null)
      {
        _contractor = (contractorForUpdate as CEdsContractor).ContractorData;
      }
    }


    /// <summary>
    /// Passing null creates a new contractor through FContractors.NewContractor and marks it
    /// active. In either case _CheckContact then fills in a missing contact, address or tele/IT
    /// contact.
    /// </summary>
    public CEdsContractor(IContractor contractor)
    {
      _contractor = contractor;
      // Jeżeli nie dostaliśmy zwłączonego obiektu a obiej nowy
      if (_contractor == null)
      {
        FContractors.NewContractor(out _contractor);
        _contractor.Active = true;
      }

      _CheckContact();
    }

    public CEdsContractor()
        : this(null)
    {

    }

    #region PropertyDefinition

    public IBankingInfo BankingInfo
    {
      get
      {
        return _contractor.BankingInfo;
      }
      set
      {
        _contractor.BankingInfo = value;
      }
    }

    public IContact Contact
    {
      get
      {
        return _contractor.Contact;
      }
      set
      {
        _contractor.Contact = value;
      }
    }

    /// <summary>
    /// The getter reads the Guid inside Id, and the setter wraps the Guid in a new CIdentifier that
    /// replaces the whole Id object.
    /// </summary>
    public Guid Identifier
    {
      get
      {
        return _contractor.Id.GuidId;
      }
      set
      {
        _contractor.Id = new CIdentifier(value);
      }
    }

    public IIdentifier Id
    {
      get
      {
        return _contractor.Id;
      }
      set
      {
        _contractor.Id = value;
      }
    }

    public string Shortcut
    {
      get
      {
        return _contractor.Shortcut;
      }
      set
      {
        _contractor.Shortcut = value;
      }
    }

    public string Name
    {
      get
      {
        return _contractor.Name;
      }
      set
      {
        _contractor.Name = value;
      }
    }

    public string NIP
    {
      get
      {
        return _contractor.NIP;
      }
      set
      {
        _contractor.NIP = value;
      }
    }

    public string NIPUE
    {
      get
      {
        return _contractor.NIP_UE;
      }
      set
      {
        _contractor.NIP_UE = value;
      }
    }

    public string REGON
    {
      get
      {
        return _contractor.REGON;
      }
      set
      {
        _contractor.REGON = value;
      }
    }

    public string PESEL
    {
      get
      {
        return _contractor.PESEL;
      }
      set
      {
        _contractor.PESEL = value;
      }
    }

    public bool Active
    {
      get
      {
        return _contractor.Active;
      }
      set
      {
        _contractor.Active = value;
      }
    }

    /// <summary>
    /// Both accessors run _CheckContact because Contact can be set to null, or the contractor
    /// replaced by Read or CopyFrom, after construction; without it the chained access would throw.
    /// </summary>
    public string Street
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.Street;
      }

      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.Street = value;
      }
    }
    public string PostalCode
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.PostCode;
      }

      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.PostCode = value;
      }
    }
    public string City
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.Place;
      }

      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.Place = value;
      }
    }

    /// <summary>
    /// Email and Phone map to the first e-mail slot and the first telephone slot of the main
    /// tele/IT contact.
    /// </summary>
    public string Email
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainTeleITContact.Email1;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainTeleITContact.Email1 = value;
      }
    }

    public string HouseNumber
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.HouseNo;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.HouseNo = value;
      }
    }

    public string FlatNumber
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.ApartmentNo;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.ApartmentNo = value;
      }
    }

    public string Province
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.Province;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.Province = value;
      }
    }

    public string Commune
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.Commune;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.Commune = value;
      }
    }
    public string District
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.District;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.District = value;
      }
    }

    public string Country
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.Country;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.Country = value;
      }
    }

    public string PostOffice
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.PostOffice;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.PostOffice = value;
      }
    }
    public string PostOfficeBox
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainPostOfficeAddress.PostOfficeBox;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainPostOfficeAddress.PostOfficeBox = value;
      }
    }
    public string Phone
    {
      get
      {
        _CheckContact();
        return _contractor.Contact.MainTeleITContact.Telephone1;
      }
      set
      {
        _CheckContact();
        _contractor.Contact.MainTeleITContact.Telephone1 = value;
      }
    }

    /// <summary>
    /// These two values live on the wrapper, not on the contractor, so only Read or a direct
    /// assignment fills them.
    /// </summary>
    public Guid? PoohContractorUUID { get; set; }
    public DateTime? LastCheckDate { get; set; }

    /// <summary>
    /// Udostępnia dane kontrahenta w formacie SST.
    /// </summary>
    internal IContractor ContractorData
    {
      // Returns the wrapped object itself, which is what lets CopyFrom share it between wrappers.
      get
      {
        return _contractor;
      }
    }

    /// <summary>
    /// Creates only the parts that are null, so existing address and contact data are kept. The
    /// contact comes first because the address and tele/IT contact are reached through it.
    /// </summary>
    private void _CheckContact()
    {
      if (_contractor.Contact == null)
        _contractor.Contact = new CContact();
      if (_contractor.Contact.MainPostOfficeAddress == null)
        _contractor.Contact.MainPostOfficeAddress = new CPostOfficeAddress();
      if (_contractor.Contact.MainTeleITContact == null)
        _contractor.Contact.MainTeleITContact = new CTeleITContact();

    }

    public bool NaturalPerson
    {
      get { return _contractor.NaturalPerson; }
      set { _contractor.NaturalPerson = value; }
    }

    #endregion
    #region IRepositoryContractor Members

    /// <summary>
    /// These three flags forward directly to the wrapped contractor and need no contact check.
    /// </summary>
    public bool VatPayerActive { get => _contractor.VATPayerActive; set => _contractor.VATPayerActive = value; }
    public bool VIES { get => _contractor.VIES; set => _contractor.VIES = value; }
    public bool LinkedUnit { get => _contractor.LinkedUnit; set => _contractor.LinkedUnit = value; }

    #endregion
  }
}
