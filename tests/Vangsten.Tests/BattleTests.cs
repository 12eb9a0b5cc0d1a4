/*
 * Plays out challenges ("battles") between two accounts, each on its own Phone, against the shared
 * test server. A phone is either a fresh device that logs in, or a reopened device whose data
 * directory was kept from an earlier phone, so the same local state and login carry on. Challenge
 * and Catch are fixed command scripts for making a challenge and recording a pike. A "back"
 * followed by "wait" on the main screen lets pending changes go out before the other account
 * looks. ServerHost.ClockAhead shifts the server's clock so a battle can end within a test.
 */
using System;
using Vangsten.Server;
using Xunit;

namespace Vangsten.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// With no data directory the phone is new and logs in. With one, it reopens that device's
        /// stored state, which already holds a login, so LogIn is skipped.
        /// </summary>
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
            // Each picker is answered by a fixed item position: item 2 for the end date, and item
            // 0 for the time and the species.
            phone.Do("item dialog 2");
            phone.Do("tap timeSpinner");
            phone.Do("item dialog 0");
            phone.Do("tap speciesSpinner");
            phone.Do("item dialog 0");
            phone.Do("tap rightBtn");
        }

        // a pike of the given length recorded on the catch screen; the main screen posts it when it is back
        static void Catch(Phone phone, int length)
        {
            // The first visit to the catch screen on a device may show the list-update dialog,
            // which is confirmed before the form is filled.
            if (phone.Do("tap btnFangst").Contains("dialog \"Bijwerken\"")) phone.Do("button OK");
            // Fish, length and bait go on step 1 and the water type on step 2, followed by saves
            // through step 3.
            foreach (var command in new[] { "tap fishButton", "select tabhost 1", "type SearchText snoek", "item ListView 0", "type lengthText " + length,
                "tap baitButton", "select tabhost 2", "type SearchText scopex", "item ListView 0", "tap saveButton",
                "tap watertypeButton", "item ListView 1", "tap saveButton", "tap saveButton", "wait" })
                phone.Do(command);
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
                // Until the opponent accepts, the challenger sees the pending text and no
                // right-hand button.
                Assert.Contains("Anna vs Bram, doelstelling: grootste vis snoek", a.Screen);
                Assert.Contains("nog niet geaccepteerd", a.Screen);
                Assert.DoesNotContain("rightBtn", a.Screen);
                a.Do("back");
                // After back and wait, the battle button shows the active-battle icon.
                Assert.Contains("btnBattle ImageButton @drawable/activebattle", a.Do("wait"));
            }
            using (var b = LoggedIn(bram))
            {
                dirB = b.Device.DataDir;
                // Tapping rightBtn takes the challenge on. The opponent label holds the challenged
                // side's score, so it reads no catches until the 60 cm catch is posted.
                Assert.Contains("Je bent uitgedaagd", b.Do("tap btnBattle"));
                Assert.Contains("OpponentScoreLabel TextView \"nog geen vangsten\"", b.Do("tap rightBtn"));
                b.Do("back");
                Catch(b, 60);
                Assert.Contains("OpponentScoreLabel TextView \"60 cm\"", b.Do("tap btnBattle"));
                Assert.Contains("Bram neemt de leiding!", b.Screen);
            }
            try
            {
                // The challenger's device is reopened from its saved data directory, so its login
                // and battle carry over.
                using (var a = LoggedIn(anna, dirA))
                {
                    Catch(a, 45);
                    a.Do("tap btnBattle");
                    Assert.Contains("ChallengerScoreLabel TextView \"45 cm\"", a.Screen);
                    Assert.Contains("OpponentScoreLabel TextView \"60 cm\"", a.Screen);
                    // The battle ends at most two days ahead, so moving the server clock three
                    // days on puts it past its end. Then 60 cm beats 45 cm and the result names
                    // the challenged side as winner.
                    ServerHost.ClockAhead = TimeSpan.FromDays(3);
                    Assert.Contains("Uitslag: Bram wint!", a.Do("tap rightBtn"));
                    a.Do("back");
                    // Once the result is seen, the icon falls back to the plain battle icon, and
                    // the battles list shows the match as lost for the challenger.
                    Assert.Contains("btnBattle ImageButton @drawable/battle", a.Do("wait"));
                    Assert.Contains("Anna vs Bram, grootste vis snoek | Verloren", a.Link("app://battles"));
                    Assert.Contains("Uitslag: Bram wint!", a.Do("item ListView 0"));
                }
                using (var b = LoggedIn(bram, dirB))
                {
                    Assert.Contains("Uitslag: Bram wint!", b.Do("tap btnBattle"));
                }
            }
            finally
            {
                // ClockAhead is static server state, so it is reset even when an assertion fails,
                // which keeps the shift out of later tests.
                ServerHost.ClockAhead = TimeSpan.Zero;
            }
        }

        [Fact]
        public void BuddyIsAddedWithPermissionAndRemovedOnTheServer()
        {
            var gijs = Phone.NewAccount("Gijs", "Graskarper");
            Phone.NewAccount("Henk", "Houting");
            using (var g = LoggedIn(gijs))
            {
                // On the search tab, the first tap on the hit lists the user as a buddy without
                // permission to see spots or private photos. The second tap opens that buddy's
                // details.
                g.Link("app://buddies");
                g.Do("select tabhost 1");
                g.Do("type SearchText Henk");
                Assert.Contains("[0] Henk Houting | Ziet geen stekken of privé-foto's {item_delete}", g.Do("item ListView 0"));
                Assert.Contains("nameTextView TextView \"Henk Houting\"", g.Do("item ListView 0"));
                g.Do("tap toggleSeeLocations");
                // Granting the location permission and saving shows the row in bold with the
                // permission text. Back and wait then post the change.
                Assert.Contains("[0] Henk Houting (bold) | Mag stekken zien", g.Do("tap saveButton"));
                g.Do("back");
                g.Do("wait");
            }
            // on another phone the buddy comes with the sync (the battle screen runs it); removed there, the server offers him again
            using (var g = LoggedIn(gijs))
            {
                g.Do("tap btnBattle");
                g.Do("back");
                // The permission granted on the first phone arrives with the buddy.
                Assert.Contains("[0] Henk Houting (bold) | Mag stekken zien", g.Link("app://buddies"));
                g.Do("select tabhost 1");
                // Someone who is already a buddy isn't offered in the search tab.
                Assert.DoesNotContain("  [0]", g.Do("type SearchText Henk"));
                g.Do("select tabhost 0");
                // Deleting from tab 0 and confirming with Ja empties the list. Back and wait send
                // the removal, after which the search offers the user again.
                g.Do("tap item_delete 0");
                Assert.DoesNotContain("  [0]", g.Do("button Ja"));
                g.Do("back");
                g.Do("wait");
                g.Link("app://buddies");
                g.Do("select tabhost 1");
                Assert.Contains("[0] Henk Houting", g.Do("type SearchText Henk"));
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
                // The challenged side sees a refuse button. Refusing returns to the main screen,
                // and the battle screen then offers a fresh buddy choice.
                Assert.Contains("leftBtn Button \"Weiger\"", d.Do("tap btnBattle"));
                Assert.StartsWith("== Vangsten", d.Do("tap leftBtn"));
                Assert.Contains("buddyBtn Button \"Kies een vismaat...\"", d.Do("tap btnBattle"));
            }
            using (var c = LoggedIn(cor, dirC))
            {
                // The challenger's reopened device shows the refusal as a cancellation and drops
                // back to the plain battle icon.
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
                // The start panel checks buddy, species and end time in that order. It shows one
                // toast per missing field and stays on the panel.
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
