/*
 * Runs the user-facing flows for managing signatures and stamps. Each wizard collects outcomes in
 * a CResult, checks a permission, asks the registered ISignDataProviderPlugin for confirmation or
 * UI input, and then calls FSigns to do the work. The plugin is held in one static field set by
 * Initialize, and every wizard except ShowCertificate goes through it, so Initialize must run
 * first. Exceptions are caught and added to the returned result instead of propagating, except in
 * ProvideSigningSettings, which has no try block.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
  public static class SignWizardService
  {
    #region Fields

    /// <summary>
    /// Stays null until Initialize receives a non-null plugin.
    /// </summary>
    private static ISignDataProviderPlugin _signDataProvider;

    #endregion

    #region Methods

    private static void CheckInitialized()
    {
      if (_signDataProvider == null)
      {
        throw new Exception("SignWizardService: GUI nie zainicjowane!");
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only the first non-null plugin is kept and later calls are ignored. Passing null leaves the
    /// service uninitialised, so a later call can still set a plugin.
    /// </summary>
    public static void Initialize(ISignDataProviderPlugin signDataProviderPlugin)
    {
      if (_signDataProvider == null)
      {
        _signDataProvider = signDataProviderPlugin;
      }
    }

    /// <summary>
    /// The list flows share one pattern. The permission check covers all elements at once, the
    /// plugin is told through elements.Count &gt; 1 whether more than one item is affected, and a
    /// declined confirmation returns the result without adding an error. The loop stops at the
    /// first sign that FSigns fails to delete and leaves the rest untouched.
    /// </summary>
    public static IResult DeleteStampWizard(List<ISign> elements)
    {
      var result = new CResult("FSigns.DeleteStampWizard");
      try
      {
        // Add merges the check's outcome into result, and its Error flag ends the wizard before
        // any prompt is shown.
        if (result.Add(FSigns.CheckManagementSignsPermision(elements)).Error)
        {
          return result;
        }

        var decision = false;

        if (result.Add(_signDataProvider.ConfirmDeleteStamp(elements.Count > 1, out decision)).Error || !decision)
        {
          return result;
        }

        foreach (var element in elements)
        {
          if (result.Add(FSigns.DeleteSign(element)).Error)
          {
            return result;
          }
        }
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Same flow as DeleteStampWizard but with the signature prompt; both end in FSigns.DeleteSign.
    /// </summary>
    public static IResult DeleteSignatureWizard(List<ISign> elements)
    {
      var result = new CResult("FSigns.DeleteSignatureWizard");
      try
      {
        if (result.Add(FSigns.CheckManagementSignsPermision(elements)).Error)
        {
          return result;
        }

        var decision = false;

        if (result.Add(_signDataProvider.ConfirmDeleteSignature(elements.Count > 1, out decision)).Error || !decision)
        {
          return result;
        }

        foreach (var element in elements)
        {
          if (result.Add(FSigns.DeleteSign(element)).Error)
          {
            return result;
          }
        }
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Flips each sign's activity through FSigns.InvertActivity. For example, with two selected
    /// signs the plugin gets true for the plural flag, and both signs are inverted unless the first
    /// one fails.
    /// </summary>
    public static IResult InvertSignatureActivityWizard(List<ISign> elements)
    {
      var result = new CResult("FSigns.InvertSignatureActivityWizard");
      try
      {
        if (result.Add(FSigns.CheckManagementSignsPermision(elements)).Error)
        {
          return result;
        }

        var decision = false;

        if (result.Add(_signDataProvider.ConfirmInvertSignatureActivity(elements.Count > 1, out decision)).Error || !decision)
        {
          return result;
        }

        foreach (var element in elements)
        {
          if (result.Add(FSigns.InvertActivity(element)).Error)
          {
            return result;
          }
        }
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Stamp counterpart of the signature inversion, differing only in the confirmation prompt.
    /// </summary>
    public static IResult InvertStampActivityWizard(List<ISign> elements)
    {
      var result = new CResult("FSigns.InvertStampActivityWizard");
      try
      {
        if (result.Add(FSigns.CheckManagementSignsPermision(elements)).Error)
        {
          return result;
        }

        var decision = false;

        if (result.Add(_signDataProvider.ConfirmInvertStampActivity(elements.Count > 1, out decision)).Error || !decision)
        {
          return result;
        }

        foreach (var element in elements)
        {
          if (result.Add(FSigns.InvertActivity(element)).Error)
          {
            return result;
          }
        }
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Works on a single sign. The confirmation outcome goes to result.Check, and
    /// FSigns.SetAsDefault runs only when the plugin sets decision to true.
    /// </summary>
    public static IResult SetAsDefaultWizard(ISign sign)
    {
      var result = new CResult("FSigns.SetAsDefaultWizard");
      try
      {
        if (result.Add(FSigns.CheckManagementSignPermision(sign)).Error)
        {
          return result;
        }
        var decision = false;

        result.Check(_signDataProvider.ConfirmSetAsDefault(sign, out decision));

        if (decision)
        {
          result.Check(FSigns.SetAsDefault(sign));
        }
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Needs the current user's signs-management right; the plugin then drives adding a signature
    /// for the given user person.
    /// </summary>
    public static IResult AddUserSignatureWizard(Guid userPersonIdentifier)
    {
      var result = new CResult("FSigns.AddUserSignatureWizard");
      try
      {
        if (result.Add(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_SignsManagement)).Error)
        {
          return result;
        }

        result.Check(_signDataProvider.ProvideAddNewOwnSignature(userPersonIdentifier));

      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Uses the contractor stamps right, the same one that AddContractorStampWizard checks.
    /// </summary>
    public static IResult AddContractorSignatureWizard(Guid contractorIdentifier)
    {
      var result = new CResult("FSigns.AddContractorSignatureWizard");
      try
      {
        if (result.Add(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error)
        {
          return result;
        }
        result.Check(_signDataProvider.ProvideAddNewForeignSignature(contractorIdentifier));
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Needs the stamps-management right before the plugin adds a stamp for the given company.
    /// </summary>
    public static IResult AddCompanyStampWizard(Guid companyIdentifier)
    {
      var result = new CResult("FSigns.AddCompanyStampWizard");
      try
      {
        if (result.Add(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_StampsManagement)).Error)
        {
          return result;
        }
        result.Check(_signDataProvider.ProvideAddNewOwnStamp(companyIdentifier));
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    public static IResult AddContractorStampWizard(Guid contractorIdentifier)
    {
      var result = new CResult("FSigns.AddContractorStampWizard");
      try
      {
        if (result.Add(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_ContractorStampsManagement)).Error)
        {
          return result;
        }
        result.Check(_signDataProvider.ProvideAddNewForeignStamp(contractorIdentifier));
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// Builds an X509Certificate2 from the sign's certificate data and opens the Windows
    /// certificate dialog. A missing certificate becomes an exception, which is caught and added to
    /// the result.
    /// </summary>
    public static IResult ShowCertificate(ISign sign)
    {
      var result = new CResult("FSigns.ShowCertificateWizard");
      try
      {
        System.Security.Cryptography.X509Certificates.X509Certificate2 x509 = null;
        if (sign.Certificate != null)
        {
          x509 = new System.Security.Cryptography.X509Certificates.X509Certificate2(sign.Certificate);
        }
        if (x509 == null)
        {
          throw new Exception("Brak certyfikatu.");
        }

        System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(x509);
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }


    /// <summary>
    /// signs gets an empty list before the try, so callers still receive a list when the plugin is
    /// missing; the plugin may replace it.
    /// </summary>
    public static IResult GetSignsFromUI(out List<ISign> signs, List<IListedDetailedElementFeatureGroupValue> filters, 
      bool singleOnly, bool own, bool stamp)
    {
      var result = new CResult("ContractorWizardService.DeleteSignsWizard");
      signs = new List<ISign>();
      try
      {
        CheckInitialized();
        
        result.Add(_signDataProvider.GetSignsFromUI(out signs, filters, singleOnly, own, stamp));
      }
      catch (Exception exception)
      {
        result.Add(exception);
      }

      return result;
    }

    /// <summary>
    /// This call sits outside any try block, so a missing plugin reaches the caller as the
    /// exception thrown by CheckInitialized.
    /// </summary>
    public static ISignable ProvideSigningSettings(bool chooseSelection, bool chooseSign)
    {
      CheckInitialized();
      return _signDataProvider.ProvideSigningSettings(chooseSelection, chooseSign);
    }


    #endregion
  }
}
