/*
 * Declares adding a new unit of measure from its shortcut alone.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Core.Interfaces.Services.Products
{
    public interface IUnitOfMeasureService
    {
        void AddNewUnitOfMeassure(string shortcut);
    }
}
