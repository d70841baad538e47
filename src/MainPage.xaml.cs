/*
 * Builds the picker page. Each button pins a secondary Start tile whose navigation URI carries a
 * launch URI in its "target" query value, and this page and TargetPage read that value back on
 * load and pass it to the system launcher. createTile builds the tile's title, icon paths and
 * navigation URI, and reports a failed pin as a duplicate. Setting App.tileLaunch before launching
 * lets the app's Deactivated handler terminate the process once the other app takes over. A
 * promotional prompt shown once is tracked by a flag in isolated storage settings, and the
 * remaining handlers open feedback mail, the review page, settings and a privacy note.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Windows.System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace TransparencyTile
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            // Loads the XAML tree so that named elements such as LayoutRoot exist before the
            // Loaded handler touches them.
            InitializeComponent();

            // Query-string work waits for Loaded because NavigationContext is not yet available
            // while the constructor runs.
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        /// <summary>
        /// Handles two jobs on each load: launching the target carried by a pinned tile, and the
        /// prompt that is shown once.
        /// </summary>
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            //deeplink code goes here
            string target = "";
            // If the key is absent, TryGetValue sets target to null, and IsNullOrWhiteSpace treats
            // that like an empty value, so a plain launch from the app list takes the else branch.
            NavigationContext.QueryString.TryGetValue("target", out target);
            if (!String.IsNullOrWhiteSpace(target))
            {
                // Must be set before launching. When the launched app comes to the foreground this
                // app is deactivated, and App's Deactivated handler terminates it only while this
                // flag is true, so the picker does not linger behind the launched app.
                App.tileLaunch = true;
                // new Uri needs an absolute URI, for example a bare scheme such as "xboxmusic:".
                // The returned task is not awaited, so the method goes straight on to the prompt
                // check.
                Windows.System.Launcher.LaunchUriAsync(new Uri(target));
            }
            else
            {
                // The page content and application bar are made visible only when no target was
                // supplied; on a tile launch they keep the state the XAML gives them.
                LayoutRoot.Visibility = Visibility.Visible;
                this.ApplicationBar.IsVisible = true;
            }

            bool messageShown = false;
            // On a fresh install the key has never been written, so TryGetValue returns false and
            // messageShown stays false, which counts as not yet shown.
            IsolatedStorageSettings.ApplicationSettings.TryGetValue<bool>("onepointfourupdatemessageshown", out messageShown);
            // This check also runs on tile launches. ActiveTiles always lists the application's
            // own tile first, so a count above 1 means at least one secondary tile is pinned, and
            // only then can the prompt appear.
            if (!messageShown && ShellTile.ActiveTiles.Count() > 1)
            {
                if (MessageBox.Show("The premium version of Transparency Tiles is now available in the store, and it's called Start Perfect.  It's got everything you need to get the perfect start screen:\n• Built-in version of Transparency Tiles with custom names, and more apps\n• Transparent tiles for settings and websites with custom icons\n• Blank & invisible tiles\n• Label Tiles\n• Custom backgrounds with solid colors, gradients, and polyfills\n• Cutsom backgrounds with tinted images\n\nPress OK to get it now!  If you aren't interested don't worry, we still love you, and we're still updating Transparency Tiles too!",
                    "Go Premium", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // Opens a store page through the zune: scheme with the app id given in the
                    // query; the task is not awaited.
                    Windows.System.Launcher.LaunchUriAsync(new Uri("zune:navigate?appid=YOUR_STORE_APP_ID"));
                }
                // Written whether the user picked OK or Cancel, so once this setting is stored the
                // prompt is not offered again on later loads.
                IsolatedStorageSettings.ApplicationSettings["onepointfourupdatemessageshown"] = true;
            }
        }

        /// <summary>
        /// Each tile handler passes a title, which also names the tile's icon files, and the URI
        /// that TargetPage later launches. For example, "Music" gives
        /// /Assets/Tiles/MusicTileSmall.png and a navigation URI of
        /// /TargetPage.xaml?target=xboxmusic:.
        /// </summary>
        private void MusicButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Music", "xboxmusic:");
        }

        private void VideoButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Video", "xboxvideo:");
        }

        private void GamesButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Games", "xboxgames:");
        }


        private void FacebookButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Facebook", "fb:");
        }

        private void TwitterButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Twitter", "twitter:");        
        }

        private void MapsButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("HERE Maps", "explore-maps:");        
        }

        private void DriveButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("HERE Drive", "guidance-drive:");        

        }

        private void TransitButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("HERE Transit", "public-transit:");        

        }

        private void XpressButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Nokia Xpress", "nokia-xpress:");

        }

        private void MixRadioButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Nokia MixRadio", "nokia-music:");        

        }

        private void TapatalkButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Tapatalk", "tapatalk:");        
        }

        private void VineButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Vine", "vine:");        

        }

        private void PandoraButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Pandora", "pandora:");   
        }

        private void ViberButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Viber", "viber:");        

        }

        private void FoursquareButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // createTile puts this string into the query unchanged, so everything after "target="
            // becomes the launch URI, including the path after the scheme.
            createTile("Foursquare", "foursquare://http://foursquare.com");        

        }

        private void InstagramButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Pins only if the user confirms with OK; Cancel leaves nothing pinned.
            if (MessageBox.Show("This one doesn't work quite right.  We're sorry, but Instagram doesn't handle links quite right.  If you want to use the transparency tile, you'll need to hit the home button inside Instagram when it launches.  Otherwise you can just stick to the normal tile.",
                "Something's not quite right", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                createTile("Instagram", "instagram:media");
            }
        }

        private void MetroTubeButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("MetroTube", "metrotube:MainPage");        


        }

        private void SmartglassButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Smartglass", "smartglass:");        

        }

        private void SpotifyButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Spotify", "spotify:");        

        }

        private void LyncButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Lync", "lync:");
        }

        private void NewsButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("News", "bingnews:");        

        }

        private void SportsButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Sports", "bingsports:");        

        }

        private void FinanceButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Finance", "bingfinance:");        

        }

        private void TravelButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Travel", "bingtravel:");        

        }

        private void FoodDrinkButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Food and Drink", "bingfoodanddrink:");        

        }

        private void WeatherButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Weather", "bingweather:");        

        }

        private void PodcastButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Podcast Lounge", "podcastlounge:mainpage");        

        }

        private void EvernoteButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Evernote", "evernote:");        

        }

        private void WhatsAppButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("WhatsApp", "whatsapp:");        

        }

        private void WeChatButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("WeChat", "wechat:");        
        }

        private void WazeButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Waze", "waze:");        
        }

        private void ShazamButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Shazam", "shazam://www.shazam.com");        

        }

        private void MyTubeButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("MyTube", "mytube:");        

        }

        private void TuneInButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("TuneIn Radio", "tunein:");        

        }

        private void BlankButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // An empty URI makes createTile append a fresh GUID as a separate extradata parameter.
            // The target value stays empty, but each blank tile gets its own navigation URI. The
            // empty title gives /Assets/Tiles/TileSmall.png as the small icon path.
            createTile("", "");        
        }

        private void gMapsButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("gMaps", "gmaps:");
        }

        private void WPCentralButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("WPCentral", "wpcentral:Home");
        }

        private void PhotosButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // No tile is created here. MessageBox.Show is modal, so the camera settings page opens
            // through ms-settings-camera: only after the dialog is dismissed.
            MessageBox.Show("We can't do this one for you, but you can do it in just a couple steps.  We're going to bump you over to photos+camera settings when you press okay.\n\n1. Chose start tile shows single photo.\n2. DO NOT press choose photo.\n3. Pin the photos app to Start from the app list.\n\nUnforunataly, it won't have an icon, but it will be transparent, and that's the name of the game!",
        "Listen Carfully!", MessageBoxButton.OK);
            Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings-camera:"));
        }

        private void SixTagButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("6tag", "sixtag:");
        }

        private void SixSecButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("6sec", "sixsec:");
        }

        private void SixSnapButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // This handler only shows a tip and pins no tile.
            MessageBox.Show("Inside 6snap, go to settings, then general, then select \"use my accent color for live tile\"",
        "Tip", MessageBoxButton.OK);
        }

        private void MoliPlayerButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("MoliPlayer Pro", "molipro:");
        }

        private void LVPButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Live Video Player", "xbox.events:");
        }

        private void PokiButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Poki", "poki:start:");
        }

        private void BatteryButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Battery", "enlesssoft-battery:");
        }

        private void MagnifyButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Magnify", "magnify:");
        }

        private void YelpButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Yelp", "yelp:");
        }

        private void HealthFitnessButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Health + Fitness", "binghealthnfitness:");
        }

        private void PhotoFuniaButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("PhotoFunia", "photofunia:");
        }

        private void AskfmButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Ask.fm", "ask-fm:");
        }

        private void SongzaButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Songza", "nfcshare:mainpage");
        }

        private void MaxthonButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Maxthon", "maxthon:");
        }

        private void SurfyButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            createTile("Surfy", "surfy:");
        }


        /// <summary>
        /// Takes EventArgs rather than GestureEventArgs, which fits a Click handler. The
        /// explanation dialog is modal, so the email composer opens only after it is dismissed.
        /// </summary>
        private void FeedbackButton_Tap(object sender, EventArgs e)
        {
            MessageBox.Show("We're thrilled to hear from our users.  However to cut back on unneccessary communications, the following apps are not possible to support because they don't allow activations:\n\nOffice\nOneDrive\nOneNote\nLinkedIn\nSkype\nHERE Explore\nNokia camera or imaging apps\n\nIf you have other requests or feedback we're all ears!",
                "Thanks!", MessageBoxButton.OK);
            // Opens the system mail composer with subject and recipient filled in and an empty
            // body; the user can still edit or discard the message.
            EmailComposeTask emailComposeTask = new EmailComposeTask();
            emailComposeTask.Subject = "Transparency Tiles Feedback";
            emailComposeTask.Body = "";
            emailComposeTask.To = "feedback@example.com ";
            emailComposeTask.Show();
        }

        private void RateButton_Tap(object sender, EventArgs e)
        {
            // Opens the store review page for the running app, so no app id has to be supplied.
            MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
            marketplaceReviewTask.Show();
        }

        private void SettingsButton_Tap(object sender, EventArgs e)
        {
            // A relative navigation within this frame pushes the Settings page onto the back
            // stack, so Back returns here.
            NavigationService.Navigate(new Uri("/Settings.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Returns true if the tile was created and false otherwise. The true argument to
        /// ShellTile.Create asks for wide tile support, and IconicTileData puts the title and icons
        /// on the iconic tile template.
        /// </summary>
        private Boolean createTile(String name, String uri)
        {
            // Icon paths are built by joining strings around the title, so spaces carry into the
            // file name. For example, "Food and Drink" gives /Assets/Tiles/Food and
            // DrinkTileSmall.png and /Assets/Tiles/Food and DrinkTileMediumLarge.png.
            IconicTileData data = new IconicTileData { Title = name, SmallIconImage = new Uri("/Assets/Tiles/" + name + "TileSmall.png", UriKind.Relative), IconImage = new Uri("/Assets/Tiles/" + name + "TileMediumLarge.png", UriKind.Relative) };
            // Because the value starts with "&", the GUID lands under its own extradata key and
            // "target" stays empty. TargetPage then launches nothing, while each blank tile still
            // has a distinct navigation URI.
            if (uri == "") uri = "&extradata=" + Guid.NewGuid().ToString();
            // The same title and URI always produce the same navigation URI, which is what makes a
            // second pin of the same app fail in Create below.
            Uri target = new Uri("/TargetPage.xaml?target=" + uri, UriKind.Relative);
            try
            {
                ShellTile.Create(target, data, true);
                return true;
            }
            catch (Exception)
            {
                // Any exception from Create, not only a duplicate, is reported with this
                // already-pinned message and gives false.
                MessageBox.Show("You've already pinned that!", 
                    "Again?", MessageBoxButton.OK);
                return false;
            }
        }

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            // A single-argument Show gives a plain dialog with only an OK button, holding the
            // privacy statement.
            MessageBox.Show("Transparency Tiles does not collect, store, transmit or do anything else with your data or information whatsoever.  This app does not use you internet connection.  If you have any questions or concerns about this, press the feedback button in the app to contact the developer.");
        }

        private void UpgradeButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Shows the same prompt as the load-time check but neither reads nor sets the shown
            // flag, so it appears on every tap.
            if (MessageBox.Show("The premium version of Transparency Tiles is now available in the store, and it's called Start Perfect.  It's got everything you need to get the perfect start screen:\n• Built-in version of Transparency Tiles with custom names, and more apps\n• Transparent tiles for settings and websites with custom icons\n• Blank & invisible tiles\n• Label Tiles\n• Custom backgrounds with solid colors, gradients, and polyfills\n• Cutsom backgrounds with tinted images\n\nPress OK to get it now!  If you aren't interested don't worry, we still love you, and we're still updating Transparency Tiles too!",
                "Go Premium", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri("zune:navigate?appid=YOUR_STORE_APP_ID"));
            }
        }
    }
}
