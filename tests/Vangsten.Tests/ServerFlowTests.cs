/*
 * All HTTP traffic of the test process, from the app or the tests, goes to an in-process server,
 * and ServerFlowTests drives the app's domain classes with no device. The server starts on first
 * use, and a module initializer sets the process-wide default proxy before any test runs. The test
 * uses a stub Screen for the signup and login callbacks, the progress output and photo uploads.
 * Each TestEnvironment stands for a separate phone. One flow covers signup, login, a catch saved
 * locally, a failed and then a successful post, and a sync of that catch to a second environment.
 * It ends by reading back the stored photo bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Global.UI.Contracts;
using Vangsten.Data;
using Vangsten.Server;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.UI.Workers;
using VangstenApp.Domain.Urls;
using Xunit;

namespace Vangsten.Tests
{
    // The app's HTTP traffic of this test process goes to stubs/Server, started in-process on a free loopback port
    // at first use. Set once for the whole process: the app's Requester keeps one HttpClient, which takes the proxy once.
    public class ServerProxy : IWebProxy
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, and Urls.First() gives back the address the server
        /// actually bound. The Lazy means the server starts only when Address is first read.
        /// </summary>
        static readonly Lazy<Uri> _address = new Lazy<Uri>(() => new Uri(ServerHost.Start("http://127.0.0.1:0").Urls.First()));

        public static Uri Address => _address.Value;
        public ICredentials Credentials { get; set; }
        /// <summary>
        /// Every destination, whatever its host, is sent through the in-process server.
        /// </summary>
        public Uri GetProxy(Uri destination) => Address;
        /// <summary>
        /// Nothing is bypassed, so loopback and other local requests are proxied too.
        /// </summary>
        public bool IsBypassed(Uri host) => false;

        /// <summary>
        /// Runs once when the test assembly loads, ahead of any test code, so the proxy is already
        /// in place when the first HttpClient is created.
        /// </summary>
        [ModuleInitializer]
        internal static void Install()
        {
            HttpClient.DefaultProxy = new ServerProxy();
            Urls.TestMode = true;
        }
    }

    /// <summary>
    /// Drives the domain controllers directly against the in-process server; the device host is not
    /// used.
    /// </summary>
    public class ServerFlowTests
    {
        // the signup and login screens, as the app's activities fill them in
        class Screen : ISignupUi, ILoginUi, ITextLabelUpdater, IPictureUploader
        {
            public string Email { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Password { get; set; }
            /// <summary>
            /// SignedUp and LoggedIn are set only by the SignupOK and LoginOK callbacks, so the
            /// asserts can check that the controllers reported success.
            /// </summary>
            public bool SignedUp, LoggedIn, UploadFails;
            public void SignupOK() => SignedUp = true;
            public void LoginOK() => LoggedIn = true;
            /// <summary>
            /// The dialog, progress and label methods do nothing: the flow is checked through the
            /// model and server results.
            /// </summary>
            public void ShowToastDialog(string text) { }
            public void ShowProgressDialog(string title, string text) { }
            public void HideProgressDialog() { }
            public void ShowOKMessage(string title, string text, Action proceed = null) { }
            public void Finish() { }
            public void SetText(string text, bool completed = false) { }
            public void SetText(string[] text) { }

            // the app's PictureUploader posts the photo's bytes to the upload url and hands back the answer
            public async Task<string> ProcessAsync(string localUri, string url, int maxWidth)
            {
                // A failing upload is simulated by returning "ERROR" without sending any request.
                if (UploadFails) return "ERROR";
                // A plain HttpClient also uses the default proxy, so this post reaches the
                // in-process server.
                using (var client = new HttpClient())
                using (var response = await client.PostAsync(url, new ByteArrayContent(File.ReadAllBytes(localUri))))
                    return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// One provider is shared by every environment in the test; the phones differ only by their
        /// TestEnvironment.
        /// </summary>
        readonly AndroidSqlWrapperProvider _sql = new AndroidSqlWrapperProvider();

        /// <summary>
        /// Each call builds a fresh TestEnvironment with empty values and its own folder, so every
        /// login acts as a new phone. It uses the Email and Password already set on the screen.
        /// </summary>
        async Task<TestEnvironment> LogIn(Screen screen)
        {
            var phone = new TestEnvironment();
            Assert.True(await new LoginController(screen, _sql, phone).TryLogin());
            Assert.True(screen.LoggedIn);
            return phone;
        }

        [Fact]
        public async Task SignedUpUserPostsCatchAndGetsItBackInSync()
        {
            // The Guid keeps the address unique across runs. The last name holds spaces and '&',
            // which must come back unchanged from the server.
            var screen = new Screen { Email = $"visser+{Guid.NewGuid():N}@vangsten.example", FirstName = "Jan", LastName = "de Vries & Zn" };
            await new SignUpController(screen, _sql, new TestEnvironment()).TrySignup();
            Assert.True(screen.SignedUp);
            // The server issues the password at signup; the login below needs it.
            screen.Password = ServerHost.IssuedPassword(screen.Email);

            var phone = await LogIn(screen);
            // Login stored user_id in the environment's values; it stays 0 until then.
            Assert.True(phone.UserId > 0);
            Assert.Equal("Jan", new ProfileManager(phone).UserFirstName);
            Assert.Equal("de Vries & Zn", new ProfileManager(phone).UserLastName);

            var photo = Path.Combine(phone.Folder, "snoek.png");
            // The exact bytes written here are compared byte for byte with what the server serves
            // at the end.
            var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 1, 2, 3 };
            File.WriteAllBytes(photo, png);
            var catches = new CatchManager(_sql, phone);
            // The local path is the first ';'-separated entry of Picture. After a successful post
            // it becomes the remote id with the same trailing separators, as asserted below.
            catches.SaveLocal(new CatchModel
            {
                Fish = "Snoek", Species = "Roofvis", Length = 85, Count = 1, WaterType = "Plas", Date = DateTime.Today, Time = "07:30", Type = 1,
                BaitString = "Original Floater$Rapala$Perch$11$F11$Plug$", Comments = "Mooie vis; 100% + blij", Picture = photo + ";;;;"
            }, true);
            // the photo upload fails (a bad connection): the catch keeps its photo and is posted again the next time
            screen.UploadFails = true;
            // The screen serves both as the text-label updater and as the picture uploader.
            await new DataPoster(phone, _sql, screen, screen).DoWork();
            // Status "update" means the catch is still queued for posting.
            Assert.Equal("update", catches.LastCatch().Status);
            Assert.Equal(photo + ";;;;", catches.LastCatch().Picture);
            screen.UploadFails = false;
            // This second run has a working upload, so the catch is posted and its picture entry
            // is replaced.
            await new DataPoster(phone, _sql, screen, screen).DoWork();

            var posted = catches.LastCatch();
            Assert.Equal("online", posted.Status);
            Assert.True(posted.RemoteId > 0);
            Assert.Equal(posted.RemoteId + ";;;;", posted.Picture);

            // the same user on a second phone gets the catch with the sync
            var secondPhone = await LogIn(screen);
            // The second environment syncs only the user's own catches, with a no-op progress
            // callback.
            var sync = new SyncManager(_sql, secondPhone);
            await sync.SyncLists(new ModelSyncerBase[] { sync.GetMyCatchesSyncer() }, true, s => { });

            var synced = new CatchManager(_sql, secondPhone).WithRemoteId(posted.RemoteId);
            Assert.NotNull(synced);
            Assert.Equal("Snoek", synced.Fish);
            Assert.Equal(85, synced.Length);
            // BaitBrand comes from the second '$'-separated field of BaitString, and must survive
            // the post and the sync.
            Assert.Equal("Rapala", synced.BaitBrand);
            Assert.Equal("Mooie vis; 100% + blij", synced.Comments);
            Assert.Equal(DateTime.Today, synced.Date);
            Assert.Equal(posted.RemoteId + ";;;;", synced.Picture);
            // The served stream must equal the bytes written locally.
            using (var served = await new Requester().GetStreamResultAsync(Urls.PictureUrl(posted.RemoteId, 1, 300), 3000))
            using (var bytes = new MemoryStream())
            {
                served.CopyTo(bytes);
                Assert.Equal(png, bytes.ToArray());
            }
        }
    }
}
