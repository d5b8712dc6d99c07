// A namespace that 009 CompanyDataViewModel imports and that holds no type the parts call.
namespace PrilaDex.Administration.BusinessLayer.Services { }
