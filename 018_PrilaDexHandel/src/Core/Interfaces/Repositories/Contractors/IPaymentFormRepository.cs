/*
 * Reads payment forms and gives nullable default ids, one from a formaplatn number and one per
 * user, plus the form and register type tied to a client id.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IPaymentFormRepository
    {
        List<PaymentForm> GetAll();

        int? GetDefaultPaymentID(int formaplatn);

        PaymentForm GetById(int Id);

        PaymentForm GetByKlient(int klientId);

        int GetFormRegisterType(int klientId);
        
        int? GetDefaultPaymentForm(int userId);
    }
}
