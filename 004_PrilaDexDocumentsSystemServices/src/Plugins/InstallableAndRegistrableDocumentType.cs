using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;

using PrilaDex.DocumentsSystem;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{

	/// <summary>
	/// Opis typów dokumentów w systemie dokumentowym.
	/// Informacje wymagane podczas instalacji i rejestracji rozszerzenia.
	/// Typy dokumentów wymagaj¹ specjalnych identyfikatorów np. dla wymiarów, akcji itp.
	/// </summary>
	public abstract class InstallableAndRegistrableDocumentType :
		IRegistrableDocumentType, IIdentifiableDocumentType, IInstallableDocumentType, IClassifiableDocumentType
	{
		/// <summary>
		/// Only Name, Symbol, Description and the Guid members must be supplied; the other members
		/// default to null, false or an empty Guid.
		/// </summary>
		protected InstallableAndRegistrableDocumentType()
		{ }

		/// <summary>
		/// Unikalny identyfikator typu dokumentu w systemie obiegu dokumentów.
		/// </summary>
		public abstract Guid UniqueId
		{
			get;
		}
		/// <summary>
		/// Nazwa reprezentuj¹ca symbol tego typu dokumentu.
		/// </summary>
		public abstract string Symbol
		{
			get;
		}
		/// <summary>
		/// Nazwa dokumentu w bazie danych.
		/// </summary>
		public abstract string Name
		{
			get;
		}
		/// <summary>
		/// Opis typu dokumentu.
		/// </summary>
		public abstract string Description
		{
			get;
		}
		public abstract Guid ElementUniqueId
		{
			get;
		}
		public abstract Guid ParentUniqueId
		{
			get;
		}
		/// <summary>
		/// Typ implementuj¹cy PrilaDex.DocumentsSystem.IDocumentProvider.
		/// </summary>
		public virtual Type DocumentProvider
		{
			get { return null; }
		}
		/// <summary>
		/// Czy mo¿na tworzyæ nowe dokumenty tego typu.
		/// </summary>
		public virtual bool CanCreateDocument
		{
			// By default documents of this type can be neither created nor edited unless a
			// subclass overrides this.
			get { return false; }
		}
		/// <summary>
		/// Czy mo¿na edytowaæ dokumenty tego typu.
		/// </summary>
		public virtual bool CanEditDocument
		{
			get { return false; }
		}
		/// <summary>
		/// Kontrolka zwi¹zana z tworzenie elementu dokumentowego okreœlonego typu.
		/// </summary>
		public virtual Type NewDocumentControl
		{
			get { return null; }
		}
		/// <summary>
		/// Kontrolka zwi¹zana z edycj¹/przegl¹daniem elementu dokumentowego okreœlonego typu.
		/// </summary>
		public virtual Type DocumentControl
		{
			get { return null; }
		}
		public virtual string Text
		{
			get { return null; }
		}
		/// <summary>
		/// Obrazek zwi¹zany z elementami dokumentowymi tego typu.
		/// </summary>
		public virtual Image Image
		{
			get { return null; }
		}
		/// <summary>
		/// Identyfikator klasyfikatora milowego. Mo¿e byæ Guid.Empty.
		/// </summary>
		public virtual Guid ClassificationUniqueId
		{
			// Guid.Empty here means no milestone classifier is set.
			get { return Guid.Empty; }
		}
		/// <summary>
		/// ReaDer dostarczaj¹cy definicjê podgl¹du danych.
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual XmlReader DisplayDefinition
		{
			get { return null; }
		}
		/// <summary>
		/// Schemat dostarczaj¹cy definicjê filtra.
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual XmlSchema FilterSchema
		{
			get { return null; }
		}
		/// <summary>
		/// Lista obs³ugiwanych typów treœci za³¹cznika.
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual IEnumerable<InstallableSupportedAttachmentContentType>
			AttachmentContentTypes
		{
			// Null means the type supplies no list of its own; consumers must accept null as well
			// as an empty sequence.
			get { return null; }
		}
		/// <summary>
		/// Lista obs³ugiwanych ról podmiotów.
		/// Mo¿na podaæ tylko role definiowane przez rozszerzenie (a nie te zdefiniowane
		/// na sztywno w s³owniku).
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual IEnumerable<InstallableSupportedDocumentSubjectRole>
			SubjectRoles
		{
			get { return null; }
		}
		/// <summary>
		/// Rodzaje podmiotów które mog¹ byæ podmiotem danego typu dokumentu.
		/// Uwaga: w aktualnym SMF ta wartoœæ nie jest uwzgledniania. Podmioty filtrowane
		/// woprawdzeniu.
		/// Domyœlna wartoœæ, to wszystkie dostêpne wartoœci.
		/// </summary>
		public virtual SubjectKinds SubjectKinds
		{
			// The default allows every subject kind.
			get { return SubjectKinds.AllKinds; }
		}
		/// <summary>
		/// Lista obs³ugiwanych typów powi¹zañ.
		/// Mo¿na podaæ tylko typy powi¹zañ zdefiniowane przez rozszerzenie (a nie te zdefiniowane
		/// na sztywno w s³owniku).
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual IEnumerable<InstallableSupportedDocumentLinkType>
			LinkTypes
		{
			get { return null; }
		}
		/// <summary>
		/// Lista obs³ugiwanych statusów dokumentu.
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual IEnumerable<InstallableSupportedDocumentStatus>
			Statuses
		{
			get { return null; }
		}
		/// <summary>
		/// Lista akcji dostarczanych przez dany typ dokumentu.
		/// Mo¿e byæ pust¹ referencj¹.
		/// </summary>
		public virtual IEnumerable<RegistrableSupportedDocumentAction>
			Actions
		{
			get { return null; }
		}

		/// <summary>
		/// Returns the abstract Name, so the result depends on the subclass.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
