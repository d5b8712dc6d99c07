namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The base of the data operations that also run without a form (scripts, automation).</summary>
    public abstract class ExecutableMetadataDataOperationBase
    {
        /// <summary>The operation parameter (bool) that marks a run without a form: no dialog is shown, defaults are taken.</summary>
        public const string SessionWithoutGUI = "SessionWithoutGUI";
    }
}
