/*
 * Exercises recording and editing a catch through the phone's three-step catch form, and checks
 * the photo the server then serves for that catch. Two pieces of catch-related domain code are
 * also tested directly. FirstCatchScreen gives a new account past the list-update dialog. Choose
 * and RecordCatch script the pickers and the full save, and RecordCatch returns the catch id
 * parsed from the profile page. ServedPhoto fetches a catch's picture with the app's own
 * Requester, so the phone's bytes are compared with the server's.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Vangsten.Data;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Models;
using VangstenApp.Domain.Urls;
using Xunit;

namespace Vangsten.Tests
{
    public class CatchTests
    {
        // a 1x1 PNG from the phone's gallery
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        static string PhotoFile()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory("vangsten-foto-").FullName, "zeelt.png");
            File.WriteAllBytes(path, Png);
            return path;
        }

        static byte[] ServedPhoto(int catchId)
        {
            // Blocks on the request task with .Result and copies the whole response stream into an
            // array.
            using (var served = new Requester().GetStreamResultAsync(Urls.PictureUrl(catchId, 1, 300), 3000).Result)
            using (var bytes = new MemoryStream())
            {
                served.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        // a new user's first catch screen, after the lists are synced
        static Phone FirstCatchScreen()
        {
            var phone = new Phone();
            phone.LogIn(Phone.NewAccount("Kees", "Zeelt"));
            // A new account's first visit to the catch screen shows the list-update dialog.
            // Confirming it leaves an empty fish button.
            Assert.Contains("dialog \"Bijwerken\"", phone.Do("tap btnFangst"));
            Assert.Contains("fishButton Button \"\" (hint: Vissoort...)", phone.Do("button OK"));
            return phone;
        }

        /// <summary>
        /// Opens the picker behind the button, switches to the given tab, searches, and taps the
        /// first hit, returning that screen.
        /// </summary>
        static string Choose(Phone phone, string button, int tab, string search)
        {
            phone.Do("tap " + button);
            phone.Do("select tabhost " + tab);
            phone.Do("type SearchText " + search);
            return phone.Do("item ListView 0");
        }

        // a zeelt of 45 cm on a boilie with a photo, in a lake: saved, then posted when the main screen is back
        static int RecordCatch(Phone phone)
        {
            Choose(phone, "fishButton", 1, "zeelt");
            phone.Do("type lengthText 45");
            Choose(phone, "baitButton", 2, "scopex");
            phone.Do("tap pictureSelectControl1");
            Assert.Contains("pictureSelectControl1 ImageView bitmap 1x1", phone.Do("pick " + PhotoFile()));
            phone.Do("tap saveButton");
            phone.Do("tap watertypeButton");
            phone.Do("item ListView 1");
            phone.Do("tap saveButton");
            // The third save finishes the form and offers sharing. Declining and opening link 2
            // shows the profile with the one catch.
            Assert.Contains("dialog \"Delen\"", phone.Do("tap saveButton"));
            phone.Do("button Nee");
            var profile = phone.Do("link 2");
            Assert.Contains("1 vangst,", profile);
            return int.Parse(Regex.Match(profile, @"Zeelt 45 cm.*?app://edit#(\d+)", RegexOptions.Singleline).Groups[1].Value);
        }

        [Fact]
        public void NewCatchIsPostedWithItsPhoto()
        {
            using (var phone = FirstCatchScreen())
            {
                var id = RecordCatch(phone);
                Assert.Equal(Png, ServedPhoto(id));
            }
        }

        [Fact]
        public void EditedCatchIsPostedAgainWithoutTheRemovedPhoto()
        {
            using (var phone = FirstCatchScreen())
            {
                var id = RecordCatch(phone);
                var edit = Regex.Match(phone.Screen, @"link \[(\d+)\] Bewerken -> app://edit#" + id).Groups[1].Value;

                var screen = phone.Do("link " + edit);
                // The editor opens with the saved fish, length, bait and photo.
                Assert.Contains("fishButton Button \"Zeelt\"", screen);
                Assert.Contains("lengthText EditText \"45\"", screen);
                Assert.Contains("baitButton Button \"Boilie Scopex\"", screen);
                Assert.Contains("pictureSelectControl1 ImageView bitmap 1x1", screen);
                phone.Do("type lengthText 52");
                Assert.Contains("pictureSelectControl1 ImageView @drawable/no_image", phone.Do("tap pictureDeleteControl1"));
                Assert.Contains("watertypeButton Button \"Meer\"", phone.Do("tap saveButton"));
                phone.Do("tap saveButton");
                // Saved again, the form goes to a webpage instead of the share dialog, so back is
                // needed before the profile.
                Assert.StartsWith("== Webpage", phone.Do("tap saveButton"));
                phone.Do("back");

                var profile = phone.Do("link 2");
                // There is still one catch, under the same id, with the new length: the edit
                // replaced the posted catch, and no photo is served for it any more.
                Assert.Contains("1 vangst,", profile);
                Assert.Contains("Zeelt 52 cm", profile);
                Assert.Contains("app://edit#" + id, profile);
                Assert.Empty(ServedPhoto(id));
            }
        }

        [Fact]
        public void EachStepIsRefusedUntilItsFieldsAreGiven()
        {
            using (var phone = FirstCatchScreen())
            {
                Assert.Contains("toast: Selecteer een vissoort", phone.Do("tap saveButton"));
                // Typing no value empties the count, and the down button then leaves it at 1.
                phone.Do("type countText");
                Assert.Contains("countText EditText \"1\"", phone.Do("tap countDownButton"));
                Choose(phone, "fishButton", 1, "zeelt");
                Assert.Contains("toast: Vul de lengte of het gewicht in", phone.Do("tap saveButton"));
                // A weight alone satisfies the length-or-weight check.
                phone.Do("type weightText 900");
                Assert.Contains("toast: Selecteer een aasstuk", phone.Do("tap saveButton"));
                Choose(phone, "baitButton", 2, "scopex");
                Assert.Contains("titleLabel TextView \"Water (2/3)\"", phone.Do("tap saveButton"));
                Assert.Contains("toast: Selecteer een watertype", phone.Do("tap saveButton"));
                phone.Do("tap watertypeButton");
                phone.Do("item ListView 1");
                Assert.Contains("titleLabel TextView \"Overige (3/3)\"", phone.Do("tap saveButton"));
                // A catch depth of 150 below a water depth of 120 is refused. A catch depth of 80
                // is accepted, and the last save returns to the main screen.
                phone.Do("type waterDepthText 120");
                phone.Do("type catchDepthText 150");
                Assert.Contains("toast: Waterdiepte kan niet dieper zijn dan vangstdiepte", phone.Do("tap saveButton"));
                phone.Do("type catchDepthText 80");
                Assert.StartsWith("== Vangsten", phone.Do("tap saveButton"));
            }
        }

        // a new bait on the catch screen's bait list takes the category of its type from the synced bait types
        [Fact]
        public async Task NewBaitGetsTheCategoryOfItsType()
        {
            // Syncs only the text-values list, with an empty progress callback, before asking for
            // the category.
            var sql = new AndroidSqlWrapperProvider();
            var env = new TestEnvironment();
            var sync = new SyncManager(sql, env);
            await sync.SyncLists(new ModelSyncerBase[] { sync.GetTextvaluesSyncer() }, true, s => { });
            Assert.Equal("kunstaas", new BaitManager(sql, env).GetCategoryFromType("Lepel"));
        }

        [Fact]
        public void PictureSlotsTellWhatIsStillToUploadOrClear()
        {
            // Four semicolon-separated slots: a stored value, an empty one, a local file path and
            // a delete marker.
            var pictures = new PicturesModel("12;;/data/tmpimg-1-3.jpg;delete");

            // The pending updates are the path and the delete marker, with Index 3 and 4, one
            // above their positions 2 and 3. HasValue takes positions and is false for both the
            // empty slot and the delete marker.
            Assert.Equal(new[] { 3, 4 }, pictures.GetPicturesToUpdateLocal().ConvertAll(q => q.Index));
            Assert.True(pictures.HasValue(0));
            Assert.False(pictures.HasValue(1));
            Assert.False(pictures.HasValue(3));
            // ClearPicture(1) marks the first slot for deletion. ToString writes five slots, so a
            // trailing empty one appears, and a null database string resets all five to empty.
            pictures.ClearPicture(1);
            Assert.Equal("delete;;/data/tmpimg-1-3.jpg;delete;", pictures.ToString());
            pictures.SetFromDatabaseString(null);
            Assert.Equal(";;;;", pictures.ToString());
        }
    }
}
