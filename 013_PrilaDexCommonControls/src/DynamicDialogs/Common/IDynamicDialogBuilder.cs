using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    /// <summary>
    /// Fluent builder for dynamic dialogs. Every method returns the builder so calls can be
    /// chained, and CreateDialog ends the chain. Per the member notes, later calls override the
    /// dialog definition: SetTitle always replaces a defined title, and AddAdditionalButtons
    /// replaces defined buttons. Set the message and buttons before CreateDialog when no definition
    /// supplies them. AddAdditionalInfo adds the detail button itself, so callers must not add one.
    /// Whether a progress bar appears depends on the active definition.
    /// </summary>
    public interface IDynamicDialogBuilder
    {
        /// <summary>
        /// Tells builder that you want to add TITLE to the message frame, typically this is done by opening DialogDefinition that contains title, but this
        /// can override predefined definition doesn't matter if DialogDefinition has set or not title - this will always override it
        /// </summary>
        /// <param name="title">title</param>
        /// <returns></returns>
        IDynamicDialogBuilder SetTitle(string title);

        /// <summary>
        /// tells builder that you want to add message to the DynamicDialog, typically without definition setting this method is mandatory, this 
        /// is used to set content of the message passed as parameter
        /// </summary>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        IDynamicDialogBuilder SetMessage(MessageType type, string message);

        /// <summary>
        /// A strongly typed message, this will override existing message (most likely a message introduced with .SetMessage(...)) with pre-configured definition DialogDefinition
        /// </summary>
        /// <param name="type">type of the message</param>
        /// <param name="message">typed message</param>
        /// <returns></returns>
        IDynamicDialogBuilder SetMessage(MessageType type, MessageWithHyperLink message);

        /// <summary>
        /// This method will specify what button(s) will be presented on the dialog, this method is mandatory in case there is no button configuration provied in 
        /// DialogDefinition, in that case SetMessage method is used
        /// </summary>
        /// <param name="buttons"></param>
        /// <returns></returns>
        IDynamicDialogBuilder AddButtons(params DialogButton[] buttons);

        /// <summary>
        /// This method expands the message with additional text, that will show when user clicks on the detail button, which will appear in the message
        /// button section next to other ones defined in definition or defined with previous method, this will be done automatically and user don't need
        /// to worry to add this type of button on their own
        /// </summary>
        /// <param name="additionalInfo"></param>
        /// <returns></returns>
        IDynamicDialogBuilder AddAdditionalInfo(string additionalInfo);

        /// <summary>
        /// Add buttons that are typically specific to the action that Message want to communicate
        /// THIS WILL OVERRIDE any definition you have set, so in case you are re-using predefined message dialog definition consider this carefully if you are
        /// using default message definition to compose additional button or definition for your needs
        /// </summary>
        /// <param name="buttons"></param>
        /// <returns></returns>
        IDynamicDialogBuilder AddAdditionalButtons(params DialogButton[] buttons);

        /// <summary>
        /// Adds progress bar element to the dynmic dialog, this all depends on the definition, default message definition will accept this, but check
        /// your plugin out, in case it's showing image as progress bar(at this point of runtime definition are not able to by default disable this property
        /// on the definition itself)
        /// Method doesn't have mandatory parameter's, therefore it can be act as switch, by adding this to the builder
        /// </summary>
        /// <param name="progressChangeRequested">if there is IProgressChangeRequested this will enable radial or bar progress depending on the message definition</param>
        /// <returns></returns>
        IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progressChangeRequested);

        /// <summary>
        /// Identical to AddProgressBar(IProgressChangeRequested progressChangeRequested) with added customization to the progress control
        /// </summary>
        /// <param name="progressChangeRequested">if there is IProgressChangeRequested this will enable radial or bar progress depending on the message definition</param>
        /// <param name="configuration">customization of the presentation of the control (maximum to the visual provided by definition, used in message vision), either Image based or UI Control based</param>
        /// <returns></returns>
        IDynamicDialogBuilder AddProgressBar(IProgressChangeRequested progressChangeRequested, Action<IProgressBarConfiguration> configuration);

        /// <summary>
        /// Expands the message window with summary parameter fede with single value
        /// </summary>
        /// <param name="type">type of message</param>
        /// <param name="message">content</param>
        /// <returns></returns>
        IDynamicDialogBuilder AddSummaryInformation(MessageType type, string message);

        /// <summary>
        /// Add summary information as a message to the user, uses default defined <see cref="SummaryInformation"/> tuple.
        /// </summary>
        /// <param name="summaryInformations"></param>
        /// <returns></returns>
        IDynamicDialogBuilder AddSummaryInformations(params SummaryInformation[] summaryInformations);

        /// <summary>
        /// Create dynamic dialog abstration, check if other mandatory parameter's are defined with previous methods
        /// </summary>
        /// <returns></returns>
        IDynamicDialog<IDialogButton> CreateDialog();
    }
}
