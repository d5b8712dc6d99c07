namespace Contacts.BusinessLayer.Model.Wrappers
{
    /// <summary>
    /// An offer's article as the order generation lists it.
    /// </summary>
    public class GenerateOrderGeneric
    {
    }
}
