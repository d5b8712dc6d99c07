using System.Drawing;
using PrilaDex.DocumentsRepository;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// An action a document type offers on its documents/data: what it performs, when it is enabled
    /// (always, for the selected data, for the selected documents) and its image.
    /// </summary>
    public class ElementAction
    {
        public ElementAction(IIdentifier id, PerformAction performAction, IsActionEnabled isEnabled,
            IsActionEnabledForData isEnabledForData, IsActionEnabledForDocuments isEnabledForDocuments, Image image)
        {
            Id = id;
            PerformAction = performAction;
            IsEnabled = isEnabled;
            IsEnabledForData = isEnabledForData;
            IsEnabledForDocuments = isEnabledForDocuments;
            Image = image;
        }

        public IIdentifier Id { get; }
        public PerformAction PerformAction { get; }
        public IsActionEnabled IsEnabled { get; }
        public IsActionEnabledForData IsEnabledForData { get; }
        public IsActionEnabledForDocuments IsEnabledForDocuments { get; }
        public Image Image { get; }
    }
}
