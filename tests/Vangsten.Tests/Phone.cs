using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vangsten.Device;
using Vangsten.Server;
using VangstenApp.Domain.Urls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vangsten.Tests
{
    // A phone in a test: the device host running the app against the test process's server, driven as a person does.
    public sealed class Phone : IDisposable
    {
        public readonly DeviceHost Device;

        public string Screen { get; private set; }

        public Phone(string dataDir = null)
        {
            // The app on the device talks to the in-process stub server at ServerProxy.Address;
            // the first use of that address starts the server.
            Device = new DeviceHost(dataDir, ServerProxy.Address.ToString());
            Screen = Device.Start();
        }

        public string Do(string command)
        {
            // Screen always holds the page the device last returned, so Link and the asserts read
            // the current page.
            return Screen = Device.Execute(command);
        }

        // an account on the site, as someone who signed up earlier; the server issues its password
        public static string NewAccount(string firstName, string lastName)
        {
            // A Guid in the address keeps the accounts apart, since every test in the process
            // shares one server.
            var email = $"{firstName.ToLower()}{Guid.NewGuid():N}@vangsten.example";
            var result = new Requester().PostResultAsync(Urls.Signup, $"email={email}&voornaam={firstName}&achternaam={lastName}").Result;
            Assert.Equal("OK", result, ignoreCase: true);
            return email;
        }

        public void LogIn(string email)
        {
            Do("tap ivProfielImg");
            Do($"type email {email}");
            Do($"type password {ServerHost.IssuedPassword(email)}");
            Do("tap loginbutton");
            Assert.StartsWith("== Vangsten", Screen);
            // The push question shows only on some logins; answering no leaves the phone on the
            // main screen for the next step.
            if (Screen.Contains("dialog \"Push notificaties\"")) Do("button Nee");
        }

        // follows the page's link with this text or this target, as a tap does
        public string Link(string textOrTarget)
        {
            // This matches lines such as "link [3] text -> target" and the first match wins. The
            // lazy target and "\r?" keep a CRLF line end out of the target.
            var m = Regex.Matches(Screen, @"^\s*link \[(\d+)\] (.*) -> (.*?)\r?$", RegexOptions.Multiline)
                .FirstOrDefault(q => q.Groups[2].Value == textOrTarget || q.Groups[3].Value == textOrTarget);
            Assert.True(m != null, $"no link {textOrTarget} in\n{Screen}");
            return Do("link " + m.Groups[1].Value);
        }

        public void Dispose()
        {
            Device.Dispose();
        }
    }
}
