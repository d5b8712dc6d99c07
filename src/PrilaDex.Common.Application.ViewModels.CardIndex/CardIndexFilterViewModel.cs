using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The filter dialog of a card index: the filter built in it (applied to the grid when it
    /// changes), the command that saves it, and the actions of the view that applies the filter and
    /// closes the dialog.
    /// </summary>
    public class CardIndexFilterViewModel : ViewModelBase
    {
        private string filterString;

        public CardIndexFilterViewModel(string filterString, ICommand saveCommand)
        {
            this.filterString = filterString;
            SaveCommand = saveCommand;
        }

        /// <summary>The filter as criteria text.</summary>
        public string FilterString
        {
            get { return filterString; }
            set
            {
                if (filterString != value)
                {
                    filterString = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Saves the filter given as criteria text.</summary>
        public ICommand SaveCommand { get; }

        /// <summary>Set by the view: applies the filter being edited.</summary>
        public Action ApplyFilter { get; set; }

        /// <summary>Set by the view: closes the dialog with its result.</summary>
        public Action<bool> CloseDialog { get; set; }

        /// <summary>False when a condition of the filter has an empty value.</summary>
        public static bool Verify(CriteriaOperator filter)
        {
            return Operands(filter).All(o => !(o is OperandValue value) || !IsEmpty(value.Value));
        }

        private static bool IsEmpty(object value)
        {
            return value == null || (value is string text && string.IsNullOrWhiteSpace(text));
        }

        private static IEnumerable<CriteriaOperator> Operands(CriteriaOperator op)
        {
            if (ReferenceEquals(op, null))
            {
                yield break;
            }

            yield return op;

            IEnumerable<CriteriaOperator> children;
            switch (op)
            {
                case BinaryOperator binary: children = new[] { binary.LeftOperand, binary.RightOperand }; break;
                case GroupOperator group: children = group.Operands; break;
                case UnaryOperator unary: children = new[] { unary.Operand }; break;
                case InOperator inOperator: children = new[] { inOperator.LeftOperand }.Concat(inOperator.Operands); break;
                case BetweenOperator between: children = new[] { between.TestExpression, between.BeginExpression, between.EndExpression }; break;
                case FunctionOperator function: children = function.Operands; break;
                default: children = Enumerable.Empty<CriteriaOperator>(); break;
            }

            foreach (var child in children.SelectMany(Operands))
            {
                yield return child;
            }
        }
    }

    /// <summary>The filter dialog of a card index of rows of type T.</summary>
    public class CardIndexFilterViewModel<T> : CardIndexFilterViewModel
    {
        public CardIndexFilterViewModel(string filterString, ICommand saveCommand)
            : base(filterString, saveCommand)
        {
        }
    }
}
