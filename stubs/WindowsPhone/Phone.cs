// Stand-in for the phone's OS and SDK (not the real ones): the frame and its pages, the Start screen's
// tiles, the app's settings, the tasks and the launcher that the app uses. Tiles and settings are kept
// in files in the folder that PHONE_STATE names, so that they last from one start to the next.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Imitates the phone's frame, shell, tiles, settings, tasks and launcher, printing to the
    /// console what the real ones would show. Navigate builds a page from the x:Class in its XAML,
    /// and tiles and settings are kept as files that a later start reads back.
    /// </summary>
    public class PhoneApplicationPage : UserControl
    {
        public NavigationContext NavigationContext { get; internal set; }
        public NavigationService NavigationService { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<JournalEntry> backStack = new();
        public Uri CurrentSource { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public JournalEntry RemoveBackEntry() => backStack.Count > 0 ? backStack.Pop() : null;

        /// <summary>Opens the page whose XAML the link names ("/Name.xaml?query") as the class in its x:Class.</summary>
        public bool Navigate(Uri source)
        {
            string[] link = source.OriginalString.Split('?', 2);
            var assembly = Application.Current.GetType().Assembly;
            string page = (string)Xaml.Read(assembly, link[0].TrimStart('/')).Attribute(Xaml.X + "Class");
            var content = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(page, true));
            content.NavigationService = new NavigationService(this);
            content.NavigationContext = new NavigationContext(link.Length > 1 ? link[1] : "");
            if (CurrentSource != null) backStack.Push(new JournalEntry { Source = CurrentSource });
            CurrentSource = source;
            Content = content;
            // Navigation is finished before Navigate returns, with Navigated and Loaded raised
            // inside the call, whereas the real frame navigates asynchronously.
            Navigated?.Invoke(this, new NavigationEventArgs(NavigationMode.New));
            content.OnLoaded();
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void OnDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    [System.Windows.Markup.ContentProperty("Buttons")]
    public class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public IList Buttons { get; } = new List<ApplicationBarIconButton>();
        public IList MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;
        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class IconicTileData : ShellTileData
    {
        public Uri SmallIconImage { get; set; }
        public Uri IconImage { get; set; }
    }

    /// <summary>A tile on the Start screen: the app's own first, then those that it pinned.</summary>
    public class ShellTile
    {
        static readonly string pinned = PhoneState.File("tiles");
        public Uri NavigationUri { get; private init; }

        public static IEnumerable<ShellTile> ActiveTiles =>
            new[] { "/" }.Concat(File.Exists(pinned) ? File.ReadAllLines(pinned) : [])
                .Select(link => new ShellTile { NavigationUri = new Uri(link, UriKind.Relative) });

        public static void Create(Uri navigationUri, ShellTileData initialData, bool supportsWideSize)
        {
            if (ActiveTiles.Any(tile => tile.NavigationUri.OriginalString == navigationUri.OriginalString))
                throw new InvalidOperationException("A tile with this link is already pinned: " + navigationUri.OriginalString);
            File.AppendAllLines(pinned, [navigationUri.OriginalString]);
            // Tile data other than IconicTileData fails this cast, although the real Create also
            // takes flip and cycle data; supportsWideSize is ignored here, and the app is not sent
            // to the background.
            var icons = (IconicTileData)initialData;
            Console.WriteLine($"tile pinned: \"{initialData.Title}\" {navigationUri.OriginalString} icons {icons.SmallIconImage.OriginalString} {icons.IconImage.OriginalString}");
        }
    }

    internal static class PhoneState
    {
        internal static string File(string name)
        {
            string folder = Environment.GetEnvironmentVariable("PHONE_STATE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PhoneState");
            return Path.Combine(Directory.CreateDirectory(folder).FullName, name);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() => Console.WriteLine($"email To: \"{To}\" Subject: \"{Subject}\" Body: \"{Body}\"");
    }

    public class MarketplaceReviewTask
    {
        public void Show() => Console.WriteLine("store: the app's review page opened");
    }
}

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        static readonly string stored = PhoneState.File("settings.json");
        readonly Dictionary<string, JsonElement> values = File.Exists(stored)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(stored)) : new();

        public static IsolatedStorageSettings ApplicationSettings { get; } = new();

        public bool TryGetValue<T>(string key, out T value)
        {
            bool found = values.TryGetValue(key, out var element);
            value = found ? element.Deserialize<T>() : default;
            return found;
        }

        public object this[string key]
        {
            set
            {
                values[key] = JsonSerializer.SerializeToElement(value);
                // Each set writes the file at once, while the real settings keep changes in memory
                // until Save or app exit.
                File.WriteAllText(stored, JsonSerializer.Serialize(values));
            }
        }
    }
}

namespace Windows.System
{
    public static class Launcher
    {
        /// <summary>Another app comes to the front, so this one is sent to the background.</summary>
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            Console.WriteLine("launched " + uri.OriginalString);
            PhoneApplicationService.Current.OnDeactivated();
            // The stub always reports success, but the real result tells whether an app took the
            // link.
            return Task.FromResult(true);
        }
    }
}
