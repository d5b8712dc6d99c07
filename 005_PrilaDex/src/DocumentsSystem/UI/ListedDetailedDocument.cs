/*
 * Wraps one document as a row of a listed-detailed view, either around a loaded IDocument or
 * around result data that can load it later. In the lazy form, Identifier and feature values come
 * from the result data until Document is first read; that read calls the Reload delegate and
 * caches the document, and from then on feature values come from the document itself.
 */
using System;
using PrilaDex.Documents;
using System.Drawing;

namespace PrilaDex.DocumentsSystem.UI
{
    internal class ListedDetailedDocument 
        :
        IListedDetailedElementDetails
    {
        private ListedDetailedDocumentElementType _documentType = null;
        private IDocument _document = null;
        private DocumentResultData _data = default(DocumentResultData);

        /// <summary>
        /// Eager form: the caller already holds the document, so _data stays default and is never
        /// read, because _document is non-null.
        /// </summary>
        internal ListedDetailedDocument(IDocument document, IListedDetailedElementType documentType)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            _document = document;
            // The parameter is typed by interface, but the feature provider is only reached
            // through the concrete ListedDetailedDocumentElementType, so any other implementation
            // is rejected.
            _documentType = documentType as ListedDetailedDocumentElementType;
            if (_documentType == null) throw new ArgumentException("documentType nie jest typu ListedDetailedDocumentElementType");
        }

        internal ListedDetailedDocument(DocumentResultData documentData, ListedDetailedDocumentElementType documentType)
        {
            // Reload is required because Document calls it on first access when no document was
            // given.
            if (documentData.Reload == null)
            {
                throw new ArgumentNullException("documentData.Reload");
            }
            if (documentType == null)
            {
                throw new ArgumentNullException("documentType");
            }

            _document = null;
            _documentType = documentType;
            _data = documentData;
        }

        public IDocument Document
        {
            get
            {
                // Loads at most once per instance, unless Reload returns null, in which case the
                // next read calls it again.
                if (_document == null)
                    _document = _data.Reload(_data.Identifier);

                return _document;
            }
        }

        public Guid Identifier
        {
            get
            {
                if (_document == null)
                    return _data.Identifier.GuidId;
                else
                    return _document.Id.GuidId;
            }
        }

        public IListedDetailedElementType Type
        {
            get { return _documentType; }
        }

        public string GetFeatureValue(Guid featureId)
        {
            IDisplayFeatureValue featureValue = GetDisplayFeatureValue(featureId);
            if (featureValue == null) return null;
            return featureValue.Text;
        }

        public IDisplayFeatureValue GetDisplayFeatureValue(Guid featureId)
        {
            IDisplayFeatureValue featureValue = null;

            // Before loading, only features present in the result's display data can be shown; any
            // other feature yields null rather than forcing a load.
            if (_document == null)
            {
                if (_data.DisplayData.Contains(featureId))
                {
                    featureValue = _documentType.FeatureProvider.GetFeatureValue(featureId, _data.DisplayData.GetValues(featureId));
                }
            }
            else
            {
                featureValue = _documentType.FeatureProvider.GetFeatureValue(featureId, _document);
            }

            return featureValue;
        }

        public Font CustomFont
        {
            get { return null; }
        }
    }
}
