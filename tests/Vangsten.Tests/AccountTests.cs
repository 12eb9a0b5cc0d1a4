/*
 * Drives the app's account screens end to end through Phone. Phone takes text commands such as
 * tap, type, link and button, and returns the rendered screen as text, which it keeps in
 * Phone.Screen for the next assertion. Accounts are made on the test server with Phone.NewAccount.
 * The password the server issued or reset is read back with ServerHost.IssuedPassword, so no login
 * needs a fixed password. The tests cover logging in from a guarded screen, the login form's
 * checks, sign-up, password reset, the preferences screen with its push toggle and log-off, and a
 * profile saved on one phone and loaded on another.
 */
using System.IO;
using System.Linq;
using Vangsten.Server;
using Xunit;

namespace Vangsten.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Fills both login fields and submits. It returns nothing, so callers read the resulting
        /// screen from phone.Screen.
        /// </summary>
        static void TypeLogin(Phone phone, string email, string password)
        {
            phone.Do($"type email {email}");
            phone.Do($"type password {password}");
            phone.Do("tap loginbutton");
        }

        [Fact]
        public void LogInFromCatchButtonReloadsPagesLoggedIn()
        {
            var email = Phone.NewAccount("Kees", "Baars");
            using (var phone = new Phone())
            {
                // While logged out, the catch button leads to the login screen instead of the
                // catch screen.
                Assert.StartsWith("== Login", phone.Do("tap btnFangst"));
                TypeLogin(phone, email, ServerHost.IssuedPassword(email));
                // After a successful login the phone is back on the main screen, which now links
                // to profile editing rather than to login, so it was rebuilt for the logged-in
                // user.
                Assert.StartsWith("== Vangsten", phone.Screen);
                Assert.Contains("-> app://editprofile", phone.Screen);
                Assert.DoesNotContain("-> app://login", phone.Screen);
            }
        }

        [Fact]
        public void LogInChecksGiveTheirToasts()
        {
            var email = Phone.NewAccount("Kees", "Baars");
            using (var phone = new Phone())
            {
                phone.Do("tap ivProfielImg");
                // The checks run in order: email format, then password length, then the server's
                // verdict. Each input below passes the earlier checks and fails the next one.
                TypeLogin(phone, "kees@vis", "geheim");
                Assert.Contains("toast: Voer een geldig emailadres in", phone.Screen);
                // Only the email is retyped here; the password field keeps its earlier value.
                phone.Do("type email kees.vis.example");
                Assert.Contains("toast: Voer een geldig emailadres in", phone.Do("tap loginbutton"));
                // A registered email with a four-character password gets past the format check and
                // stops at the length check.
                TypeLogin(phone, email, "gehe");
                Assert.Contains("toast: Voer een wachtwoord van 5 tekens in", phone.Screen);
                // Six characters pass the length check, but this is not the issued password, so
                // the server refuses and the phone stays on the login screen.
                phone.Do("type password geheim");
                Assert.Contains("toast: Onjuist emailadres of wachtwoord.", phone.Do("tap loginbutton"));
                Assert.StartsWith("== Login", phone.Screen);
            }
        }

        [Fact]
        public void SignUpTakesEmailToLogin()
        {
            using (var phone = new Phone())
            {
                // The first link on the main screen opens sign-up. With only an email filled in,
                // the first-name check fires.
                Assert.StartsWith("== Signup", phone.Do("link 1"));
                phone.Do("type email piet@snoek.example");
                Assert.Contains("toast: Voer je voornaam in", phone.Do("tap signupbutton"));
                phone.Do("type firstname Piet");
                phone.Do("type lastname Snoek");
                Assert.Contains("Welkom Piet!", phone.Do("tap signupbutton"));
                phone.Do("tap proceedbutton");
                // After sign-up the login form comes prefilled with the email just registered, so
                // only the server-issued password has to be typed.
                Assert.Contains("email EditText \"piet@snoek.example\"", phone.Do("tap ivProfielImg"));
                phone.Do($"type password {ServerHost.IssuedPassword("piet@snoek.example")}");
                Assert.Contains("-> app://editprofile", phone.Do("tap loginbutton"));
            }
        }

        [Fact]
        public void ForgotPasswordIssuesNewOne()
        {
            var email = Phone.NewAccount("Kees", "Baars");
            var old = ServerHost.IssuedPassword(email);
            using (var phone = new Phone())
            {
                // The reset form is reached through the login screen's forgot button. An address
                // the server doesn't know is refused before a known one is reset.
                phone.Do("tap ivProfielImg");
                phone.Do("type email onbekend@vangsten.example");
                phone.Do("tap forgotbutton");
                Assert.Contains("toast: Dit emailadres is niet bekend.", phone.Do("tap requestbutton"));
                phone.Do($"type email {email}");
                Assert.Contains("toast: Je wachtwoord is gereset.", phone.Do("tap requestbutton"));
                // The reset replaces the stored password, so the one read before differs from the
                // new one, and the new one logs in.
                Assert.NotEqual(old, ServerHost.IssuedPassword(email));
                TypeLogin(phone, email, ServerHost.IssuedPassword(email));
                Assert.Contains("-> app://editprofile", phone.Screen);
            }
        }

        [Fact]
        public void PreferencesShowPushChoiceAndLogOff()
        {
            var email = Phone.NewAccount("Kees", "Baars");
            using (var phone = new Phone())
            {
                phone.Do("tap ivProfielImg");
                TypeLogin(phone, email, ServerHost.IssuedPassword(email));
                // Answers the dialog that follows this login with its Ja button before settings
                // are opened.
                phone.Do("button Ja");
                phone.Do("tap btnSettings");
                Assert.Contains($"account_user \"{email}\"", phone.Screen);
                Assert.Contains("appsettings_pushenabled [x]", phone.Screen);
                // Three taps from checked go off, on, off, so the box ends unchecked and three
                // push-preference events are logged.
                phone.Do("tap appsettings_pushenabled");
                phone.Do("tap appsettings_pushenabled");
                Assert.Contains("appsettings_pushenabled [ ]", phone.Do("tap appsettings_pushenabled"));
                phone.Do("back"); // the main screen sends the logged events
                // The events are read from the server's shared state while holding its lock. Only
                // this user's id and event types starting with PushPreferences are counted.
                lock (ServerHost.State)
                    Assert.Equal(3, ServerHost.State.LogEvents.Count(q => q["UserId"] == ServerHost.State.UserByEmail(email).Id.ToString() && q["EventType"].StartsWith("PushPreferences")));
                phone.Do("tap btnSettings");

                // Logging off returns to the main screen in its logged-out form: a question-mark
                // profile image, a login link, and settings that show no account and offer logging
                // on.
                phone.Do("tap account_user_logoff");
                Assert.StartsWith("== Vangsten", phone.Screen);
                Assert.Contains("ivProfielImg ImageView @drawable/question_mark", phone.Screen);
                Assert.Contains("-> app://login", phone.Screen);
                Assert.Contains("account_user \"Geen account gevonden\"", phone.Do("tap btnSettings"));
                Assert.StartsWith("== Login", phone.Do("tap account_user_logon"));
            }
        }

        [Fact]
        public void EditProfileSavesProfileAndPicture()
        {
            var email = Phone.NewAccount("Kees", "Baars");
            // The picture is written from the byte table below into a fresh temporary directory,
            // so the picker has a real file to read.
            var picture = Path.Combine(Directory.CreateTempSubdirectory("vangsten-").FullName, "kees.png");
            File.WriteAllBytes(picture, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 48, 8, 2, 0, 0, 0 });
            using (var phone = new Phone())
            {
                phone.LogIn(email);
                phone.Do("tap btnSettings");
                Assert.Contains("editFirstName EditText \"Kees\"", phone.Do("tap account_user_profile"));
                // Saving is refused until a province is chosen in the editState spinner.
                Assert.Contains("toast: Selecteer je provincie", phone.Do("tap saveButton"));
                phone.Do("select editState 4");
                phone.Do("type editCity Lemmer");
                phone.Do("type editBio Snoek & baars");
                phone.Do("tap profilePicBtn");
                phone.Do($"pick {picture}");
                // A successful save goes to the preferences screen, and back on the main screen
                // the profile image is now a bitmap.
                Assert.StartsWith("== Preferences", phone.Do("tap saveButton"));
                Assert.Contains("ivProfielImg ImageView bitmap", phone.Do("back"));
            }
            // another phone gets the profile and its picture from the server
            using (var phone = new Phone())
            {
                phone.LogIn(email);
                Assert.Contains("ivProfielImg ImageView bitmap", phone.Screen);
                phone.Do("tap btnSettings");
                var editor = phone.Do("tap account_user_profile");
                // The spinner position chosen on the first phone comes back as the same position,
                // with its province name.
                Assert.Contains("editState Spinner [4] Gelderland", editor);
                Assert.Contains("editCity EditText \"Lemmer\"", editor);
                Assert.Contains("editBio EditText \"Snoek & baars\"", editor);
            }
        }
    }
}
