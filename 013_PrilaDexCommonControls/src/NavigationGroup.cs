/*
 * An ItemsControl that carries a Title dependency property and takes its template from a style
 * keyed by its own type.
 */
using System.Windows.Controls;
using System.Windows;

namespace PrilaDex.Common.Controls
{
    public class NavigationGroup : ItemsControl
    {

        #region Dependency Properties

        public static readonly DependencyProperty TitleProperty;

        #endregion

        static NavigationGroup()
        {

            // Changing Title makes the parent re-measure and this control re-render, so a new
            // title can change the surrounding layout.
            TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(object),
            typeof(NavigationGroup),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender));

            // Points the default style key at this type so a theme style keyed by NavigationGroup
            // supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationGroup), new FrameworkPropertyMetadata(typeof(NavigationGroup)));
        }

        #region Public Properties

        #region Title
        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }
            set
            {
                this.SetValue(TitleProperty, value);
            }
        }
        #endregion

        #endregion
    }
}
