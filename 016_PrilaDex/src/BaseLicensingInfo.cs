using System;
using System.Diagnostics;
using PrilaDex.Tools;

namespace PrilaDex
{
	/// <summary>
	/// Umożliwia implementację podstawową klas opisujących informacje o module do licencjonowania w ramach SSF.
	/// </summary>
	/// <remarks>Do utworzenia obiektu wspominanej klasy niezbędne jest ustawienie przynajmniej jego właściwości <see cref="ISecureableItem.ID"/>
	/// lub pozostawienie w złożeniu, właściwość powinna w takim przypadku przyjmować wartość wyznaczoną na podstawie informacji
	/// zawartych w metadanych. Za pomocą właściwości <see cref="T:PrilaDex.ILicensingInfo.Version"/> można natomiast wyznaczyć
	/// minimalną wersję licencji.</remarks>
	/// <example>
	///		Poniżej przedstawiony został ogólny proces deklarowania modułu z zakresie informacji licencyjnych, deklaracji i obsługi uprawnień do uruchamiania modułu lub komponentów oraz operacji.
	///		<code>
	/// //Prezentuje umowną klasę, która definiuje moduł (komponent) do licencjonowania oraz powiązanych uprawnień do funkcjonalności.
	/// class ExampleModule : <see cref="ILicenceableModule"/>
	/// {
	///		//Oznacza identyfikator modułu.
	///		<see cref="Guid"/> identyfikator = new Guid( "B0354D6C-23D8-E011-8A2E-0026184744F0" );
	/// 
	///		//Deklaruje informacje o licencjach dla tego modułu.
	///		ILicensingInfo _licence = new ExampleLicence();
	/// 
	///		//Deklaruje informacje o uprawnieniach dla tego modułu.
	///		<see cref="ISecureableItem"/> _secure = new ExampleSecureableItem();
	/// 
	///		//Predykaty określające obsługę uprawnień dla componentu/modułu.
	///		bool reqRight = false, reqLic = false, reqRun = false;
	/// 
	///		//Tworzy obiekt informacji o koniecznościach wyboru parametrów.
	///		ExampleModule() : this( null, true, false, true ) {}
	/// 
	///		//Tworzy obiekt informacji o pewnych komponentach oraz koniecznościach wyboru parametrów.
	///		ExampleModule( <see cref="ISecureableItem"/> sec, bool right, bool license, bool run ) 
	///		{
	///			_sec = sec;
	/// 
	///			reqRight = right;
	///			reqLic = license;
	///			reqRun = run;
	///		}
	/// 
	///		#region ILicenceableModule Members
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.Identifier"/> identyfikująca moduł.
	///		public <see cref="Guid"/> Identifier { get { return identyfikator; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.LicensingInfo"/> dostepną na potrzeby licencjonowania modułu.
	///		public <see cref="ILicensingInfo"/> LicensingInfo { get { return _licence; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.SecurityInfo"/> dostepną na potrzeby obsłużenia uprawnień w ramach modułu.
	///		public <see cref="ISecureableItem"/> SecurityInfo { get { return _sec; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.Operations"/> asocjującą listę operacji powiązanych z modułem.
	///		public <see cref="IList{IOperation}"/> Operations
	///		{
	///			get 
	///			{
	///				<see cref="List{IOperation}"/> lista = new <see cref="List{IOperation}"/>( list );
	///				return lista;
	///			}
	///		}
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.ModuleRightOperation"/> wyznaczająca operację uprawnień do modułu.
	///		public <see cref="IOperation"/> ModuleRightOperation { get { return right; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.RequireRightToRun"/> deklarującą chęć wymagania uprawnień do 
	///		//uruchamiania komponentu.
	///		public bool RequireRightToRun { get { return reqRight; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.RequireLicenceToRun"/> deklarującą chęć wymagania licencji do 
	///		//uruchamiania komponentu.
	///		public bool RequireLicenceToRun { get { return reqLic; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.RequiredToRun"/> deklarującą chęć wymagania oznaczenia tego 
	///		//komponentu jako krytycznego, zależnego od weryfikacji informacji o licencjach i uprawnieniach, w odniesieniu do
	///		//uruchamiania.
	///		public bool RequiredToRun { get { return reqRun; } }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.OperationsEnablingLicences"/> asocjującą dostępne komponenty
	///		//licencyjne z odpowiednimi ograninczeniami na poziomie uprawnień operacji (wskazanych przez odwołania nazwowe).
	///		public <see cref="IDictionary{string, string}"/> OperationsEnablingLicences { get { return new <see cref="Dictionary{string, string}"/>( licModules ); } }
	/// 
	///		//Implementuje metodę <see cref="ILicenceableModule.ConfigurationNeeded()"/> umożliwiającą sygnalizację zapotrzebowania
	///		//na konfiguracje modułu w ramach procesu instalacji lub co do konfiguracji istniejącego modułu.
	///		public void ConfigurationNeeded() { }
	/// 
	///		//Implementuje właściwość <see cref="ILicenceableModule.ConfigurationInProgress"/> informującą o stanie konfiguracji modułu
	///		//w ramach procesu wprowadzania paramtetrów startowych.
	///		public bool ConfigurationInProgress { get { return false; } }
	/// 
	///		#endregion
	/// }
	/// 
	/// //Przedstawia konkretną implementację informacji o licencji tego umownego modułu (komponentu z zakresu kodu obiektowego).
	/// class ExampleLicence : <see cref="BaseLicensingInfo"/> //bazowa definicja wraz z ustawieniem patrzametrów identyfikujących licencjonowany moduł i podstawowych informacji.
	/// {
	///		ExampleLicence() : base( "B0354D6C-23D8-E011-8A2E-0026184744F0", "990111", "Example module for Symfonia", "Example module licencable component", null, 1 ) { }
	/// }
	/// 
	/// //Przedstawia koncepcję sekwencji tworzenia implementacji modułu do licencjonowania (publicznie dostępny DTO ze zdefinicjowanym interfejsem <see cref="ILicenceableModule"/>), a
	/// //następnie jego rejestracji w kolekcji <see cref="LicencingManager.registeredModules"/>.
	/// public void UtwórzIZarejestrujJakoLicencjowalny()
	/// {
	///		//Proces uzyskiwania dostepu do pojedynczej instancji menadżera modułów licencyjnych i zabezpieczeń.
	///		ILicenceableModule module = new ExampleModule();
	///		LicencingManager.Instance.RegisterModules( module );
	/// }
	/// 
	/// //Prezentuje moduł licencyjny z roszszerzonymi możliwościami, gdzie możliwe jest rejestrowanie dodatkowych komponentów w ramach modułu (funkcjonalności cząstkowej,
	/// //która wymaga licencji), a także modułu typu PLUGIN. Pochodna po <see cref="BaseLicenceableModule"/> z uproszczoną prezentacją połączenia z prezentowanymi klasami 
	/// //licencji i zabezpieczeń.
	/// class ExampleOtherModule : <see cref="BaseLicenceableModule"/>
	/// {
	///		//Tworzy obiekt informacji z ustawieniem informacji o licencjach i zabezpieczeniach.
	///		ExampleOtherModule( ILicensingInfo lic, ISecureableItem sec ) : base( lic, sec, new Guid("A9376AF1-992E-424F-A18A-2F04E20333FB"), true, true, true ) {}
	/// }
	/// 	</code>
	/// </example>
	public abstract class BaseLicensingInfo : ILicensingInfo
	{
		#region Constuctors

