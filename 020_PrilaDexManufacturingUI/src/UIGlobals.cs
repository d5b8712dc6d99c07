/*
 * Holds process-wide UI state: the session data, read from Globals.GetSessionConfig when the class
 * is first used and replaceable through UISession, and the Main module registered by
 * InitializeMenu. GetSystemParameters looks up a value by code through the session cast to its
 * base SessionData.
 */
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.UIDictionaries;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.EventObject;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Api.DC.Collections.Queries;
using PrilaDex.Manufacturing.Core.Language;
using PrilaDex.Manufacturing.Api.DC.Collections.Operators;
using PrilaDex.Manufacturing.Api.DC;
using PrilaDex.Manufacturing.Api.DC.Collections;
using PrilaDex.Manufacturing.Api.DC.SQLite;
using DevExpress.Utils.About;

namespace PrilaDex.Manufacturing.UI
{
    public static class UIGlobals
    {
        /// <summary>
        /// The as cast leaves this null if the config object is not a UISessionData.
        /// </summary>
        private static Application.UISessionData uisession = Globals.GetSessionConfig() as Application.UISessionData;
        public static Main ManufactureMain;

        public static Application.UISessionData UISession
        {
            get
            {
                return uisession;
            }

            set
            {
                uisession = value;
            }
        }

        public static object GetSystemParameters(string code)
        {
            return ((Core.Application.SessionData)UISession).Parameters.ParameterValue(code);
        }
    }
}
