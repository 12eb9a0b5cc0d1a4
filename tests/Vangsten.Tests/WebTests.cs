/*
 * Device tests against the in-process server cover the menu's web pages, the news lists,
 * notifications of likes and comments, offline catches, push registration and messages, and logged
 * events. PostCatch plays the user's other phone: it authenticates through the API, posts a catch
 * and uploads a photo for it. Tests read the server's state to check results, and every read of
 * ServerHost.State holds its lock. Several tests use two Phone instances in turn, or reuse a data
 * directory, so that one user's actions show up on another phone or survive a restart.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Vangsten.Server;
using VangstenApp.Domain.Urls;
using Xunit;

namespace Vangsten.Tests
{
    // Web pages, news, notifications, offline mode, push and log events, on the device against the server.
    public class WebTests
    {
        // a catch with a photo, as the user's other phone posts it through the api
        static int PostCatch(string email, string fish, int length)
        {
            var requester = new Requester();
            // The password is sent as an MD5 hash of the one the server issued. The answer is XML
            // whose root holds the AuthenticationKey element.
            var auth = requester.PostResultAsync(Urls.Authenticate(), $"username={email}&md5password={Store.Md5(ServerHost.IssuedPassword(email))}").Result;
            var key = XDocument.Parse(auth).Root.Element("AuthenticationKey").Value;
            // The catch post answers with the new catch's id as plain text.
            var id = int.Parse(requester.PostResultAsync(Urls.UpdateCatch(), $"key={key}&Fish={fish}&Length={length}&Count=1&Time=10:00&").Result);
            // The key goes on the query string; the photo is uploaded and then marked complete in
            // a second request.
            Assert.Equal("OK", requester.PostResultAsync(Urls.Uploadphoto(id, 1, false) + "&key=" + key, new byte[] { 0x89, 0x50, 0x4E, 0x47 }).Result);
            Assert.Equal("OK", requester.PostResultAsync(Urls.UploadphotoComplete(id, 1, false) + "&key=" + key, "").Result);
            return id;
        }

        static User Account(string email)
        {
            // The state is read under its lock because the server updates it on its own threads.
            lock (ServerHost.State) return ServerHost.State.UserByEmail(email);
        }

        [Fact]
        public void WebPagesOpenFromTheMenuAndTheirLinks()
        {
            var jan = Phone.NewAccount("Jan", "Vis");
            var catchId = PostCatch(jan, "snoek", 93);
            using (var phone = new Phone())
            {
                // Without a login, a catch link leads to the Login screen.
                Assert.StartsWith("== Login", phone.Link($"app://details#{catchId}"));
                phone.Do("back");
                phone.LogIn(jan);

                Assert.Contains("Jan Vis 1 vangst", phone.Link("Mijn profiel"));
                Assert.StartsWith("== Webpage", phone.Screen);
                // A catch link on the profile page opens the Details screen of that catch.
                Assert.Contains("Gevangen door Jan Vis", phone.Link("snoek 93 cm"));
                Assert.StartsWith("== Details", phone.Screen);
                phone.Do("back");
                phone.Do("back");

                // The version notes open as an overlay that greets the user by first name;
                // textclose returns to the main screen.
                Assert.Contains("texttitle TextView \"In deze versie\"", phone.Link("Nieuw in deze versie"));
                Assert.Contains("Hallo Jan", phone.Screen);
                Assert.StartsWith("== Vangsten", phone.Do("tap textclose"));

                Assert.Contains(jan, phone.Link("Account"));
                phone.Do("back");
                Assert.Contains("Ontvangen Geen berichten.", phone.Link("Berichten"));
            }
        }

        [Fact]
        public void NewsShowsCategoriesUnreadAndMarksRead()
        {
            using (var phone = new Phone())
            {
                // The news opens without a login.
                var news = phone.Link("Nieuws");
                Assert.StartsWith("== NewsListView", news);
                // "(bold)" marks an unread item.
                Assert.Contains("Wintershads in de aanbieding (bold)", news);
                Assert.Contains("Nieuwe vispas voor 2027 (bold)", news);

                // Each tab shows one category, so the first tab's items do not appear here.
                var onderzoek = phone.Do("select tabhost 2");
                Assert.Contains("Snoekbaars in de Randmeren gemeten (bold)", onderzoek);
                Assert.DoesNotContain("Wintershads", onderzoek);
                // Opening an item hands its web address to the system viewer.
                Assert.Contains("VIEW https://www.anglerhub.example/nieuws/snoekbaars-randmeren", phone.Do("item ListView 0"));
                // Back in the list, the opened item ends in "| " instead of "(bold)", so it is now
                // read.
                Assert.Contains("Snoekbaars in de Randmeren gemeten | ", phone.Do("back"));

                phone.Do("select tabhost 0");
                phone.Do("tap btnApply");
                // Cancelling the confirmation leaves the items unread.
                Assert.Contains("Wintershads in de aanbieding (bold)", phone.Do("button Annuleren"));
                phone.Do("tap btnApply");
                // Confirming marks every item read.
                Assert.DoesNotContain("(bold)", phone.Do("button Ja"));
            }
        }

        [Fact]
        public void NotificationsOfLikesAndCommentsOpenTheCatch()
        {
            var jan = Phone.NewAccount("Jan", "Vis");
            var piet = Phone.NewAccount("Piet", "Snoek");
            var catchId = PostCatch(jan, "snoek", 94);
            using (var phone = new Phone())
            {
                // Piet likes and comments on Jan's catch from one phone; Jan then reads his
                // notifications on another.
                phone.LogIn(piet);
                phone.Link($"app://details#{catchId}");
                phone.Link("Vind ik mooi");
                Assert.Contains("Piet Snoek : Mooie vangst!", phone.Link("Mooie vangst!"));
            }
            string janData;
            using (var phone = new Phone())
            {
                janData = phone.Device.DataDir;
                phone.LogIn(jan);
                var list = phone.Link("Notificaties");
                // The most recent notification, the comment, is listed first.
                Assert.Contains("[0] Piet Snoek reageerde op je snoek: Mooie vangst! (bold)", list);
                Assert.Contains("[1] Piet Snoek vindt je snoek mooi (bold)", list);

                // Opening a notification shows the catch it is about.
                Assert.Contains("Gevangen door Jan Vis", phone.Do("item ListView 1"));
                phone.Link("Vind ik mooi"); // his own catch: no notification for himself
                phone.Do("back");
                // The opened notification is no longer bold; the other one still is.
                Assert.Contains("[1] Piet Snoek vindt je snoek mooi | ", phone.Screen);
                Assert.Contains("Mooie vangst! (bold)", phone.Screen);
                // btncheckall marks every notification read.
                Assert.DoesNotContain("(bold)", phone.Do("tap btncheckall"));
                phone.Do("back");
                // Jan liking his own catch adds no third notification.
                Assert.DoesNotContain("[2]", phone.Link("Notificaties"));
            }
        }

        [Fact]
        public void OfflineCatchIsKeptAndPostedOnGoingOnline()
        {
            var jan = Phone.NewAccount("Jan", "Vis");
            string data;
            using (var phone = new Phone())
            {
                // The data directory is reused by the second phone, so the lists and the offline
                // state survive the restart.
                data = phone.Device.DataDir;
                phone.LogIn(jan);
                phone.Do("tap btnFangst"); // the lists come while online
                phone.Do("button OK");
                phone.Do("back");
                // The network is switched off before the phone is closed.
                phone.Do("net off");
            }
            Thread.Sleep(5000); // the app holds its connection check 5 s (its environment is static: in this process it outlives the phone)
            using (var phone = new Phone(data))
            {
                // Starting with no network shows the no-connection dialog and puts the app in
                // offline mode.
                Assert.Contains("dialog \"Geen verbinding gevonden\"", phone.Screen);
                Assert.Contains("Je werkt offline", phone.Do("button Ok"));
                phone.Link("Online gaan");
                // Going online fails while the network is still off, so the app returns to offline
                // mode.
                phone.Do("button Ja"); // still no connection: offline again
                Assert.Contains("Je werkt offline", phone.Do("button Ok"));

                phone.Link("Nieuwe vangst");
                foreach (var command in new[] { "tap fishButton", "select tabhost 1", "type SearchText snoek", "item ListView 0", "type lengthText 72",
                    "tap baitButton", "select tabhost 2", "type SearchText kopyto", "item ListView 0", "tap saveButton", "tap watertypeButton", "item ListView 1",
                    "tap saveButton", "tap saveButton", "net on", "wait 5", "tap btnSettings" })
                    phone.Do(command);
                // The saved catch is queued and counted in the subtitle.
                Assert.Contains("tvSubtitle TextView \"1 vangst klaar om te verzenden\"", phone.Do("back"));
                Assert.Contains("Je werkt offline", phone.Screen);

                phone.Link("Online gaan");
                // Going online posts the queued catch and returns to the main list. The server
                // must hold exactly one matching catch.
                Assert.Contains("scope=mooiste", phone.Do("button Ja"));
                lock (ServerHost.State)
                    Assert.Single(ServerHost.State.Catches, c => c.UserId == Account(jan).Id && c["Fish"].ToLower() == "snoek" && c["Length"] == "72");
            }
        }

        [Fact]
        public void PushTokenReachesTheServerAndAMessageOpensItsScreen()
        {
            var jan = Phone.NewAccount("Jan", "Vis");
            using (var phone = new Phone())
            {
                // The login is done by hand here, because the push question must be answered Ja,
                // not Nee.
                phone.Do("tap ivProfielImg");
                phone.Do($"type email {jan}");
                phone.Do($"type password {ServerHost.IssuedPassword(jan)}");
                phone.Do("tap loginbutton");
                phone.Do("button Ja");
                // The device writes the push token to its data directory, and the server must hold
                // it for this user with the android platform.
                var token = File.ReadAllText(Path.Combine(phone.Device.DataDir, "firebase-token"));
                lock (ServerHost.State)
                    Assert.Contains(ServerHost.State.PushRegistrations, q => q[0] == Account(jan).Id.ToString() && q[1] == "android" && q[2] == token);

                // A push of type message shows a notification, numbered 1, that opens the messages
                // page.
                Assert.Contains("notification [1] Nieuw bericht: Piet: Hoi Jan (open 1)", phone.Do("push message \"Nieuw bericht\" \"Piet: Hoi Jan\""));
                Assert.Contains("/app/berichten/indexn", phone.Do("open 1"));
                phone.Do("back");

                // A push of an unknown type opens the main screen.
                phone.Do("push onbekend Vangsten \"Iets nieuws\"");
                Assert.StartsWith("== Vangsten", phone.Do("open 1"));
            }
        }

        [Fact]
        public void LoggedEventsReachTheServer()
        {
            var jan = Phone.NewAccount("Jan", "Vis");
            using (var phone = new Phone())
            {
                phone.LogIn(jan);
                phone.Link("Nieuws");
                phone.Do("back");
                lock (ServerHost.State)
                {
                    // The events are filtered by this user's id, because other tests' users log
                    // events on the same server.
                    var mine = ServerHost.State.LogEvents.Where(q => q["UserId"] == Account(jan).Id.ToString()).Select(q => q["EventType"]).ToList();
                    Assert.Contains("News", mine);
                    Assert.Contains("Login", mine);
                }
            }
        }
    }
}