		/// <summary>
		/// Tworzy obiekt informacji o licencji dla wskazywanego modułu lub pewnego komponentu z zadanymi informacjami dodatkowymi lub (niezwykle istotnym) z opakowaniem wyliczania informacji o komponentach.
		/// </summary>
		/// <param name="identifier">Identyfikator modułu wskazujący na zakres licencjonowanej funkcjonalności.</param>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności.</param>
		/// <param name="name">Czytelna nazwa wskazująca, jaki moduł lub element funkcjonalności rozwiązania generycznego jest wskazywany w ramach licencji.</param>
		/// <param name="applicationComponentDescriptionHandler">Metoda zwracająca opis komponentów licencjonowanego modułu.</param>
		/// <param name="applicationLimitDescription">Opis limitu licencjonowanych aplikacji.</param>
		/// <param name="applicationLimitMultiplier">Mnożnik limitu licencjonowanych aplikacji.</param>
		protected BaseLicensingInfo( string identifier, string version, string name, Func<string> applicationComponentDescriptionHandler, string applicationLimitDescription, int applicationLimitMultiplier)
		{
			// Values are stored exactly as given, with no checks. Equals and GetHashCode call
			// methods on ID, Version and Name, so all three must be non-null before the object is
			// compared or used as a dictionary key.
			ID = identifier;
			Version = version;
			Name = name;
			LicenceAppLimitDescription = applicationLimitDescription;
			LicenceAppLimitMultiplier = applicationLimitMultiplier;
			// The description is kept as a delegate and run on every call to
			// GetLicenceComponentsDescription, so it can reflect state that changes after
			// construction. The string overloads wrap a fixed value in a lambda, so they always
			// return the same text.
			Components = applicationComponentDescriptionHandler;
		}

