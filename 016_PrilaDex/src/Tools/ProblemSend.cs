/*
 * Prepares and launches an external problem-report tool for the open company. Start takes the
 * message wording and a program label from the configured product line. It shows an error and
 * stops when no company is open, no licensable module is found, or the tool's folder or executable
 * is missing. Otherwise it writes the licence and program details of one module into eParam.ini in
 * the temp folder and starts the tool with that label. When several modules are licensed,
 * _SelectModuleToSendProblem asks the user to choose one; any exception is shown as an error
 * message rather than propagated.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

using Symfonia.Common.Subjects.Company;

using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.Tools
{
  public static class ProblemSend
  {
    /// <summary>
    /// Starts this instance.
    /// </summary>
    public static void Start()
    {
      try
      {
        //sprawdzanie poprawności i niezbędnych parametrów przekazywany do programu SendProblem.exe
        //(w trakcie przygotowań do wysłania loadera)
        string name = "Zgłoszenie problemu";
        // Standard is the default label. The Start line also changes the wording of the error
        // messages, and Symfonia2015 only changes the label passed to the tool's /F switch.
        string programName = "Standard";
        if (ApplicationLineResourcesManager.Line == EConfigurationProductLine.Start)
        {
          programName = "Start";
          name = "Zgłoszenie uwag";
        }
        else if (ApplicationLineResourcesManager.Line == EConfigurationProductLine.Symfonia2015)
          programName = "SymfoniaERP";

        ICompany company = CommonDataService.Company;

        if (company == null)
        {
          Messenger.ShowError(string.Format("Brak otwartej firmy.\n{0} jest niemożliwe.", name));
          return;
        }

        IList<ILicenceInformation> modulesToGet;
        CResult.Verify(LicencingManager.GetLicencableModules(out modulesToGet));

        if (modulesToGet == null || modulesToGet.Count == 0)
        {
          Messenger.ShowError(string.Format("Brak zarejestrowanej licencji.\n{0} jest niemożliwe.", name));
          return;
        }

        // The tool is looked up in a Tools subfolder of the machine's Common Program Files folder.
        string sendProblemCommonProgramFiles =
          Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\Sage\Tools";

        if (!Directory.Exists(sendProblemCommonProgramFiles))
        {
          Messenger.ShowError(
            string.Format(
              "Katalog {0} nie istnieje.\n{1} jest niemożliwe.", sendProblemCommonProgramFiles, name));
          return;
        }
        //ścieżka do programu SendProblem.exe
        string sendProblemExe = sendProblemCommonProgramFiles + @"\SendProblem.EXE";
        if (!File.Exists(sendProblemExe))
        {
          Messenger.ShowError(
            string.Format("Narzędzie nie może być zlokalizowane.\n{0} jest niemożliwe.", name));
          return;
        }

        //Wyznaczenie wersji programu
        string programVersion = string.Empty;	

        object[] customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
        // The version stays empty when the entry assembly has no AssemblyFileVersionAttribute.
        if (customAttributes != null && customAttributes.Length > 0)
          programVersion = ((AssemblyFileVersionAttribute)customAttributes[0]).Version.ToString();

        //Budowanie pliku Eparam.ini
        string eParamPath = Path.GetTempPath() + @"\" + "eParam.ini";

        // Null means the user cancelled or picked nothing, and Start returns without a message.
        ILicenceInformation moduleToSendProblem = ProblemSend._SelectModuleToSendProblem(modulesToGet);
        if (moduleToSendProblem == null)
          return;

        List<string> eParamContent = new List<string>();
        eParamContent.Add("[Params]");
        eParamContent.Add(string.Format("FirmaName={0}", company.Name));
        eParamContent.Add(string.Format("Nip={0}", company.NIP));
        eParamContent.Add("FirmPath=");

        //E.USTAWIENIA FIRMY/Licencje/oznaczone jako produkty podstawowe
        eParamContent.Add(string.Format("Serial={0}", moduleToSendProblem.LicenceNumber));
        eParamContent.Add(string.Format("SerialIni={0}", moduleToSendProblem.LicenceNumber));
        eParamContent.Add(string.Format("HardKey={0}", moduleToSendProblem.LicenceHardKey));
        eParamContent.Add(string.Format("Licence={0}", moduleToSendProblem.LicenceDescription));
        eParamContent.Add(string.Format("AppName={0}", moduleToSendProblem.ModuleName));
        eParamContent.Add(string.Format("Exe={0}", Assembly.GetEntryAssembly().GetName().Name));
        eParamContent.Add(string.Format("Path={0}", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)));
        eParamContent.Add(string.Format("Version={0}", programVersion));
        eParamContent.Add("Email=");
        eParamContent.Add("FirmaINI=");
        eParamContent.Add(string.Format("Code={0}", moduleToSendProblem.LicenceDataCode));

        // The file is opened in append mode with code page 1250, so an existing eParam.ini keeps
        // its earlier lines and this [Params] block is written after them.
        using (TextWriter twParams = new StreamWriter(eParamPath, true, Encoding.GetEncoding(1250)))
        {
          foreach (string el in eParamContent)
          {
            twParams.WriteLine(el.ToString());
          }
        }
        // /F opcja "Podaj programy, dla których nie będzie działała aplikacja po 20 sek"
        // /APP1 - opcja "Wyślij problem dla podstawowego produktu"
        System.Diagnostics.Process.Start(sendProblemExe, string.Format("/APP1 /F:{0}", programName));
      }
      catch (Exception e)
      {
        // Exceptions, including a repeated licence key in the module choice, surface only as the
        // text of an error message.
        Messenger.ShowError(e.Message);
      }
    }

    static private ILicenceInformation _SelectModuleToSendProblem(IList<ILicenceInformation> modulesToGet)
    {
      // A single module is returned without asking the user; Start has already ensured the list is
      // not empty.
      if (modulesToGet.Count == 1)			
        return modulesToGet[0];

      List<IInteligentTextValue> selectModule = new List<IInteligentTextValue>();
      Dictionary<string, string> dict = new Dictionary<string, string>();
      // Options are keyed by Licence and show ModuleName. Dictionary.Add throws on a repeated
      // Licence, which Start turns into an error message.
      foreach (ILicenceInformation info in modulesToGet)
        dict.Add(info.Licence, info.ModuleName);

      selectModule.Add(new InteligentTextValue("1", null, dict));
      Dictionary<string, string> selected;

      // The form has one field with the key 1. After OK, the selected value is matched against
      // each module's Licence and the first match is returned; any other outcome returns null.
      if (Messenger.GetFormValues("Zgłoszenie problemu dla:", "150011", selectModule, out selected) == MessengerResult.OK)
      {
        if (selected.ContainsKey("1"))
        {
          foreach (ILicenceInformation info in modulesToGet)
            if (info.Licence == selected["1"])
              return info;
        }
      }

      return null;
    }
  }
}
