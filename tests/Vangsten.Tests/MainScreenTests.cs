/*
 * Checks that the app opens on the main screen in the 'mooiste' scope with a login link, and that
 * the tab and profile image change scope and screen.
 */
using Xunit;

namespace Vangsten.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void StartsOnMooistePageAndSwitchesScope()
        {
            using (var phone = new Phone())
            {
                Assert.Contains("== Vangsten", phone.Screen);
                Assert.Contains("scope=mooiste", phone.Screen);
                Assert.Contains("-> app://login", phone.Screen);

                // The tab is selected twice and each time must produce the same setscope('mijn')
                // output.
                Assert.Contains("setscope('mijn')", phone.Do("select tabhost 2"));
                Assert.Contains("setscope('mijn')", phone.Do("select tabhost 2"));

                Assert.StartsWith("== Login", phone.Do("tap ivProfielImg"));
            }
        }
    }
}
