/*
 * Settings panel for whether old operation history is saved. The constructor reads the stored flag
 * from the repository and binds the view to itself. Checking the box enables saving. Save writes
 * the flag, reads it back so the box shows what was stored, then disables saving again.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

using PrilaDex.Common.SQL.DAL.Repositories;

namespace PrilaDex.Common.Controls.Views
{
	public partial class UserOperationsHistorySettingsView
	{
		/// <summary>
		/// Dependency properties backing the CLR wrappers below.
		/// </summary>
		public static DependencyProperty CanSaveProperty = DependencyProperty.Register("CanSave", typeof(bool), typeof(UserOperationsHistorySettingsView));
		public static DependencyProperty IsCheckBoxCheckedProperty = DependencyProperty.Register("IsCheckBoxChecked", typeof(bool), typeof(UserOperationsHistorySettingsView));
		public static string Title => "Historia zmian";
		/// <summary>
		/// The setter also raises PropertyChanged, but WPF bindings write the dependency property
		/// directly and bypass this setter.
		/// </summary>
		public bool CanSave
		{
			get => (bool)GetValue(CanSaveProperty);
			set
			{
				SetValue(CanSaveProperty, value);
				OnPropertyChanged();
			}
		}
		public bool IsCheckBoxChecked
		{
			get => (bool)GetValue(IsCheckBoxCheckedProperty);
			set
			{
				SetValue(IsCheckBoxCheckedProperty, value);
				OnPropertyChanged();
			}
		}
		public UserOperationsHistorySettingsView()
		{
			InitializeComponent();
			UserOperationsHistorySettingsRepository repo = new UserOperationsHistorySettingsRepository();
			IsCheckBoxChecked = repo.ShouldSaveOldHistory();
			// The flag is loaded before DataContext is set, then CanSave starts false so nothing
			// is saved until the box is checked.
			DataContext = this;
			CanSave = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Powiadamia o zmianie
		/// </summary>
		/// <param name="propertyName">Nazwa właściwości</param>
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Only the Checked event enables saving.
		/// </summary>
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			CanSave = true;
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			UserOperationsHistorySettingsRepository repo = new UserOperationsHistorySettingsRepository();
			repo.SetShouldSaveOldHistoryValue(IsCheckBoxChecked);
			// Re-reads the stored value, so the checkbox reflects what the repository actually
			// holds.
			IsCheckBoxChecked = repo.ShouldSaveOldHistory();
			CanSave = false;
		}
	}
}
