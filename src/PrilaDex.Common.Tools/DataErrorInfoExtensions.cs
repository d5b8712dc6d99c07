using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace PrilaDex.Common.Tools
{
    /// <summary>Whether a property of a view model has an error to show.</summary>
    public static class DataErrorInfoExtensions
    {
        /// <summary>
        /// The error of the property: the view model's own IDataErrorInfo (a POCO view model made
        /// with ImplementIDataErrorInfo), else the validation attributes of the property.
        /// </summary>
        public static bool HasError<T, TProperty>(this T viewModel, Expression<Func<T, TProperty>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            string name = ((MemberExpression)body).Member.Name;
            if (viewModel is IDataErrorInfo info)
            {
                return !string.IsNullOrEmpty(info[name]);
            }

            object value = typeof(T).GetProperty(name)?.GetValue(viewModel, null);
            var context = new ValidationContext(viewModel, null, null) { MemberName = name };
            return !Validator.TryValidateProperty(value, context, new List<ValidationResult>());
        }
    }
}
