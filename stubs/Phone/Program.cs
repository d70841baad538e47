// Stand-in for the phone (not the real one): starts the app as the phone does, from its app list or from
// a pinned tile's link given as the one argument, prints each page that loads, and relays typed lines as
// taps on the element, app bar button or menu item that shows that text. End of input closes the app.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using TransparencyTile;

new App();
PhoneApplicationService.Current.OnLaunching();
App.RootFrame.Navigate(new Uri(args.Length > 0 ? args[0] : "/MainPage.xaml", UriKind.Relative));
PhoneApplicationPage shown = null;
while (true)
{
    var page = (PhoneApplicationPage)App.RootFrame.Content;
    if (page != shown) Show(shown = page);
    string line = Console.ReadLine();
    if (line == null) break;
    var tap = Visible(page.Content).Concat(AppBar(page).Select(item => (item.Text, Tap: (Action)item.OnClick)))
        .FirstOrDefault(element => element.Text == line).Tap;
    if (tap == null) Console.WriteLine("nothing to tap: " + line);
    else tap();
}
PhoneApplicationService.Current.OnClosing();
Console.WriteLine("app closed");

static void Show(PhoneApplicationPage page)
{
    Console.WriteLine("page " + App.RootFrame.CurrentSource.OriginalString);
    foreach (var element in Visible(page.Content)) Console.WriteLine("  " + element.Text);
    if (page.ApplicationBar is { IsVisible: true } bar)
        Console.WriteLine("app bar: " + string.Join(" | ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(item => item.Text))
            + "\nmenu: " + string.Join(" | ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(item => item.Text)));
}

static IEnumerable<(string Text, Action Tap)> Visible(object element) => element switch
{
    UIElement { Visibility: Visibility.Collapsed } => [],
    TextBlock text => [(text.Text, text.OnTap)],
    Button button => [(button.Content as string, button.OnTap)],
    Panel panel => panel.Children.SelectMany(Visible),
    ContentControl content => Visible(content.Content),
    _ => [],
};

static IEnumerable<ApplicationBarMenuItem> AppBar(PhoneApplicationPage page) => page.ApplicationBar is { IsVisible: true } bar
    ? bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()) : [];
