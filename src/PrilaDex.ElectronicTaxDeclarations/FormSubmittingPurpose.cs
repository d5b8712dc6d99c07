namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>
    /// Purpose of a submitted form (the form's CelZlozenia: 1 first submission, 2 correction).
    /// The declaration code names them None/Submission/Correction, the JPK code
    /// Unknown/FormAppointment/FormCorrection and Update; the second names stand for the same values.
    /// </summary>
    public enum FormSubmittingPurpose
    {
        None = 0,
        Submission = 1,
        Correction = 2,

        Unknown = None,
        FormAppointment = Submission,
        FormCorrection = Correction,
        Update = Correction
    }
}
