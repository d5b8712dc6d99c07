/*
 * Exposes IsPositionSelected to XSLT stylesheets by registering this instance as an extension
 * object under a fixed namespace URI, so a stylesheet can ask whether a document position id is
 * among SelectedPositions. Register must run before the transform, and UnRegister hands the result
 * back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Xsl;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class XsltDocumentGenerationExtension : IXslTransformExtension
    {
        #region Constrants
        private const string NamespaceUri = "urn:hmf-document-generation-extensions";

        #endregion Constrants

        /// <summary>
        /// Zaznaczone pozycje dokumentu
        /// </summary>
        public IList<int> SelectedPositions { get; set; }

        #region Rejestracja

        public void Register(IXslTransformDataProvider dataProvider, XsltArgumentList xsltArguments)
        {
            xsltArguments.AddExtensionObject(NamespaceUri, this);
        }

        public XDocument UnRegister(XDocument xsltResultData)
        {
            return xsltResultData;
        }

        #endregion Rejestracja

        #region Koszyk

        public bool IsPositionSelected(int id)
        {
            // A null SelectedPositions counts as nothing selected, so every id yields false
            // instead of throwing.
            return  SelectedPositions?.Contains(id) ?? false;
        }
        #endregion 
    }
}