		/// <summary>
		/// Tworzy obiekt informacji o licencji dla wskazywanego modułu lub pewnego komponentu z zadanymi informacjami dodatkowymi lub (niezwykle istotnym) z opakowaniem wyliczania informacji o komponentach.
		/// </summary>
		/// <param name="identifier">Identyfikator modułu wskazujący na zakres licencjonowanej funkcjonalności.</param>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności.</param>
		/// <param name="name">Czytelna nazwa wskazująca, jaki moduł lub element funkcjonalności rozwiązania generycznego jest wskazywany w ramach licencji.</param>
		/// <param name="applicationComponentDescriptionHandler">Opis komponentów licencjonowanego modułu.</param>
		/// <param name="applicationLimitDescription">Opis limitu licencjonowanych aplikacji.</param>
		/// <param name="applicationLimitMultiplier">Mnożnik limitu licencjonowanych aplikacji.</param>
		protected BaseLicensingInfo( string identifier, string version, string name, string applicationComponentDescriptionHandler, string applicationLimitDescription, int applicationLimitMultiplier ) :
			this( identifier, version, name, () => applicationComponentDescriptionHandler, applicationLimitDescription, applicationLimitMultiplier )
		{
		}
		
		/// <summary>
		/// Tworzy obiekt informacji o licencji dla wskazywanego modułu lub pewnego komponentu z zadanymi informacjami dodatkowymi lub (niezwykle istotnym) z opakowaniem wyliczania informacji o komponentach.
		/// </summary>
		/// <param name="identifier">Identyfikator modułu wskazujący na zakres licencjonowanej funkcjonalności.</param>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności.</param>
		/// <param name="name">Czytelna nazwa wskazująca, jaki moduł lub element funkcjonalności rozwiązania generycznego jest wskazywany w ramach licencji.</param>
		/// <param name="applicationComponentDescriptionHandler">Metoda zwracająca opis komponentów licencjonowanego modułu.</param>
		protected BaseLicensingInfo( string identifier, string version, string name, Func<string> applicationComponentDescriptionHandler ) :
			this( identifier, version, name, applicationComponentDescriptionHandler, null, 1 )
		{
		}

		/// <summary>
		/// Tworzy obiekt informacji o licencji dla wskazywanego modułu lub pewnego komponentu z zadanymi informacjami dodatkowymi lub (niezwykle istotnym) z opakowaniem wyliczania informacji o komponentach.
		/// </summary>
		/// <param name="identifier">Identyfikator modułu wskazujący na zakres licencjonowanej funkcjonalności.</param>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności.</param>
		/// <param name="name">Czytelna nazwa wskazująca, jaki moduł lub element funkcjonalności rozwiązania generycznego jest wskazywany w ramach licencji.</param>
		/// <param name="applicationComponentDescription">Opis komponentów licencjonowanego modułu.</param>
		protected BaseLicensingInfo( string identifier, string version, string name, string applicationComponentDescription ) : this( identifier, version, name, () => applicationComponentDescription)
		{
		}

		/// <summary>
		/// Tworzy obiekt informacji o licencji dla wskazywanego modułu lub pewnego komponentu z zadanymi informacjami dodatkowymi lub (niezwykle istotnym) z opakowaniem wyliczania informacji o komponentach.
		/// </summary>
		/// <param name="identifier">Identyfikator modułu wskazujący na zakres licencjonowanej funkcjonalności.</param>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności.</param>
		/// <param name="name">Czytelna nazwa wskazująca, jaki moduł lub element funkcjonalności rozwiązania generycznego jest wskazywany w ramach licencji.</param>
		protected BaseLicensingInfo( string identifier, string version, string name ) : this( identifier, version, name, string.Empty ) { }

		/// <summary>
		/// Tworzy obiekt informacji o licencji dla dowolnego modułu lub komponentu, który jest identyfikowany na podstawie zestawu metadanych poszukiwany wcześniej w obiektach złożeniowych.
		/// </summary>
		/// <param name="version">Wersja modułu wskazuje na aktualnie zainstalowaną wersję modułu lub komponentu wchodzącego w skład licencjonowalnej funkcjonalności. W przypadku podania wartości <see langword="null"/> jest wyznaczana na podstawie informacji o wersji pliku złożenia.</param>
		protected BaseLicensingInfo( string version ) : this( null, version, null ) { _GetDataByAssembly(); }

		/// <summary>
		/// Tworzy obiekt informacji wykorzystując treści wyznaczone z metadanych.
		/// </summary>
		protected BaseLicensingInfo() : this( null ) { }
		#endregion

		#region Private methods


