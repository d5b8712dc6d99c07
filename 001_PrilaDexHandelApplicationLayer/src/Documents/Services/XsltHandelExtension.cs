/*
 * Gives XSLT stylesheets string lookups into work parameters, VAT rates, products and contractors,
 * plus date helpers and an offer status node-set, by registering this instance as an extension
 * object under a fixed namespace URI. Each lookup gets an object from a repository, reads one
 * named public property by reflection and returns it as text, falling back to a caller-supplied
 * default when the object cannot be found. Products and contractors are cached per id in a
 * dictionary guarded by a lock. UnRegister clears that cache after a transform, so cached objects
 * are reused only until the extension is unregistered.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using AutoMapper.QueryableExtensions;
using PrilaDex.Common.ManualMapping;
using PrilaDex.Common.Platform.Scripting.Interface;
using PrilaDex.Common.Tools;
using PrilaDex.Forte.Utilities;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Works;
using PrilaDex.Handel.Interfaces.Repositories.Articles;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Subjects.BusinessLayer.Entities.Contractors;
using PrilaDex.Subjects.Interfaces.BusinessLayer.DomainServices.Subjects;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Offers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class XsltHandelExtension : IXslTransformExtension
    {
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IVatRatesRepository _vatRatesRepository;
        private readonly IProductRepository _productRepository;
        private readonly IContractorsRepository _contractorRepository;
        private readonly IOfferStatusRepository _offerStatusRepository;
        private readonly ITaxCategoryService _taxCategoryService;

        #region Constrants
        private const string NamespaceUri = "urn:hmf-common-extensions";
        #endregion Constrants

        public XsltHandelExtension(IWorkParametersRepository workParametersRepository, 
            IVatRatesRepository vatRatesRepository,
            IProductRepository productRepository,
            IContractorsRepository contractorsRepository,
            IOfferStatusRepository offerStatusRepository,
            ITaxCategoryService taxCategoryService)
        {
            _workParametersRepository = workParametersRepository;
            _vatRatesRepository = vatRatesRepository;
            _productRepository = productRepository;
            _contractorRepository = contractorsRepository;
            _offerStatusRepository = offerStatusRepository;
            _taxCategoryService = taxCategoryService;
            // The cache is assigned only here and the field is readonly, so it can serve as its
            // own lock object in GetBusinessObject and UnRegister.
            _cache = new Dictionary<string, object>();
        }

        #region Rejestracja

        public void Register(IXslTransformDataProvider dataProvider, XsltArgumentList xsltArguments)
        {
            // Registering the instance makes its public methods callable from the stylesheet under
            // this namespace; dataProvider is not used.
            xsltArguments.AddExtensionObject(NamespaceUri, this);
        }

        public XDocument UnRegister(XDocument xsltResultData)
        {
            // Emptying the cache means the next transform loads products and contractors again
            // from the repositories.
            lock (_cache)
            {
                _cache.Clear();
            }

            return xsltResultData;
        }

        #endregion Rejestracja

        #region Operacje na datach

        public string AddDays(string dateInput, int daysToAdd)
        {
            // The text is parsed as an XML date-time in local time, shifted by daysToAdd (negative
            // values go back) and written back in XML format, e.g. day 30 of a 31-day month plus 3
            // gives day 2 of the next month; null or empty input is returned as is.
            if (!string.IsNullOrEmpty(dateInput))
                return XmlConvert.ToString(XmlConvert.ToDateTime(dateInput, XmlDateTimeSerializationMode.Local).AddDays(daysToAdd), XmlDateTimeSerializationMode.Local);
            else
                return dateInput;
        }

        public bool AreDatesEqual(string val1, string val2)
        {
            // Only the calendar day is compared, so two timestamps on the same local day but at
            // different hours are equal; if either side is null or empty, the raw strings are
            // compared instead, so null and empty differ.
            if (!string.IsNullOrEmpty(val1) && !string.IsNullOrEmpty(val2))
            {
                DateTime datetime1 = XmlConvert.ToDateTime(val1, XmlDateTimeSerializationMode.Local);
                DateTime datetime2 = XmlConvert.ToDateTime(val2, XmlDateTimeSerializationMode.Local);
                return datetime1.Date == datetime2.Date;
            }
            return string.Equals(val1, val2);
        }

        public bool AreBoolEqual(string val1, string val2)
        {
            // A case-insensitive text comparison, so "True" and "true" match; nothing is parsed to
            // bool.
            return String.Equals(val1, val2, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion Operacje na datach

        #region Parametry pracy

        public string GetWorkParameter(string methodName, string propertyName)
        {
            // methodName is found by reflection on the repository and invoked with no arguments,
            // then propertyName is read from its result; an empty string comes back when the
            // method is missing or returns null.
            return GetValue(_workParametersRepository, methodName, propertyName, string.Empty, null);
        }
        #endregion Parametry pracy

        #region Stawki VAT

        public string GetVatRate(string vatRateIdentity, string propertyName, string defaultValue)
        {
            object ob = null;

            // Named identities map to fixed repository calls, the empty string picks the default
            // rate, and any other text is tried as a numeric rate id.
            switch (vatRateIdentity)
            {
                case "":
                    ob = _vatRatesRepository.GetDefault();
                    break;
                case "NP":
                    ob = _vatRatesRepository.GetNP();
                    break;
                case "RR":
                    ob = _vatRatesRepository.GetRR();
                    break;
                case "STVAT_ZEROWA":
                    ob = _vatRatesRepository.GetBySubTyp(3);
                    break;
                case "STVAT_ZWOLNIONE":
                    ob = _vatRatesRepository.GetBySubTyp(4);
                    break;
                case "STVAT_UZYTKOWNIKA":
                    ob = _vatRatesRepository.GetBySubTyp(5);
                    break;
                case "STVAT_NIEPODLEGA":
                    ob = _vatRatesRepository.GetBySubTyp(7);
                    break;
                case "STVAT_PODSTAWOWA":
                    ob = _vatRatesRepository.GetBySubTyp(10);
                    break;
                case "STVAT_OBNIZONA_1":
                    ob = _vatRatesRepository.GetBySubTyp(11);
                    break;
                case "STVAT_OBNIZONA_2":
                    ob = _vatRatesRepository.GetBySubTyp(12);
                    break;
                default:
                    int vatRateId;
                    // Text that is neither a known name nor an integer leaves ob null, so
                    // defaultValue is returned.
                    if (Int32.TryParse(vatRateIdentity, out vatRateId))
                    {
                        ob = _vatRatesRepository.GetById(vatRateId);
                    }
                    break;
            }

            if (ob == null)
                return defaultValue;

            return GetValue(ob, propertyName);
        }
        #endregion  Stawki VAT

        /// <summary>
        /// Keys are the object kind, an underscore and the id, for example "Product_12", and values
        /// are the objects loaded by GetBusinessObject.
        /// </summary>
        private readonly Dictionary<string, object> _cache;

        #region Produkty

        public string GetProduct(string productIdentity, string propertyName, string defaultValue)
        {
            // "Product" becomes the cache key prefix, keeping product ids apart from contractor
            // ids with the same number.
            return GetBusinessObject(productIdentity, propertyName, defaultValue, "Product", id => _productRepository.GetProduct(id));
        }

        #endregion Produkty

        #region Kontrahent

        public string GetContractor(string contractorIdentity, string propertyName, string defaultValue)
        {
            return GetBusinessObject(contractorIdentity, propertyName, defaultValue, "Contractor", id => _contractorRepository.GetContractor(id));
        }

        #endregion

       

        /// <summary>
        /// A non-integer identity returns defaultValue without touching the repository. A null
        /// repository result is not cached, so a later call for the same id queries again, while a
        /// found object is stored and serves every later property read for that key.
        /// </summary>
        private string GetBusinessObject(string identity, string propertyName, string defaultValue, string businessObjectName, Func<int, object> repoFunc)
        {
            int id;
            if (!int.TryParse(identity, out id))
            {
                return defaultValue;
            }
            object obj;
            // The whole check, load and store sequence runs under the lock, so two callers never
            // load the same key at the same time; the property read below happens after the lock
            // is released.
            lock (_cache)
            {
                var key = $"{businessObjectName}_{id}";
                if (!_cache.TryGetValue(key, out obj))
                {
                    obj = repoFunc(id);
                    if (obj == null)
                    {
                        return defaultValue;
                    }

                    _cache[key] = obj;
                }
            }
            return GetValue(obj, propertyName);
        }


        private string GetValue(object source, string methodName, string propertyName, string defaultValue, object[] parameters)
        {
            // Backs GetWorkParameter: a method on source yields the object whose property is then
            // read, and defaultValue is used only when that object is null.
            var obRepo = GetObject(source, methodName, parameters);
            if (obRepo != null)
                return GetValue(obRepo, propertyName);

            return defaultValue;
        }

        private object GetObject(object source, string methodName, object[] parameters)
        {
            var type = source.GetType();
            // Looks up a public method by name alone; when none exists null is returned so the
            // caller falls back to its default.
            var method = type.GetMethod(methodName);

            if (method == null) return null;

            var ob = method.Invoke(source, parameters);
            return ob;
        }

        private string GetValue(object ob, string propertyName)
        {
            // An empty property name renders the whole object through ToString, with an empty
            // string for a null object.
            if (String.IsNullOrEmpty(propertyName))
            {
                return (ob?.ToString() ?? String.Empty);
            }
            var type = ob.GetType();

            // Only public properties are found by name; an unknown name gives an empty string, not
            // the caller's defaultValue.
            var property = type.GetProperty(propertyName);
            if (property == null)
                return string.Empty;

            var val = property.GetValue(ob, null);

            // A null property value also gives an empty string.
            if (val != null)
                return val.ToString() ?? string.Empty;

            return string.Empty;
        }

        #region Wystawienie dokumentow
        public object GetOfferDocumentStatus(int documentTypeId)
        {
            // The mapping for documentTypeId is serialized with ToXml, parsed again, and its root
            // returned as an XPathNavigator, a form the XSLT processor treats as a node-set.
            var status = _offerStatusRepository.GetOfferDocumentStatusMapping(documentTypeId);
            return XDocument.Parse(status.ToXml()).Root.CreateNavigator();
        }

     

  
        #endregion
    }
}
