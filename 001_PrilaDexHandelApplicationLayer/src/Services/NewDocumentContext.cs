/*
 * Describes a request to create a new document for a named view, including an optional access
 * check supplied by the caller.
 */
using System;
using System.Windows.Input;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class NewDocumentContext
    {
        public string ViewName { get; set; }

        public bool UseCurrentItemType { get; set; }


        public Func<bool> VerifyAccess { private get; set; }

        public NewDocumentContext(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
                throw new ArgumentException("Nazwa widoku nie moze być pusta");

            ViewName = viewName;
            // Captures whether Shift is held at the moment the context is created, not when it is
            // later used.
            UseCurrentItemType = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            VerifyAccess = null;
        }

        public bool HasAccess()
        {
            try
            {
                // No check supplied means access is granted. A check that throws denies access.
                return VerifyAccess?.Invoke() ?? true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
