using System;
using System.Collections;
using System.Collections.Generic;
using Symfonia.Common.Users;
using Symfonia.Common.Defs;

namespace PrilaDex
{
	/// <summary>
	/// Implementacja interfejsu <see cref="ILicenceableModule"/> z rozszerzeniem - możliwość dodawania komponentów licencyjnych i zabezpieczeń.
	/// </summary>
	/// <example>
	/// 	<code>
	/// //Przedstawia konkretną implementację informacji o licencji tego umownego modułu (komponentu z zakresu kodu obiektowego).
	/// class ExampleLicence : <see cref="BaseLicensingInfo"/> //bazowa definicja wraz z ustawieniem patrzametrów identyfikujących licencjonowany moduł i podstawowych informacji.
	/// {
	///		ExampleLicence() : base( "B0354D6C-23D8-E011-8A2E-0026184744F0", "990111", "Example module for Symfonia", "Example module licencable component" ) { }
	/// }
	/// 
	/// //Prezentuje moduł licencyjny z roszszerzonymi możliwościami, gdzie możliwe jest rejestrowanie dodatkowych komponentów w ramach modułu (funkcjonalności cząstkowej,
	/// //która wymaga licencji), a także modułu typu PLUGIN. Pochodna po <see cref="BaseLicenceableModule"/> z uproszczoną prezentacją połączenia z prezentowanymi klasami 
	/// //licencji i zabezpieczeń.
	/// class ExampleOtherModule : <see cref="BaseLicenceableModule"/>
	/// {
	///		//Tworzy obiekt informacji z ustawieniem informacji o licencjach i zabezpieczeniach.
	///		ExampleOtherModule( <see cref="ILicensingInfo"/> lic, <see cref="ISecureableItem"/> sec ) : base( lic, sec, new Guid("A9376AF1-992E-424F-A18A-2F04E20333FB"), true, true, true ) {}
	/// }
	/// 	</code>
	/// </example>
	public abstract class BaseLicenceableModule : ILicenceableModule
	{
		/// <summary>
		/// These fields are set only in the constructors and protected methods. Outside code can
		/// read them only through the ILicenceableModule members.
		/// </summary>
		private Guid identifier;
		private IOperation _right = null;
		private List<IOperation> _list = null;
		private ILicensingInfo _info = null;
		private bool _require, _licence, _reqRight;
		private Dictionary<string, string> _licModules;
		private ISecureableItem _sec;

		/// <summary>
		/// Tworzy moduł z informacjami o licencji i zabezpieczeniach.
		/// </summary>
		/// <param name="licence">Obiekt licencji określający zestaw informacji o licencji modułu.</param>
		/// <param name="securityInfo">Obiekt zabezpieczeń określający informacje o zabezpieczeniach modułu.</param>
		/// <param name="identifier">Unikalny identyfikator modułu.</param>
		/// <param name="requireRightToRun">Predykat oznacza oczekiwanie na wymóg dotyczący <see cref="ILicenceableModule.RequireRightToRun"/> uprawnienia do uruchamiania modułu dla zdefiniowanych <see cref="ILicenceableModule.Operations"/> operacji.</param>
		/// <param name="requireLicenceToRun">Predykat oznacza oczekiwanie na wymóg dotyczący <see cref="ILicenceableModule.RequireLicenceToRun"/> licencji modułu.</param>
		/// <param name="requiredToRun">Oznacza, że moduł jest wymagany do uruchomienia (<see cref="ILicenceableModule.RequiredToRun"/>).</param>
		protected BaseLicenceableModule( ILicensingInfo licence, ISecureableItem securityInfo, Guid identifier, bool requireRightToRun, bool requireLicenceToRun, bool requiredToRun ) 
			: this( licence, identifier, requireRightToRun, requireLicenceToRun, requiredToRun ) 
		{
			// This assignment runs after the chained constructor has set _sec to null. Only from
			// this point does _sec take precedence over _info when resolving the module right.
			_sec = securityInfo;
		}

