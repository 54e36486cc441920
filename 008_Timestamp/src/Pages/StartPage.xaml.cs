/*
 * Binds the page to the model it is given and runs that model's appearing command each time the
 * page appears.
 */
using Timestamp.PageModels;

namespace Timestamp.Pages;

public partial class StartPage : ContentPage
{
    public StartPage(StartPageModel model)
    {
        InitializeComponent();
        BindingContext = model;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Does nothing if the binding context is no longer a StartPageModel or the command reports
        // it cannot run.
        if (BindingContext is StartPageModel model && model.AppearingCommand.CanExecute(null))
        {
            model.AppearingCommand.Execute(null);
        }
    }
}
