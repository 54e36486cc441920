/*
 * Registers the "settings" route so that Shell navigation can open SettingsPage.
 */
using Timestamp.Pages;

namespace Timestamp;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();
        Routing.RegisterRoute("settings", typeof(SettingsPage));
    }
}
