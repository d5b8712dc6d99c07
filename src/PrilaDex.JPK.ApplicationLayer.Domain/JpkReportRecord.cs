using System;
using System.IO;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// One JPK report file as the sending side knows it: where the file and its metadata lie, what its
    /// header says (form, system code, period, purpose, taxpayer), how it is sent and how far it got.
    /// </summary>
    public class JpkReportRecord
    {
        public int Id { get; set; }
        public short? Sequence { get; set; }
        public short Code { get; set; }

        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string MetadataFilename { get; set; }
        public string SignedMetadataFilename { get; set; }
        public string Repository { get; set; }
        public string Module { get; set; }

        public string FormCode { get; set; }
        public short FormVariant { get; set; }
        public string SystemCode { get; set; }
        public JpkSubmittingPurpose SubmittingPurpose { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public bool ContainsDeclaration { get; set; }
        public bool ContainsEvidence { get; set; }

        public string TaxPayerNip { get; set; }
        public string TaxPayerName { get; set; }
        public string Email { get; set; }

        /// <summary>Whether the taxpayer is a natural person (the header's OsobaFizyczna).</summary>
        public bool OsobaFizyczna { get; set; }

        public bool IsNaturalPerson
        {
            get { return OsobaFizyczna; }
            set { OsobaFizyczna = value; }
        }

        public ControlType Control { get; set; }
        public AuthorizationType Authorization { get; set; }
        public JpkEpuapAction JpkEpuapAction { get; set; }

        public JpkStatus InternalState { get; set; }
        public string ReferenceNumber { get; set; }
        public DateTime? StartSendingDate { get; set; }
        public DateTime? SentDate { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }

        public string ControlString
        {
            get { return Control.ToString(); }
        }

        public string SubmittingPurposeString
        {
            get
            {
                switch (SubmittingPurpose)
                {
                    case JpkSubmittingPurpose.FirstTime: return "Złożenie";
                    case JpkSubmittingPurpose.Update: return "Korekta";
                    default: return string.Empty;
                }
            }
        }

        public string InternalStateString
        {
            get { return InternalState.ToString(); }
        }

        /// <summary>
        /// Deletes the report's metadata files (and encrypted parts) once a send has ended (the signed one is looked up in
        /// the given folder when it is named without a folder); a missing file is no error.
        /// </summary>
        public void Clean(string signedMetadataPath)
        {
            // the encrypted parts that SendService keeps beside the metadata for the ePUAP send
            string folder = string.IsNullOrEmpty(MetadataFilename) ? null : Path.GetDirectoryName(MetadataFilename);
            if (!string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(FileName) && Directory.Exists(folder))
                foreach (string part in Directory.GetFiles(folder, FileName + ".zip.*.aes"))
                    File.Delete(part);
            DeleteFile(MetadataFilename, null);
            DeleteFile(SignedMetadataFilename, signedMetadataPath);
        }

        private static void DeleteFile(string name, string folder)
        {
            if (string.IsNullOrEmpty(name))
                return;
            string file = Path.IsPathRooted(name) || string.IsNullOrEmpty(folder) ? name : Path.Combine(folder, Path.GetFileName(name));
            if (File.Exists(file))
                File.Delete(file);
        }
    }
}
