/*
 * Wraps the module's own current-user controller so it can be handed out as the common-library
 * interface. UserName, ChangeUser and SetUser pass straight through to the wrapped instance, and
 * its UserChanged event is re-raised with the original sender and arguments. The subscription is
 * made in the constructor and lasts for the adapter's lifetime.
 */
using System;
using System.Threading.Tasks;

namespace PrilaDex.Company.ApplicationLayer.Services;

using Symfonia.Common.Subjects.Interfaces;

public class CurrentUserSymfoniaIdControllerAdapter : ICurrentUserSymfoniaIdControllerCMN
{
    private readonly Interfaces.Services.ICurrentUserSymfoniaIdController currentUserSymfoniaIdController;

    public CurrentUserSymfoniaIdControllerAdapter(
        Interfaces.Services.ICurrentUserSymfoniaIdController currentUserSymfoniaIdController)
    {
        this.currentUserSymfoniaIdController = currentUserSymfoniaIdController;
        currentUserSymfoniaIdController.UserChanged += CurrentUserSymfoniaIdController_UserChanged;
    }

    private void CurrentUserSymfoniaIdController_UserChanged(object sender, EventArgs e)
    {
        UserChanged?.Invoke(sender, e);
    }

    public string UserName => currentUserSymfoniaIdController.UserName;

    public event EventHandler UserChanged;

    public async Task ChangeUser()
    {
        await currentUserSymfoniaIdController.ChangeUser();
    }

    public void SetUser(string email)
    {
        currentUserSymfoniaIdController.SetUser(email);
    }
}
