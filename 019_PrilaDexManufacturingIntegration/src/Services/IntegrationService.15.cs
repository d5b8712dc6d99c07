using System.Data.SqlClient;
using System.Xml.Serialization;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.TransformationObject;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Integration.Utils.Constatnts;
using System.Data.Odbc;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;

namespace PrilaDex.Manufacturing.Integration.Services
{   
    public partial class IntegrationService : IIntegrationService
    {
    }
}
