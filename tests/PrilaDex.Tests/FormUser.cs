using System;
using System.Collections.Generic;
using System.Diagnostics;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Client.Controls;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;

namespace PrilaDex.Tests
{
    /// <summary>
    /// The Shell's popups with a user at the metadata form renderer's window (a WPF window, which Mono does not load): the
    /// form is the renderer's own; the user does what the test asks (by default closes the window) and the form ends as
    /// its buttons end it.
    /// </summary>
    class FormUser : PopupUIService
    {
        private static Func<MetadataForm, MessageResult> answer;

        /// <summary>The titles of the forms shown.</summary>
        public static readonly List<string> Shown = new List<string>();

        public FormUser(Lazy<IShowMessage> showMessage, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository)
            : base(showMessage, dataMetadataService, uIMetadataRepository)
        {
        }

        /// <summary>Until disposed, the user fills each form as the answer does and presses the button it gives.</summary>
        public static IDisposable Answering(Func<MetadataForm, MessageResult> user)
        {
            answer = user;
            Shown.Clear();
            return new Scope();
        }

        protected override PopupServiceResult ShowForm(MetadataForm form, PopupServicePresentationArgs presentationArgs)
        {
            Shown.Add(form.Title);
            Trace.WriteLine($"Okno '{form.Title}'", "PopupUIService");
            var button = answer?.Invoke(form);
            return button != null && form.Press(button.Value) ? form.Result : form.Close();
        }

        private sealed class Scope : IDisposable
        {
            public void Dispose() => answer = null;
        }
    }
}
