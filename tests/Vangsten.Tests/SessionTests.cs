/*
 * Session tests drive a device through starting, showing and stopping a fishing session, and check
 * the server's copy through OnServer. OnServer syncs the user's sessions into a fresh environment
 * each time it is called. Other tests cover a session created on the server that spans midnight,
 * the validation toasts of the session editor, and the local SessionHelper's rule that a session
 * stops being active after its end.
 */
using System;
using System.Threading.Tasks;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Server;
using VangstenApp.Domain;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using Xunit;

namespace Vangsten.Tests
{
    public class SessionTests
    {
        // the user's last session as the app's sync brings it from the server to a fresh phone
        static async Task<SessionModel> OnServer(string email)
        {
            var sql = new AndroidSqlWrapperProvider();
            var env = new TestEnvironment();
            await new ProfileManager(env).SaveAccount(email, xBrainLab.Security.Cryptography.MD5.GetHashString(ServerHost.IssuedPassword(email)));
            var sync = new SyncManager(sql, env);
            await sync.SyncLists(new ModelSyncerBase[] { sync.GetMySessionsSyncer() }, true, s => { });
            return new SessionManager(sql, env).Last();
        }

        [Fact]
        public async Task SessionStartedOnTheSpotAndStoppedReachesTheServer()
        {
            // The account is created through the site before the device starts, as a user who
            // signed up earlier.
            var email = Phone.NewAccount("Piet", "Snoek");
            using (var phone = new Phone())
            {
                phone.LogIn(email);
                phone.Do("tap btnSessie");
                phone.Do("tap SelectSpecies");
                phone.Do("button Karper");
                phone.Do("tap SelectRods");
                phone.Do("button 3 hengels");
                phone.Do("tap SelectDateEnd");
                phone.Do("button Morgen");
                phone.Do("tap SelectTimeEnd");
                phone.Do("button 6:00");
                phone.Do("type InputComment Aan de Lek");
                // The gps command supplies the position that the session records; 51.95 becomes
                // the LatLong checked below.
                Assert.Contains("Positie gevonden", phone.Do("gps 51.95,5.23"));
                phone.Do("tap StatusBtn");
                // wait 1 gives the start time to reach the server before the button icon is read.
                // activesession shows that a session is running.
                Assert.Contains("btnSessie ImageButton @drawable/activesession", phone.Do("wait 1"));

                var started = await OnServer(email);
                Assert.Equal("active", started.Status);
                Assert.Equal("Karper", started.Species);
                Assert.Equal(3, started.Rods);
                // "Morgen" is today plus one day; the end time is kept as the string "6:00".
                Assert.Equal(DateTime.Today.AddDays(1), started.DateEnd);
                Assert.Equal("6:00", started.TimeEnd);
                Assert.Equal("Aan de Lek", started.Comments);
                Assert.StartsWith("51.9", started.LatLong);

                // With a session active, the button shows a summary, with the species in lower
                // case, instead of an empty editor.
                Assert.Contains("Sessie actief: op karper met 3 hengels", phone.Do("tap btnSessie"));
                phone.Do("tap StatusBtn");
                Assert.Contains("btnSessie ImageButton @drawable/logsession", phone.Do("wait 1"));

                var stopped = await OnServer(email);
                // The stop must update the same server record rather than create a new one.
                Assert.Equal(started.RemoteId, stopped.RemoteId);
                Assert.Equal("stopped", stopped.Status);
            }
        }

        [Fact]
        public async Task SessionStartedYesterdayIsActiveUntilItsEndToday()
        {
            var email = Phone.NewAccount("Joop", "Karper");
            var sql = new AndroidSqlWrapperProvider();
            var env = new TestEnvironment();
            await new ProfileManager(env).SaveAccount(email, xBrainLab.Security.Cryptography.MD5.GetHashString(ServerHost.IssuedPassword(email)));
            // The session is stored on the server directly: it started yesterday at 20:00 and ends
            // today at 23:59, so it spans midnight and is still running during the test.
            await new SessionManager(sql, env).SaveRemoteAsync(new SessionModel { UserId = env.UserId, Date = DateTime.Today.AddDays(-1), DateEnd = DateTime.Today,
                TimeStart = "20:00", TimeEnd = "23:59", Rods = 2, Species = "Karper", Status = "start", Active = 1 });
            using (var phone = new Phone())
            {
                phone.LogIn(email);
                // Logging in brings the session to the device, and the summary shows it as active.
                Assert.Contains("Sessie actief: op karper met 2 hengels", phone.Do("tap btnSessie"));
            }
        }

        [Fact]
        public void NewSessionWithoutSpeciesOrTimeOrWithAPastEndIsRefused()
        {
            using (var phone = new Phone())
            {
                phone.LogIn(Phone.NewAccount("Kees", "Baars"));
                phone.Do("tap btnSessie");
                // The checks come in order: species first, then an end time.
                Assert.Contains("toast: Selecteer een doelsoort", phone.Do("tap StatusBtn"));
                phone.Do("tap SelectSpecies");
                phone.Do("button Baars");
                Assert.Contains("toast: Selecteer een eindtijd", phone.Do("tap StatusBtn"));
                phone.Do("tap SelectDateEnd");
                phone.Do("button Morgen");
                phone.Do("tap SelectTimeEnd");
                // The end is first set to tomorrow at 0:00. Switching the date to today then makes
                // the end today at 0:00, which has already passed.
                phone.Do("button 0:00");
                phone.Do("tap SelectDateEnd");
                phone.Do("button Vandaag");
                Assert.Contains("toast: De eindtijd is al voorbij", phone.Do("tap StatusBtn"));
                // A refused save keeps the user in the editor.
                Assert.StartsWith("== EditSession", phone.Screen);
                // Going back shows the logsession icon, so no session was started.
                Assert.Contains("@drawable/logsession", phone.Do("back"));
            }
        }

        [Fact]
        public void ActiveSessionHoldsUntilItsEndThenIsCleared()
        {
            using (var phone = new Phone())
            {
                // SessionHelper keeps the session on the device itself; no server call is made.
                var helper = new SessionHelper(phone.Device.Activity);
                // The window runs from one hour ago to two hours ahead, so session 7 is active
                // now.
                helper.Save(new SessionInfo { Id = 7, DateStart = DateTime.Now.AddHours(-1), DateEnd = DateTime.Now.AddHours(2), Status = "active", Params = "" });
                Assert.Equal(7, helper.GetActiveSession()?.Id);

                // This session ended 5 minutes ago, so no active session is returned.
                helper.Save(new SessionInfo { Id = 8, DateStart = DateTime.Now.AddHours(-3), DateEnd = DateTime.Now.AddMinutes(-5), Status = "active", Params = "" });
                Assert.Null(helper.GetActiveSession());
            }
        }
    }
}
