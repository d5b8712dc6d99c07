using System;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    /// <summary>
    /// Stand-in for the WPF host's window of the dimensions of a document's positions (the host program, which is
    /// not here): each request says so.
    /// </summary>
    public class PositionsDimensionsViewer : IPositionsDimensionsViewer
    {
        public void OpenModalPositionsDimensions(int id, DocumentBaseTypeEnum documentType, bool lockObject) => throw NotHere();

        public void OpenModlessPositionsDimensions(int id, DocumentBaseTypeEnum documentType) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Okno wymiarów pozycji dokumentu otwiera program główny, którego tu nie ma.");
    }
}