		/// <summary>
		/// Tworzy moduł z informacjami o licencji.
		/// </summary>
		/// <param name="licence">Obiekt licencji określający zestaw informacji o licencji modułu.</param>
		/// <param name="identifier">Unikalny identyfikator modułu.</param>
		/// <param name="requireRightToRun">Predykat oznacza oczekiwanie na wymóg dotyczący <see cref="ILicenceableModule.RequireRightToRun"/> uprawnienia do uruchamiania modułu dla zdefiniowanych <see cref="ILicenceableModule.Operations"/> operacji.</param>
		/// <param name="requireLicenceToRun">Predykat oznacza oczekiwanie na wymóg dotyczący <see cref="ILicenceableModule.RequireLicenceToRun"/> licencji modułu.</param>
		/// <param name="requiredToRun">Oznacza, że moduł jest wymagany do uruchomienia (<see cref="ILicenceableModule.RequiredToRun"/>).</param>
		protected BaseLicenceableModule( ILicensingInfo licence, Guid identifier, bool requireRightToRun, bool requireLicenceToRun, bool requiredToRun ) 
		{
			_info = licence;
			this.identifier = identifier;
			_list = new List<IOperation>();
			_reqRight = requireRightToRun;
			_licence = requireLicenceToRun;
			_require = requiredToRun;
			// With no security object, module-right operations are resolved against the licence
			// info instead.
			_sec = null;
			_licModules = new Dictionary<string, string>();
		}
		#region Private methods
		/// <summary>
		/// Weryfikuje obiekt reprezentujący operację uprawnienia uruchomienia modułu.
		/// </summary>
		/// <returns>Poprawny i gotowy do użytku obiekt operacji.</returns>
		private IOperation _CheckModuleRightOperation()
		{
			// A null result means no module right was set.
			if( _right == null )
				return null;

			// An operation lacking either identifier, an empty Guid or a zero integer id, is
			// looked up again by its shortcut on every read. Only fully identified operations are
			// returned as stored.
			if( _right.Id.GuidId == Guid.Empty || _right.Id.IntId == 0 )
				return Tools.SecurityManager.GetModuleRightOperation( _right.Shortcut, _sec ?? _info );

			return _right;
		}
		/// <summary>
		/// Weryfikuje obiekt reprezentujący operację.
		/// </summary>
		/// <param name="source">Obiekt oryginalny operacji do weryfikacji i walidacji.</param>
		/// <returns>Poprawny i gotowy do użytku obiekt operacji.</returns>
		private IOperation _CheckOperation( IOperation source )
		{
			// The same rule applies as for the module right. An incomplete identifier leads to a
			// fresh lookup by shortcut, name and description each time Operations is read.
			if( source.Id.GuidId == Guid.Empty || source.Id.IntId==0 )
				return Tools.SecurityManager.GetOperation( source.Shortcut, source.Name, source.Description );
			return source;
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Dodaje do modułu operację zabezpieczeń.
		/// </summary>
		/// <param name="operationShortcut">Wskazane skrócone odwołanie nazwowe dla operacji.</param>
		/// <param name="operationName">Definiuje nazwę operacji.</param>
		/// <param name="operationDescription">Wskazuje opis operacji.</param>
		protected void _AddOperation( string operationShortcut, string operationName, string operationDescription )
		{
			// Operations are appended without any duplicate check, so the same shortcut added
			// twice appears twice in Operations.
			_list.Add( Tools.SecurityManager.GetOperation( operationShortcut, operationName, operationDescription ) );
		}
		/// <summary>
		/// Dodaje do modułu operację zabezpieczeń.
		/// </summary>
		/// <param name="operationIdentifier">Wskazuje identyfikator unikalny operacji.</param>
		/// <param name="operationShortcut">Wskazane skrócone odwołanie nazwowe dla operacji.</param>
		/// <param name="operationName">Definiuje nazwę operacji.</param>
		/// <param name="operationDescription">Wskazuje opis operacji.</param>
		protected void _AddOperation( Guid operationIdentifier, string operationShortcut, string operationName, string operationDescription )
		{
			_list.Add( Tools.SecurityManager.GetOperation( operationIdentifier, operationShortcut, operationName, operationDescription ) );
		}
		/// <summary>
		/// Domyślna operacja dostepu do modułu - wymagane uprawnienie <see cref="IRight"/>.
		/// </summary>
		/// <param name="shortCut">Skrócone odwołanie nazwowe operacji <see cref="IOperation.Shortcut"/>.</param>
		protected void _SetModuleRightOperation( string shortCut )
		{
			// The security object is used when the constructor was given one, otherwise the
			// licence info. The cast gives both operands of ?? the same type. Calling this from a
			// derived constructor sees _sec already set.
			_right = Tools.SecurityManager.GetModuleRightOperation( shortCut, _sec ?? (ISecureableItem)_info );
		}
		/// <summary>
		/// Domyślna operacja dostepu do modułu - wymagane uprawnienie <see cref="IRight"/>.
		/// </summary>
		/// <param name="identifier">Identyfikator operacji uprawnienia do modułu.</param>
		protected void _SetModuleRightOperation( Guid identifier )
		{
			// This uses the same fallback order as the shortcut overload, with the operation
			// identified by Guid.
			_right = Tools.SecurityManager.GetModuleRightOperation( identifier, _sec ?? (ISecureableItem)_info );
		}
		#endregion 
		#region ILicenceableModule Members
		/// <summary>
		/// Unikalny identyfikator modułu.
		/// </summary>
		public Guid Identifier
		{
			get { return identifier; }
		}
		/// <summary>
		/// Obiekt informacji o licencji dla zadeklarowanego, licencjonowalnego modułu.
		/// </summary>
		public ILicensingInfo LicensingInfo
		{
			get { return _info; }
		}
		/// <summary>
		/// Obiekt informacji o zabezpieczeniach, dla zadeklarowanego, licencjonowalnego modułu.
		/// </summary>
		public ISecureableItem SecurityInfo
		{
			get { return _sec; }
		}
		/// <summary>
		/// Operacja uprawnień pozwalająca na uruchamianie modułu.
		/// </summary>
		public IOperation ModuleRightOperation
		{
			get { return _CheckModuleRightOperation(); }
		}
		/// <summary>
		/// Dostepna lista operacji zabezpieczeń dla przedmiotowego licencjonowalnego modułu.
		/// </summary>
		public IList<IOperation> Operations
		{
			get
			{
				// A new list is built on each read, so callers can change the result without
				// touching the registered operations.
				List<IOperation> lista = new List<IOperation>();
				foreach( IOperation item in _list )
					lista.Add( _CheckOperation( item ) );
				return lista;
			}
		}
		/// <summary>
		/// Wymaga uprawnienia <see cref="IRight"/> do uruchomienia modułu.
		/// </summary>
		public bool RequireRightToRun
		{
			get { return _reqRight; }
		}
		/// <summary>
		/// Wymaga licencji uruchomienia.
		/// </summary>
		public bool RequireLicenceToRun
		{
			get { return _licence; }
		}
		/// <summary>
		/// Zależnie od stanu uprawnień i licencji kontroluje czy aplikacja powinna być uruchomiona. Patrz <see cref="RequireRightToRun"/>, <see cref="RequireLicenceToRun"/>.
		/// </summary>
		public bool RequiredToRun
		{
			get { return _require; }
		}
		/// <summary>
		/// Kolekcja asocjacji operacji uprawnień oraz modułów licencyjnych, jakie są wymagane dla wskazywanej operacji.
		/// </summary>
		public IDictionary<string, string> OperationsEnablingLicences
		{
			// A copy is returned, so changes made by callers never reach _licModules.
			get { return new Dictionary<string,string>( _licModules ); }
		}
		/// <summary>
		/// Sygnalizacja potrzeby konfigurowania modułu.
		/// </summary>
		public virtual void ConfigurationNeeded() { }
		/// <summary>
		/// Predykat sterujący stanem konfiguracji modułu.
		/// </summary>
		public virtual bool ConfigurationInProgress
		{
			get { return false; }
		}
		#endregion
	}
}
