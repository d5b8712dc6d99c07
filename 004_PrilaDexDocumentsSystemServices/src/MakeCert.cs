/*
 * Runs the makecert tool as a child process to create a self-signed certificate, then finds it in
 * the current user's store by subject name, keeps it in Certificate and removes it from the store.
 * GenerateCert builds the command line, starts the process, reads its output asynchronously and
 * polls until the Exited handler has finished the store search. The two sides coordinate through
 * two BoolLock flags, one marking that the process ended and one that the store is being read. Any
 * text on standard error marks the run failed, skipping the store search.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

using PrilaDex.Tools;

using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
  /// <summary>
  /// makecert /r /pe /n "CN=SDRES" -ss my -len 2048 -e 31/12/2008
  /// </summary>
  public class MakeCert : Process
  {
    private DateTime _start = SCTDateTime.Today;
    private DateTime _end = SCTDateTime.Today;
    private string _name = String.Empty;

    private StringBuilder _error = null;
    private StringBuilder _outPut = null;
    private X509Certificate _certificate = null;
    private int _certLen = DEF_CERT_LEN;
    private bool _err = false;
    private const int DEF_CERT_LEN = 2048;

    /// <summary>
    /// Set when the Exited handler runs; GenerateCert replaces it with a fresh false flag before
    /// each start.
    /// </summary>
    private BoolLock _generated = new BoolLock(false);
    /// <summary>
    /// True while the store search may still be pending; GenerateCert waits until the handler
    /// clears it.
    /// </summary>
    private BoolLock _storeReading = new BoolLock(true);

    public MakeCert()
    {
      // Arguments are filled in later by GenerateCert; the redirected streams are needed for the
      // asynchronous line reads it starts.
      StartInfo.FileName = PrilaDex.Tools.FileTools.ExeToolsPath + "makecert.exe";
      StartInfo.UseShellExecute = false;
      StartInfo.CreateNoWindow = true;
      StartInfo.RedirectStandardError = true;
      StartInfo.RedirectStandardOutput = true;
      // potrzebne by sprawdzic prawidlowa instalacje certyfikatu
      EnableRaisingEvents = true;
      this.Exited += new EventHandler(MakeCert_End);
      ErrorDataReceived += new DataReceivedEventHandler(MakeCert_ErrorDataReceived);
      OutputDataReceived += new DataReceivedEventHandler(MakeCert_OutputDataReceived);
    }

    private void MakeCert_End(object s, EventArgs e)
    {
      // zglaszamy zakonczenie procesu generowania
      lock (_generated)
      {
        // Both flags are set in one locked step before the search, so once GenerateCert sees the
        // process ended it also sees reading in progress and keeps waiting.
        _generated.State = true;
        // zglaszamy gotowosc do pobrania certyfikatu
        _storeReading.State = true;
      }
      // pobramy certyfikat z pewnoscia, ze nikt w tym czasie nie pobiera - zwolnimy go, gdy zczytamy obiekt
      lock (_storeReading)
      {
        if (!_err)
        {
          // sprawdzamy czy zainstalowal sie prawidlowo w magazynie
          X509Store store = new X509Store(PrilaDex.DocumentsSystem.Services.Resources.SignTextResource.StorageName, StoreLocation.CurrentUser);
          try
          {
            // Opens the same store name that was passed to makecert with -ss, under the current
            // user.
            store.Open(OpenFlags.ReadWrite);
            // porownaj nazwe certyfikatu
            X509Certificate2 cert2;
            X500DistinguishedName x500Name = new X500DistinguishedName(Name);
            X509Certificate2Enumerator enumer = store.Certificates.GetEnumerator();
            while (enumer.MoveNext())
            {
              cert2 = enumer.Current;
              string subject = cert2.Subject;
              // Double quotes are removed from the subject so it can match the name built from
              // Name.
              for (; subject.IndexOf('"') > 0; subject = subject.Remove(subject.IndexOf('"'), 1));
              if (subject == x500Name.Name)
              {
                _certificate = cert2;
                // Only the first match is taken; it is kept in memory and deleted from the store.
                store.Remove(cert2);
                break;
              }
            }
            // Finding no match counts as a failure, just like error output.
            _err = _certificate == null;
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            if (store != null)
              store.Close();
          }
        };
        // Clearing this flag releases the second wait loop in GenerateCert.
        _storeReading.State = false;
      }
    }

    private void MakeCert_ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
      // Null or empty lines are skipped, including the null that marks the end of the stream.
      if (String.IsNullOrEmpty(e.Data)) return;
      if (_error == null) _error = new StringBuilder(e.Data); else _error.AppendLine(e.Data);
      _err = true;
    }

    private void MakeCert_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
      if (String.IsNullOrEmpty(e.Data)) return;
      if (_outPut == null) _outPut = new StringBuilder(e.Data); else _outPut.AppendLine(e.Data);
    }

    public IResult GenerateCert()
    {
      CResult res = new CResult("MakeCert.GenerateCert");
      try
      {
        StringBuilder sb = new StringBuilder("");
        // Nazwa wlasciciela certyfikatu
        sb.AppendFormat(" -r -pe -n \"{0}\"", Name);
        // Dlugosc generowanego klucza
        sb.AppendFormat(" -len {0}", CertLen);
        // Umiejscowienie magazynu certyfikatow
        sb.AppendFormat(" -ss {0}", PrilaDex.DocumentsSystem.Services.Resources.SignTextResource.StorageName);
        // Data poczatkowa
        if (StartDate != SCTDateTime.Today)
          sb.AppendFormat(" -b {0}", StartDate.ToString("d", DateTimeFormatInfo.InvariantInfo));
        // Data koncowa
        if (EndDate != SCTDateTime.Today)
        sb.AppendFormat(" -e {0}", EndDate.ToString("d", DateTimeFormatInfo.InvariantInfo));
        StartInfo.Arguments = sb.ToString();
        // Per-run state is reset so a reused instance does not keep the previous certificate or
        // output.
        _err = false;
        _certificate = null;
        _error = null;
        _outPut = null;
        _generated = new BoolLock(false);

        Start();
        BeginOutputReadLine();
        BeginErrorReadLine();
        // The Exited handler may run on another thread after WaitForExit returns, so these loops
        // poll every 100 ms, with no timeout.
        WaitForExit();
        while (!_generated.State)
        {
          System.Threading.Thread.Sleep(100);
        }
        while (_storeReading.State)
        {
          System.Threading.Thread.Sleep(100);
        }
        // A failed run throws with the standard-output text as its message, which the catch turns
        // into an error entry; on success that text is added as info.
        if (_err)
          throw new Exception(OutPut);
        else
          res.AddInfo(OutPut);
      }
      catch (Exception ex)
      {
        res.Add(ex);
      }
      return res;
    }

    public X509Certificate Certificate
    {
      get
      {
        return _certificate;
      }
    }

    public string Name
    {
      set
      {
        _name = value;
      }
      // The getter strips every listed character from the stored value, e.g. "CN=A,B" is returned
      // as "CN=AB"; the setter keeps the raw text.
      get
      {

        // Lista znakow niedopuszczalnych
        List<char> list = new List<char>(new char[] { ',', '+', '\\', '<', '>', ';', '\"' });

        string name = _name;
        foreach (char ch in list)
        {
          for (; name.IndexOf(ch) >= 0; name = name.Remove(name.IndexOf(ch), 1)) ;
        }

        return name;
      }
    }

    public DateTime StartDate
    {
      set
      {
        _start = value;
      }
      get
      {
        return _start;
      }
    }

    public int CertLen
    {
      set
      {
        // Zero or negative lengths fall back to 2048.
        if (value <= 0)
          _certLen = DEF_CERT_LEN;
        else
          _certLen = value;
      }
      get
      {
        return _certLen;
      }
    }

    public DateTime EndDate
    {
      set
      {
        _end = value;
      }
      get
      {
        return _end;
      }
    }

    public string Errors
    {
      get
      {
        // Returns the failure flag as "True" or "False", not the error text.
        return _err.ToString();
      }
    }

    public string OutPut
    {
      get
      {
        if (_outPut != null)
          return _outPut.ToString();
        else
          return String.Empty;
      }
    }

  }
}
