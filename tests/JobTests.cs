using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TransparencyTile.Tests
{
    /// <summary>One test a job of the app, each run through the app as the phone (stubs/Phone) starts it.</summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh, empty folder.
        /// </summary>
        readonly string state = Directory.CreateTempSubdirectory().FullName;

        /// <summary>Starts the phone with the link, types the input and returns what it printed.</summary>
        string Start(string input, string link = null)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(Path.GetDirectoryName(typeof(JobTests).Assembly.Location), "Phone.dll"));
            if (link != null) start.ArgumentList.Add(link);
            start.Environment["PHONE_STATE"] = state;
            using var phone = Process.Start(start);
            phone.StandardInput.Write(input);
            // Closing input makes the phone's next read return null, which ends its loop and
            // closes the app.
            phone.StandardInput.Close();
            // Reading all output before waiting keeps the phone from blocking on a full output
            // pipe.
            string output = phone.StandardOutput.ReadToEnd();
            phone.WaitForExit();
            // Exit code 0 holds both when input runs out and when the app calls Terminate, which
            // exits with 0.
            Assert.Equal(0, phone.ExitCode);
            return output;
        }

        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void OpensMainPageWithItsButtonsAndAppBar()
        {
            string output = Start("no such button\n");
            Assert.StartsWith("page /MainPage.xaml\n  Transparency Tiles\n  Music\n", output);
            Assert.All(new[] { "  Photos\n", "  6snap\n", "  Blank\n", "  upgrade\n" }, text => Assert.Contains(text, output));
            Assert.Contains("app bar: feedback | rate | settings\nmenu: privacy policy\nnothing to tap: no such button\napp closed\n", output);
        }

        [Fact]
        public void PinsATransparentTileForAListedApp()
        {
            string output = Start("Music\nHERE Maps\n");
            Assert.Contains("tile pinned: \"Music\" /TargetPage.xaml?target=xboxmusic: icons /Assets/Tiles/MusicTileSmall.png /Assets/Tiles/MusicTileMediumLarge.png\n", output);
            Assert.Contains("tile pinned: \"HERE Maps\" /TargetPage.xaml?target=explore-maps: ", output);
        }

        [Fact]
        public void RefusesASecondPinOfTheSameApp()
        {
            string output = Start("Music\nMusic\n");
            // Only the first tap may pin, and the second must end in the app's message; the stub's
            // Create would throw on the repeated link anyway.
            Assert.Equal(1, Count(output, "tile pinned:"));
            Assert.Contains("message: Again?\nYou've already pinned that!\n", output);
        }

        [Fact]
        public void PinsBlankTilesEachWithItsOwnLink()
        {
            // The 36-character part gives each blank tile its own link, which the stub's Create
            // needs before it will accept a second pin.
            var links = Regex.Matches(Start("Blank\nBlank\n"), "tile pinned: \"\" (/TargetPage.xaml\\?target=&extradata=[0-9a-f-]{36}) ");
            Assert.Equal(2, links.Count);
            Assert.NotEqual(links[0].Groups[1].Value, links[1].Groups[1].Value);
        }

        [Fact]
        public void PinsInstagramOnlyAfterItsWarningIsAccepted()
        {
            // MessageBox reads its answer from the same input, so Cancel and OK answer the two
            // warnings instead of acting as taps: the first warning is refused and the second
            // accepted, giving two warnings and one pin.
            string output = Start("Instagram\nCancel\nInstagram\nOK\n");
            Assert.Equal(2, Count(output, "message: Something's not quite right"));
            Assert.Equal(1, Count(output, "tile pinned:"));
            Assert.Contains("tile pinned: \"Instagram\" /TargetPage.xaml?target=instagram:media ", output);
        }

        [Fact]
        public void PhotosShowsTheStepsThenOpensCameraSettings()
        {
            string output = Start("Photos\n");
            Assert.Matches("message: Listen Carfully!\n(.|\n)*\nlaunched ms-settings-camera:\n", output);
            Assert.DoesNotContain("tile pinned:", output);
        }

        [Fact]
        public void SixSnapShowsOnlyATip()
        {
            string output = Start("6snap\n");
            Assert.Contains("message: Tip\n", output);
            Assert.DoesNotContain("tile pinned:", output);
            Assert.DoesNotContain("launched", output);
        }

        [Fact]
        public void APinnedTileLaunchesItsTargetAndTheAppEnds()
        {
            // With a target, the app launches it and terminates before any page is printed; with
            // an empty target, the page shows and the app closes when input ends.
            Assert.Equal("launched xboxmusic:\napp ended\n", Start("", "/TargetPage.xaml?target=xboxmusic:"));
            Assert.Equal("page /TargetPage.xaml?target=&extradata=1\napp closed\n", Start("", "/TargetPage.xaml?target=&extradata=1"));
        }

        [Fact]
        public void DeepLinkLaunchesItsTargetWithoutShowingThePage()
        {
            Assert.Equal("launched fb:\napp ended\n", Start("", "/MainPage.xaml?target=fb:"));
        }

        [Fact]
        public void PremiumPromptShowsOnceAfterATileIsPinned()
        {
            Assert.DoesNotContain("Go Premium", Start("Music\n"));
            // The three starts share the state folder. The first pins Music. The second shows an
            // OK/Cancel prompt, and its OK input launches the store before the page shows. The
            // third no longer shows the prompt.
            Assert.Contains("OK or Cancel?\nlaunched zune:navigate?appid=YOUR_STORE_APP_ID\npage /MainPage.xaml", Start("OK\n"));
            Assert.DoesNotContain("Go Premium", Start(""));
        }

        [Fact]
        public void UpgradeLaunchesTheStoreOnlyOnOK()
        {
            string output = Start("upgrade\nOK\nupgrade\nCancel\n");
            Assert.Equal(2, Count(output, "message: Go Premium"));
            Assert.Equal(1, Count(output, "launched zune:navigate?appid=YOUR_STORE_APP_ID"));
        }

        [Fact]
        public void FeedbackThanksThenWritesAnEmail()
        {
            // The (.|\n)* part lets the match cross the lines between the message and the email.
            Assert.Matches("message: Thanks!\n(.|\n)*\nemail To: \"feedback@example.com \" Subject: \"Transparency Tiles Feedback\" Body: \"\"\n", Start("feedback\n"));
        }

        [Fact]
        public void RateOpensTheReviewPage()
        {
            Assert.Contains("store: the app's review page opened\n", Start("rate\n"));
        }

        [Fact]
        public void SettingsOpensTheSettingsPage()
        {
            // The check uses EndsWith because the main page is printed first and the settings page
            // follows the tap.
            Assert.EndsWith("page /Settings.xaml\n  Transparency Tiles\n  settings\napp closed\n", Start("settings\n"));
        }

        [Fact]
        public void PrivacyPolicyShowsThePrivacyMessage()
        {
            Assert.Contains("message: \nTransparency Tiles does not collect, store, transmit", Start("privacy policy\n"));
        }
    }
}
