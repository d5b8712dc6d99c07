/*
 * Fills a document field by field. Values are read and set by name, BeginSection and EndSection
 * bracket a named section, and SetAtFirst, SetAtSection and NextSection move between sections.
 * Create or Edit then acts on the filled data, and callers dispose the generator after use.
 */
using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IHmfDocumentGenerator: IDisposable
    {
        object GetField(string name);
        object GetFieldValue(string name);
        void SetField(string name, string value);
        void SetField(string name, decimal value);
        void SetField(string name, int value);
        void SetField(string name, DateTime value);
        void BeginSection(string name);
        void EndSection();
        void SetAtFirst();
        int SetAtSection(string name);
        string GetSectionName();
        int NextSection();

        int Create();
        int Edit(bool showValidationMessages = true, int nOptimization = 0);
    }
}