		/// <summary>
		/// This runs after the chained constructor has already set ID and Name to null, and it
		/// overwrites them from file metadata. Version is replaced only when the caller passed
		/// null, so an explicit version always wins.
		/// </summary>
		private void _GetDataByAssembly()
		{
			// Any failure while reading metadata, such as an assembly with no file location, falls
			// through to the catch block. The constructor therefore never throws from here.
			try
			{
				// GetType() returns the runtime type, so this reads the file of the assembly that
				// declares the derived class, not the assembly of this base class.
				FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo( base.GetType().Assembly.Location );
				// When no version info is returned, ID and Name keep the null values set by the
				// chained constructor, and only Version is set to the placeholder.
				if( fileInfo != null )
				{
					// ProductName and LegalTrademarks are copied as they are. If the file leaves
					// them unset, ID or Name can end up null or empty, which Equals and
					// GetHashCode do not tolerate when null.
					Name = fileInfo.ProductName;
					ID = fileInfo.LegalTrademarks;
					// The Version already set by the constructor is kept when it is non-null. Only
					// a null version is derived from the file.
					if( Version == null )
						Version = LicencingManager.GetFileLicencingPart( fileInfo );
				}
				else
					Version = "000";
			}
			catch( Exception )
			{
				// A fresh Guid is made on each failure, so two instances that both fail here never
				// compare equal, even for the same type.
				ID = Guid.NewGuid().ToString();
				// This is the fixed name given to a module whose metadata could not be read.
				Name = "NierozpoznanyModuł";
				Version = "000";
			}
		}

		#endregion

		#region Fields

        /// <summary>
        /// Metoda zwracająca opis komponentów licencjonowanego modułu.
        /// </summary>
        private Func<string> Components { get; set; }

        #endregion

        #region Overrides of object

        /// <summary>
		/// Umożliwia weryfikację obiektu obecnego jako parametr z obiektami w ramach słownika.
		/// </summary>
		/// <param name="obj">Obiekt porównywany z obecnym.</param>
		/// <returns>Wartość <see langword="true"/> oznacza <i>taki sam</i> obiekt.</returns>
		public override bool Equals( object obj )
		{
			// The as cast yields null both for a null argument and for a type not derived from
			// BaseLicensingInfo. Both cases return false.
			BaseLicensingInfo info = obj as BaseLicensingInfo;
			if( info == null )
				return false;

			// Identity is ID, Version, Name and multiplier, compared with ordinal, case-sensitive
			// string equality. The limit description and the components description do not affect
			// equality.
			return ID.Equals( info.ID ) && Version.Equals( info.Version ) && Name.Equals( info.Name ) && LicenceAppLimitMultiplier.Equals(info.LicenceAppLimitMultiplier);
		}

		/// <summary>
		/// Wyznacza kod skrótu obiektu na podstawie jego identyfikatora, nazwy, wersji i mnożnika limitu.
		/// </summary>
		/// <returns>Kod skrótu obiektu.</returns>
		public override int GetHashCode()
		{
			// The hash uses the same four fields as Equals, so equal objects always hash alike.
			// This must stay in step if Equals changes.
			return ID.GetHashCode() ^ Name.GetHashCode() ^ Version.GetHashCode() ^ LicenceAppLimitMultiplier.GetHashCode();
		}

		#endregion

		#region Implementation of ISecureableItem
		/// <summary>
		/// Definiuje identyfikator opisywanego zestawu licencji.
		/// </summary>
		public string ID { get; private set; }

		/// <summary>
		/// Definiuje wersję licencjonowanego zestawu.
		/// </summary>
		public string Version { get; private set; }

		/// <summary>
		/// Definiuje nazwę licencjonowanego zestawu.
		/// </summary>
		public string Name { get; private set; }
		#endregion

		#region Implemetation of ILicensingInfo
		/// <summary>
		/// Umożliwia zliczenie danych i wyliczenie mnożnika licencjonowanych aplikacji.
		/// </summary>
		public int LicenceAppLimitMultiplier { get; private set; }
		/// <summary>
		/// Umożliwia wygenerowanie informacji o aplikacjach licencjonowanych.
		/// </summary>
		public string LicenceAppLimitDescription { get; private set; }
		/// <summary>
		/// Licencja wyliczana na podstawie identyfikatora i wersji.
		/// </summary>
		public string Licence => $"{ID}{Version}";
		/// <summary>
		/// Zwraca opis komponentów modułu.
		/// </summary>
		/// <returns>Opis komponentów lub pusty ciąg znaków.</returns>
		public string GetLicenceComponentsDescription()
		{
            // A null handler yields an empty string. Any exception thrown by the handler reaches
            // the caller unchanged.
            return (Components == null) ? "" : Components.Invoke();
        }
        #endregion
    }
}
