using System;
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
            Device = new DeviceHost(dataDir, ServerProxy.Address.ToString());
            Screen = Device.Start();
        }

        public string Do(string command)
        {
            return Screen = Device.Execute(command);
        }

        // an account on the site, as someone who signed up earlier; the server issues its password
        public static string NewAccount(string firstName, string lastName)
        {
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
            if (Screen.Contains("dialog \"Push notificaties\"")) Do("button Nee");
        }

        public void Dispose()
        {
            Device.Dispose();
        }
    }
}
