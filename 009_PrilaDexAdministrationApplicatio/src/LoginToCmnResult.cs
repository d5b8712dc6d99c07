/*
 * Mutable result of a CMN login. It holds a success flag, the IntegratedLogin flag and a user
 * name, with defaults of false, false and null.
 */
using PrilaDex.Administration.Interfaces;
namespace PrilaDex.Administration.ApplicationLayer
{
    public class LoginToCmnResult : ILoginToCmnResult
    {
        public bool Result { get; set; }
        public bool IntegratedLogin { get; set; }
        public string UserName { get; set; }
    }
}
