/*
 * Binds the injected MainPageModel as the page's context, and runs its AppearingCommand each time
 * the page appears, when CanExecute allows it.
 */
using Timestamp.PageModels;

namespace Timestamp.Pages;

public partial class MainPage : ContentPage
{
    public MainPage(MainPageModel model)
    {
        InitializeComponent();
        BindingContext = model;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (BindingContext is MainPageModel model && model.AppearingCommand.CanExecute(null))
        {
            model.AppearingCommand.Execute(null);
        }
    }
}
