using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.Tools
{
  /// <summary>
  /// Zarządca systemu weryfikacji nadawania operatorom praw dostępu do zasobów, których dostęp nie jest definiowany za pomocą standardowego mechanizmu praw dostępu systemu (SecurityManager) 
  /// VerificationManager musi być zainicjalizowany przed rozpoczęciem pracy. Istnieją dwa sposoby inicjowania zarządcy:
  /// - serwisowy - metoda wywoływana jest zawsze, gdy serwer aplikacji startuje. Metoda powinna wykonać niezbędne czynności związane z inicjalizacją zarządcy na poziomie inicjowania serwisu
  /// - klienta aplikacji - metoda wywoływana jest każdorazowo podczas logowania operatora do aplikacji (zaraz po wywołaniu Initialize serwisu). 
  /// Metoda powinna wykonać niezbedne operacje związane z inicjalizacją zarządcy na poziomie instancji klienta aplikacji  
  /// UWAGA. Istotne jest, aby dowolne metody zarządcy zaczynać od sprawdzenia warunku wcześniejszej inicjalizacji obiektu 
  /// (sprawdzenie warunku: if (!Initialized) throw new Exception("VerificationManager został zainicjalizowany nieprawidłowo;"))
  /// Odpowiední wyjątek jest wyrzucany, jeśli zarządca nie został uprzednio zainicjalizowany
  /// </summary>
  public static class VerificationManager
  {
    /// <summary>
    /// Zmienna obiektu sesji bieżącej reprezentująca pojedynczą instancję zarządcy w bieżącej sesji
    /// </summary>
    class VerificationManagerSessionData
    {
      /// <summary>
      /// All state lives in one instance per session, so each session registers and checks its own
      /// verifiers.
      /// </summary>
      private bool initializing;
      private BoolLock initialized;
      private Dictionary<Guid, VerificationHandler> _verifiers;

      /// <summary>
      /// Konstruktor klasy VerificationManagerSessionData
      /// </summary>
      public VerificationManagerSessionData()
      {
        initializing = false;
        initialized = new BoolLock(false);
        _verifiers = new Dictionary<Guid, VerificationHandler>();
      }
      #region Verifier

      /// <summary>
      /// Zarejestrowanie 'handlera' wydającego zezwolenie na dostęp
      /// </summary>
      /// <param name="verificationType">Typu weryfikacji dotyczący 'handlera'</param>
      /// <param name="verifierHandler">'Handler' wydający zezwolenie na dostęp</param>
      /// <exception cref="Exception">Weryfikacja nie została zarejestrowana wcześniej</exception>
      public void RegisterVerifier(Guid verificationType, VerificationHandler verifierHandler)
      {
        _CheckInitialized();
        // The dictionary itself is the lock for register, lookup and invoke.
        lock (_verifiers)
        {
          // A second registration of the same type throws rather than replacing the first handler.
          if (_verifiers.ContainsKey(verificationType)) throw new Exception(string.Format("Wskazany typ weryfikacji o identyfikatorze {0} został wcześniej zarejestrowany", verificationType.ToString()));
          _verifiers.Add(verificationType, verifierHandler);
        }
      }

      /// <summary>
      /// Wskazuje, czy dany typ weryfikacji został zarejestrowany 
      /// </summary>
      /// <param name="verificationType">Typ weryfikacji dotyczący 'handlera'</param>
      /// <returns>True, jeśli dany typ weryfikacji został zarejestrowany, False - w przeciwnym razie</returns>
      public bool IsVerificationRegistered(Guid verificationType) 
      {
        lock (_verifiers)
        {
          return _verifiers.ContainsKey(verificationType);
        }
      }
      /// <summary>
      /// Wykonanie procedury weryfikacji 
      /// </summary>
      /// <param name="verificationType">Typ procedury weryfikacji</param>
      /// <param name="parameter">Parametry wykonania procedury weryfikacji</param>
      /// <param name="verification">Wynik mający dostęp do zasobu</param>
      /// <returns>Status wykonania operacji</returns>
      /// <exception cref="Exception">Weryfikacja nie została zarejestrowana wcześniej</exception>
      public IResult VerifyAccess(Guid verificationType, string parameter, out bool verification)
      {
        lock (_verifiers)
        {
          if (!_verifiers.ContainsKey(verificationType)) throw new Exception(string.Format("Wskazany typ weryfikacji o identyfikatorze {0} nie został zarejestrowany", verificationType.ToString()));
          // The handler runs while the lock is held, so a handler that calls back into this
          // session's manager from another thread will wait.
          return _verifiers[verificationType].Invoke(parameter, out verification);
        }
      }

      /// <summary>
      /// Sprawdzenie warunku prawidłowej inicjalizacji VerificationManager. W przypadku błędu zwracana jest odpowiedni wyjątek
      /// </summary>
      /// <exception cref="Exception">VerificationManager został zainicjalizowany nieprawidłowo</exception>
      private void _CheckInitialized()
      {
        // Only RegisterVerifier checks this; the public static wrappers call Initialize first, so
        // the check passes through them.
        if (!initialized.State) throw new Exception("VerificationManager został zainicjalizowany nieprawidłowo");
      }
      #endregion
      #region Properties
      /// <summary>
      /// Wskazuje, czy aktualnie trwa inicjowanie zarządcy
      /// </summary>
      public bool Initializing { get { return initializing; } set { initializing = value; } }
      /// <summary>
      /// Wskazuje, czy zarządca został prawidłowo zainicjalizowany
      /// </summary>
      public BoolLock Initialized { get { return initialized; } set { initialized = value; } }
      #endregion

    }
    #region Inicjalizacja / deinicjalizacja VerificationManager
    /// <summary>
    /// Inicjalizacja zarządcy
    /// </summary>
    /// <returns>Status wykonania operacji</returns>
    public static IResult Initialize()
    {
      CResult rr = new CResult("VerificationManager.Initialize");
      try
      {
        // Locks the session's BoolLock, so initialization is serialized per session, not globally.
        lock (_Initialized)
        {
          // The Initializing flag only guards re-entry while the state is set; it is reset in
          // finally.
          if (_Initializing) return rr;
          // Relies on BoolLock converting to bool; a second call is a no-op that returns success.
          if (_Initialized) return rr;
          try
          {
            _Initializing = true;
            _Initialized.State = true;
          }
          finally
          {
            _Initializing = false;
          }
        }

      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
      return rr;
    }

    /// <summary>
    /// Deinicjalizacja zarządcy
    /// </summary>
    /// <returns>Status wykonania operacji</returns>
    public static IResult DeInitialize()
    {
      CResult rr = new CResult("VerificationManager.DeInitialize");
      // Without an open session there is no session data to clear, so nothing happens and success
      // is returned.
      if (FCommonServer.CurrentSessionOpened)
      {
        try
        {
          lock (_Initialized)
          {
            if (_Initializing) return rr;
            if (!_Initialized) return rr;
            try
            {
              _Initializing = true;
              _Initialized.State = false;
            }
            finally
            {
              _Initializing = false;
            }
          }
        }
        catch (Exception e)
        {
          rr.Add(e);
        }
      }
      return rr;
    }
    #endregion

    /// <summary>
    /// Zarejestrowanie 'handlera' wydającego zezwolenie na dostęp
    /// </summary>
    /// <param name="verificationType">Typ weryfikacji dotyczący 'handlera'</param>
    /// <param name="verifierHandler">'Handler' wydający zezwolenie na dostęp</param>
    /// <exception cref="Exception">Weryfikacja nie została zarejestrowana wcześniej</exception>
    public static void RegisterVerifier(Guid verificationType, VerificationHandler verifierHandler)
    {
      // Each use initializes on demand, so a caller never has to call Initialize first; a failing
      // result becomes an exception through Verify.
      CResult.Verify(Initialize());
      SessionData.RegisterVerifier(verificationType, verifierHandler);
    }
    /// <summary>
    /// Wskazuje, czy dany typ weryfikacji został zarejestrowany 
    /// </summary>
    /// <param name="verificationType">Typ weryfikacji dotyczący 'handlera'</param>
    /// <returns>True, jeśli dany typ weryfikacji został zarejestrowany, False - w przeciwnym razie</returns>
    public static bool IsVerificationRegistered(Guid verificationType) 
    {
      CResult.Verify(Initialize());
      return SessionData.IsVerificationRegistered(verificationType);
    }
    /// <summary>
    /// Wykonanie procedury weryfikacji 
    /// </summary>
    /// <param name="verificationType">Typ procedury weryfikacji</param>
    /// <param name="parameter">Parametry wykonania procedury weryfikacji</param>
    /// <param name="verified">Wynik mający dostęp do zasobu</param>
    /// <returns>Status wykonania operacji</returns>
    /// <exception cref="Exception">Weryfikacja nie została zarejestrowana wcześniej</exception>
    public static IResult VerifyAccess(Guid verificationType, string parameter, out bool verified)
    {
      CResult rr = new CResult("VerificationManager.VerifyAccess");
      verified = false;
      // Unlike the other wrappers, an initialization failure comes back in the result instead of
      // being thrown.
      if (rr.Check(Initialize()).Error) return rr;
      try
      {
        // An unregistered type throws inside SessionData and is caught below, so it reaches the
        // caller as a result error with verified still false.
        if (rr.Check(SessionData.VerifyAccess(verificationType, parameter, out verified)).Error) return rr;
      }
      catch (Exception exp)
      {
        rr.Add(exp);
      }
     return rr;
    }
    #region Properties
    /// <summary>
    /// Obiekt zmiennej obiektu sesji bieżącej wykorzystywanej przez VerificationManager 
    /// </summary>
    static VerificationManagerSessionData SessionData
    {
      get
      {
        // The key is the bare class name, so another type stored under the same name in the
        // session would clash.
        string key = typeof(VerificationManager).Name;
        VerificationManagerSessionData sessionData = FCommonServer.CurrentSession.GetData<VerificationManagerSessionData>(key);
        // Created lazily on first access per session; two threads reaching here together may each
        // create and store one, and the last one stored wins.
        if (sessionData == null)
        {
          sessionData = new VerificationManagerSessionData();
          FCommonServer.CurrentSession[key] = sessionData;
        }
        return sessionData;
      }
    }
    /// <summary>
    /// Wskazuje, czy aktualnie trwa inicjowanie zarządcy
    /// </summary>
    static bool _Initializing { get { return SessionData.Initializing; } set { SessionData.Initializing = value; } }
    /// <summary>
    /// Wskazuje, czy zarządca został prawidłowo zainicjalizowany
    /// </summary>
    static BoolLock _Initialized { get { return SessionData.Initialized; } set { SessionData.Initialized = value; } }
    #endregion




  }
}
