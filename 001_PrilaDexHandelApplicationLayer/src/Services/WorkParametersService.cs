/*
 * Reads one work parameter by its id and returns its value as an object. Which typed field is
 * returned depends on which fields hold data.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class WorkParametersService : IWorkParametersService
    {
        private readonly IWorkParametersRepository workParametersRepository;

        public WorkParametersService(IWorkParametersRepository workParametersRepository)
        {
            this.workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// The id arrives as a string and must parse as an integer, otherwise ArgumentException is
        /// thrown; an unknown id returns null. Fields are tried in order: a date other than
        /// MinValue, then non-empty text, then a non-zero number, and finally the default. Example:
        /// a parameter with no date, empty text and NumericValue 0 returns DefaultValue. A stored
        /// zero therefore looks like an unset number, except for id 1183, which returns its number
        /// even when it is zero.
        /// </summary>
        public object GetWorkParameterValue(string parameterId)
        {
            if(!int.TryParse(parameterId, out int id))
            {
                throw new ArgumentException("Niepoprawny typ identyfikatora parametru pracy");
            }

            var workParameter = workParametersRepository.GetParameterById(id);

            if (workParameter == null)
            {
                return null;
            }

            //StoreIncomeCostParameter jest przechowyway jako numer
            if(id.Equals(1183))
            {
                return workParameter.NumericValue;
            }

            //sprawdzam o jaki typ chodzi
            //DateTime
            if (workParameter.DateValue != null && workParameter.DateValue != DateTime.MinValue)
            {
                return workParameter.DateValue;
            }

            //string
            if (!string.IsNullOrEmpty(workParameter.TextValue))
            {
                return workParameter.TextValue;
            }

            //double
            if (workParameter.NumericValue != 0)
            {
                return workParameter.NumericValue;
            }

            return workParameter.DefaultValue;
        }
    }
}
