/*
 * Holds the shell navigator and Unity container for showing the company list, and relays
 * change-company requests to whichever handler subscribes. ChangeCompany passes its open and close
 * callbacks straight to ShowCompanyList.
 */
using System.Runtime.CompilerServices;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.Events;
using PrilaDex.Company.Interfaces.Services;
using System;
using Unity;

namespace PrilaDex.Company.ViewLayer.Services
{
	public partial class ChangeCompanyListUIService : IChangeCompanyListUIService
	{
		private IShellNavigator shellNavigator;
		private IUnityContainer unityContainer;

		public ChangeCompanyListUIService(IShellNavigator shellNavigator, IUnityContainer unityContainer)
		{
			this.shellNavigator = shellNavigator;
			this.unityContainer = unityContainer;
		}

		public void ChangeCompany(Action<string, string, string, string> openAction, Action closeAction)
		{
			ShowCompanyList(openAction, closeAction);
		}


		/// <summary>
		/// With no subscriber the request yields false; with several, only the last handler's
		/// result is returned.
		/// </summary>
		public bool InvokeChangeCompanyRequest(object sender, ChangeCompanyLoginEventArgs args)
            => ChangeCompanyRequest?.Invoke(sender, args) ?? false;

        public event Func<object, ChangeCompanyLoginEventArgs, bool> ChangeCompanyRequest;
	}
}
