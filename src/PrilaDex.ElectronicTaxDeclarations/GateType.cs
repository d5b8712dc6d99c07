namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>
    /// Gateway a declaration or JPK file is sent through: the test or the production (MF) gateway,
    /// the electronic declarations API, or none (handed in offline).
    /// </summary>
    public enum GateType
    {
        Unknown,
        Empty,
        Test,
        MF,
        Electronic,
        Offline
    }
}
