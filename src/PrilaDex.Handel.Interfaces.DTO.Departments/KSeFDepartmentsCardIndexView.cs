namespace PrilaDex.Handel.Interfaces.DTO.Departments
{
    /// <summary>
    /// A row of the view KSeFDepartmentsCardIndexView that the KSeF departments card index reads by
    /// this name; its columns are those of <see cref="HmKSeFDepartmentsCardIndexDTO"/>.
    /// </summary>
    public class KSeFDepartmentsCardIndexView : HmKSeFDepartmentsCardIndexDTO
    {
    }
}
