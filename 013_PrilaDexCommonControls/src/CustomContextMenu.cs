/*
 * Context menu that loads its own resource dictionary from a XAML file in the
 * PrilaDex.Common.Controls assembly and exposes a bindable IBindableProperiesSet property.
 */
using PrilaDex.App.Interfaces.BindableProperties;
using System;
using System.Windows;
using System.Windows.Controls;


namespace PrilaDex.Common.Controls
{
	public class CustomContextMenu : ContextMenu
	{
		public IBindableProperiesSet BindablePropertiesSet
		{
			get { return (IBindableProperiesSet)GetValue(BindablePropertiesSetProperty); }
			set { SetValue(BindablePropertiesSetProperty, value); }
		}

	    public CustomContextMenu()
	    {
            // Each instance gets its own dictionary, which replaces any Resources set before, and
            // assigning Source loads the component XAML from its relative pack URI.
            Resources = new ResourceDictionary();
            Resources.Source = new Uri("/PrilaDex.Common.Controls;component/CustomContextMenu.xaml", UriKind.RelativeOrAbsolute);
		}

        /// <summary>
        /// There is no change callback, so setting the value only stores it and flags parent
        /// measure and render.
        /// </summary>
        public static readonly DependencyProperty BindablePropertiesSetProperty =
            DependencyProperty.Register("BindablePropertiesSet", typeof(IBindableProperiesSet), typeof(CustomContextMenu),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));
    }
}
