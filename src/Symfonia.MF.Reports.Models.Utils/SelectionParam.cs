using System;
using System.Collections.Generic;
using System.Windows;
using Symfonia.MF.Reports.Common.Navigation;

namespace Symfonia.MF.Reports.Models.Utils
{
    /// <summary>What the selection screen offers: its items, how they are laid out and the screen to return to.</summary>
    public class SelectionParam
    {
        public SelectionParam(Func<object, NavigationDataTemplate> returnFunc)
        {
            ReturnFunc = returnFunc;
        }

        /// <summary>Gives the screen to go back to, from the chosen item.</summary>
        public Func<object, NavigationDataTemplate> ReturnFunc { get; set; }

        public IEnumerable<object> ItemSource { get; set; }

        public int Columns { get; set; }

        public int Rows { get; set; }

        /// <summary>Index of the first column, which can use its own template.</summary>
        public int FirstColumn { get; set; }

        public DataTemplate FirstColumnItemTemplate { get; set; }

        public DataTemplate SelectionButtonTemplate { get; set; }
    }

    /// <summary>One choice on the selection screen: the text on its button and the item it stands for.</summary>
    public class SelectionItem
    {
        public SelectionItem(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        /// <summary>Whether the choice is the default one (the screen marks it).</summary>
        public bool IsDefault { get; }

        public SelectionItem(string name, object value, bool isDefault) : this(name, value)
        {
            IsDefault = isDefault;
        }
    }
}
