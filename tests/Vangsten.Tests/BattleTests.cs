using System;
using Vangsten.Data;
using Vangsten.Server;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using Xunit;

namespace Vangsten.Tests
{
    public class BattleTests
    {
        static Phone LoggedIn(string email, string dataDir = null)
        {
            var phone = new Phone(dataDir);
            if (dataDir == null) phone.LogIn(email);
            return phone;
        }

        // a new battle against the user found by name: biggest pike, ending the day after tomorrow at 0:00
        static void Challenge(Phone phone, string name)
        {
            phone.Do("tap btnBattle");
            phone.Do("tap buddyBtn");
            phone.Do("select tabhost 1");
            phone.Do($"type SearchText {name}");
            phone.Do("item ListView 0");
            phone.Do("tap endDateSpinner");
            phone.Do("item dialog 2");
            phone.Do("tap timeSpinner");
            phone.Do("item dialog 0");
            phone.Do("tap speciesSpinner");
            phone.Do("item dialog 0");
            phone.Do("tap rightBtn");
        }

        // a catch saved on the phone, posted when the main screen resumes
        static void Catch(Phone phone, string fish, int length)
        {
            var env = new global::Vangsten.Providers.EnvironmentProvider(phone.Device.Activity);
            new CatchManager(new AndroidSqlWrapperProvider(), env).SaveLocal(new CatchModel
            {
                Fish = fish, Length = length, Count = 1, Date = DateTime.Today, Time = DateTime.Now.ToString("HH:mm"), Type = 1
            }, true);
            phone.Do("tap btnSettings");
            phone.Do("back");
        }

        [Fact]
        public void ChallengedBuddyAcceptsBothSeeScoresAndTheWinnerAfterTheEnd()
        {
            var anna = Phone.NewAccount("Anna", "Aal");
            var bram = Phone.NewAccount("Bram", "Baars");
            string dirA, dirB;
            using (var a = LoggedIn(anna))
            {
                dirA = a.Device.DataDir;
                Challenge(a, "Bram");
                Assert.Contains("Anna vs Bram, doelstelling: grootste vis snoek", a.Screen);
                Assert.Contains("nog niet geaccepteerd", a.Screen);
                Assert.DoesNotContain("rightBtn", a.Screen);
                a.Do("back");
                Assert.Contains("btnBattle ImageButton @drawable/activebattle", a.Do("wait"));
            }
            using (var b = LoggedIn(bram))
            {
                dirB = b.Device.DataDir;
                Assert.Contains("Je bent uitgedaagd", b.Do("tap btnBattle"));
                Assert.Contains("OpponentScoreLabel TextView \"nog geen vangsten\"", b.Do("tap rightBtn"));
                b.Do("back");
                Catch(b, "Snoek", 60);
                Catch(b, "Baars", 70);
                Assert.Contains("OpponentScoreLabel TextView \"60 cm\"", b.Do("tap btnBattle"));
                Assert.Contains("Bram neemt de leiding!", b.Screen);
            }
            try
            {
                using (var a = LoggedIn(anna, dirA))
                {
                    Catch(a, "snoek", 45);
                    a.Do("tap btnBattle");
                    Assert.Contains("ChallengerScoreLabel TextView \"45 cm\"", a.Screen);
                    Assert.Contains("OpponentScoreLabel TextView \"60 cm\"", a.Screen);
                    ServerHost.ClockAhead = TimeSpan.FromDays(3);
                    Assert.Contains("Uitslag: Bram wint!", a.Do("tap rightBtn"));
                    a.Do("back");
                    Assert.Contains("btnBattle ImageButton @drawable/battle", a.Do("wait"));
                }
                using (var b = LoggedIn(bram, dirB))
                {
                    Assert.Contains("Uitslag: Bram wint!", b.Do("tap btnBattle"));
                }
            }
            finally
            {
                ServerHost.ClockAhead = TimeSpan.Zero;
            }
        }

        [Fact]
        public void RefusedChallengeIsCanceledOnBothSides()
        {
            var cor = Phone.NewAccount("Cor", "Karper");
            var dirk = Phone.NewAccount("Dirk", "Zeelt");
            string dirC;
            using (var c = LoggedIn(cor))
            {
                dirC = c.Device.DataDir;
                Challenge(c, "Dirk");
            }
            using (var d = LoggedIn(dirk))
            {
                Assert.Contains("leftBtn Button \"Weiger\"", d.Do("tap btnBattle"));
                Assert.StartsWith("== Vangsten", d.Do("tap leftBtn"));
                Assert.Contains("buddyBtn Button \"Kies een vismaat...\"", d.Do("tap btnBattle"));
            }
            using (var c = LoggedIn(cor, dirC))
            {
                Assert.Contains("De battle is geannuleerd.", c.Do("tap btnBattle"));
                Assert.DoesNotContain("rightBtn", c.Screen);
                c.Do("back");
                Assert.Contains("btnBattle ImageButton @drawable/battle", c.Do("wait"));
            }
        }

        [Fact]
        public void ChallengeIsSentOnlyWithBuddySpeciesAndEndTime()
        {
            Phone.NewAccount("Frits", "Forel");
            using (var e = LoggedIn(Phone.NewAccount("Eva", "Voorn")))
            {
                e.Do("tap btnBattle");
                Assert.Contains("toast: Selecteer een vismaat", e.Do("tap rightBtn"));
                e.Do("tap buddyBtn");
                e.Do("select tabhost 1");
                e.Do("type SearchText Frits");
                e.Do("item ListView 0");
                Assert.Contains("toast: Selecteer een vissoort", e.Do("tap rightBtn"));
                e.Do("tap speciesSpinner");
                e.Do("item dialog 1");
                Assert.Contains("toast: Selecteer een eindtijd", e.Do("tap rightBtn"));
                Assert.Contains("StartPanel", e.Screen);
            }
        }
    }
}
