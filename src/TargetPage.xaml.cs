/*
 * Landing page for pinned tiles. On load it reads the launch URI from the "target" query value,
 * sets App.tileLaunch so that deactivation terminates the app, and passes the URI to the system
 * launcher.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace TransparencyTile
{
    public partial class TargetPage : PhoneApplicationPage
    {
        public TargetPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(TargetPage_Loaded);
        }

        private void TargetPage_Loaded(object sender, RoutedEventArgs e)
        {
            string target = "";
            NavigationContext.QueryString.TryGetValue("target", out target);
            // Blank tiles carry an empty target, with only an extradata key besides it, so nothing
            // is launched for them.
            if (!String.IsNullOrWhiteSpace(target))
            {
                App.tileLaunch = true;
                Windows.System.Launcher.LaunchUriAsync(new Uri(target));
            }
        }
    }
}
