using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.UI
{
    /// <summary>Log-on steps the UI runs for the user.</summary>
    public static class LoginUtilities
    {
        /// <summary>
        /// Changes the logged user: logs the current one off, then asks for a logged user again,
        /// which makes the host show its log-on (FLoginService.LoginRequired). The result is an error
        /// when the log-off fails or when nobody has logged on afterwards.
        /// </summary>
        public static IResult ChangeUser()
        {
            CResult result = new CResult("LoginUtilities.ChangeUser");
            if (result.Check(FLoginService.LogOff()).Error)
                return result;
            IIdentifier userId;
            result.Add(FLoginService.GetCurrentUserId(out userId));
            return result;
        }
    }
}
