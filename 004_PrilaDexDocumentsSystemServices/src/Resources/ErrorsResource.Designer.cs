namespace PrilaDex.DocumentsSystem.Services.Resources {
    /// <summary>
    ///   Klasa zasobu wymagająca określania typu, silnie typizowana, dla której
    ///   wyszukuje żądane zlokalizowane ciągi itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ErrorsResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorsResource() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager użytej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.DocumentsSystem.Services.Resources.ErrorsResource", typeof(ErrorsResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture wątku bieżącego dla wszystkich
        ///   przypadków przeszukiwania zasobów w celu przeszukania, używając tej silnie typizowanej
        ///   klasy zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie można zmienić hasła dla użytkownika ze zintegrowanymi uprawnieniami&apos;.
        /// </summary>
        internal static string CanNotChangePasswordForIntegratedUser {
            get {
                return ResourceManager.GetString("CanNotChangePasswordForIntegratedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie można usunąć użytkownika - istnieją dokumenty podpisane.&apos;.
        /// </summary>
        internal static string CannotDeleteUser {
            get {
                return ResourceManager.GetString("CannotDeleteUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Wewnętrzna struktura dokumentu jest niespójna. {0} nie istnieje!.&apos;.
        /// </summary>
        internal static string InconsistentDocumentStructure {
            get {
                return ResourceManager.GetString("InconsistentDocumentStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nieprawidłowy numer PESEL.&apos;.
        /// </summary>
        internal static string InvalidPesel {
            get {
                return ResourceManager.GetString("InvalidPesel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Element kolekcji nie jest obiektem użytkownika [{0}]!&apos;.
        /// </summary>
        internal static string ListElementIsNotUser {
            get {
                return ResourceManager.GetString("ListElementIsNotUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie znaleziono uprawnienia operacjonalnego {0} ({1})!&apos;.
        /// </summary>
        internal static string OperPermissionNotFound {
            get {
                return ResourceManager.GetString("OperPermissionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie można zmienić hasła dla niezalogowanego użytkownika&apos;.
        /// </summary>
        internal static string PasswordCannotBeChangedUserNotLogged {
            get {
                return ResourceManager.GetString("PasswordCannotBeChangedUserNotLogged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Hasła się nie zgadzają.&apos;.
        /// </summary>
        internal static string PasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("PasswordsDoNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;PDF nie posiada podpisu.&apos;.
        /// </summary>
        internal static string PdfNotSigned {
            get {
                return ResourceManager.GetString("PdfNotSigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie znaleziono uprawnienia dla {0} ({1})!&apos;.
        /// </summary>
        internal static string PermissionNotFound {
            get {
                return ResourceManager.GetString("PermissionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Nie można usunąć użytkownika, istnieją dokumenty podpisane &apos;.
        /// </summary>
        internal static string UserHasSignedDocuments {
            get {
                return ResourceManager.GetString("UserHasSignedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Szuka zlokalizowanego ciągu podobnego do &apos;Użytkownik nie istnieje (RepoID={0})!&apos;.
        /// </summary>
        internal static string UserNotExists {
            get {
                return ResourceManager.GetString("UserNotExists", resourceCulture);
            }
        }
    }
}
