/*
 * Shows a settings page bound to the page model passed into its constructor, and runs that model's
 * appearing command each time the page appears.
 */
using Timestamp.PageModels;

namespace Timestamp.Pages
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage(SettingsPageModel model)
        {
            InitializeComponent();

            BindingContext = model;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Nothing runs if the binding context is no longer a SettingsPageModel, or if the
            // command reports it cannot execute.
            if (BindingContext is SettingsPageModel pageModel && pageModel.AppearingCommand.CanExecute(null))
            {
                pageModel.AppearingCommand.Execute(null);
            }
        }
    }
}
