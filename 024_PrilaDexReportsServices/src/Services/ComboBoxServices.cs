/*
 * Provides two commands that let combo boxes respond to mouse input when no external keyboard is
 * configured. Both commands read that setting on every call and return early when it is on.
 * ComboBoxKeyboardCommand turns a click into keyboard entry: it consumes the mouse event, focuses
 * the box, keeps its list closed and asks the keyboard service to show the keyboard.
 * OpenComboBoxCommand instead opens the list of whichever combo box raised the event.
 */
using Symfonia.MF.Reports.Common;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Interfaces.Settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Reports.Services.Services
{
    public class ComboBoxServices : IComboBoxServices
    {
        public MyRelayCommand OpenComboBoxCommand { get; set; }
        public MyRelayCommand ComboBoxKeyboardCommand { get; set; }
        public ISettingsService SettingsService { get; set; }

        public ComboBoxServices(IKeyboardServices keyboardServices, ISettingsService settingsService)
        {
            SettingsService = settingsService;

            ComboBoxKeyboardCommand = new MyRelayCommand(
              x =>
              {
                  if (SettingsService.GetSettingWorkWithExternalKeyboard())
                  {
                      return;
                  }
                  if (x is MouseButtonEventArgs e)
                  {
                      // Marking the event handled stops later handlers on the route from
                      // processing the same click after the list is closed below.
                      e.Handled = true;
                      if (e.Source is ComboBox cb)
                      {
                          cb.Focus();
                          cb.IsDropDownOpen = false;
                          keyboardServices.ShowKeyboard();
                      }
                  }
              });

            OpenComboBoxCommand = new MyRelayCommand(
                o =>
                {
                    if (SettingsService.GetSettingWorkWithExternalKeyboard())
                    {
                        return;
                    }
                    if (o is MouseButtonEventArgs e)
                    {
                        if (e.Source is ComboBox mouseDownCb)
                        {
                            mouseDownCb.IsDropDownOpen = true;
                        }
                    }
                    // MouseButtonEventArgs derives from RoutedEventArgs, so a mouse event passes
                    // both checks and sets the same flag twice. This second check also lets any
                    // other routed event from a combo box open its list.
                    if (o is RoutedEventArgs args)
                    {
                        if (args.Source is ComboBox clickCb)
                        {
                            clickCb.IsDropDownOpen = true;
                        }
                    }
                });
        }
    }
}
