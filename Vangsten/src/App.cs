/*
 * Android application object, created once per process. Its constructor sets the default Metainfo
 * and RefreshWebView state, makes sure a random install id exists in user settings, and records an
 * app-start event. The static Environment provider is built lazily from the application Context on
 * first use and shared by every later caller, so it must not be read before Context is available.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using Vangsten.Providers;
using LogType = VangstenApp.Domain.Managers.LogManager.EventType;
using Vangsten.Data;

namespace Vangsten
{
    [Application]
    public class App : Application
    {
        private static IVangstenAppEnvironmentProvider _environment;
        public static Vangsten MainScreen;
        public string Metainfo { get; set; }
        public bool RefreshWebView { get; set; }

        /// <summary>
        /// The null-coalescing assignment builds the provider only once, and every later read
        /// returns that same instance.
        /// </summary>
        public static IVangstenAppEnvironmentProvider Environment => _environment ?? (_environment = new EnvironmentProvider(Context));

        public App(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()  
        {
            Metainfo = "start";
            RefreshWebView = true;
            // Failures while creating the install id or logging are swallowed, so application
            // startup never stops on them.
            try
            {
                SetRandomInstallId();
                Log(LogType.AppStart);
            }
            catch (Exception) { }
        }

        private void SetRandomInstallId()  
        {
            // An empty value means no id has been stored yet; once an id is saved, every later
            // start reuses it.
            var riid = Environment.GetUserValueString("riid", "");
            if (string.IsNullOrEmpty(riid))
            {
                // The id is the current date as eight digits in year, month, day order, a dash,
                // and then the result of Helper.RandomString(10, true).
                // EnvironmentProvider.GetAppInstallDate later parses the date part back out.
                riid = DateTime.Now.ToString("yyyyMMdd") + "-" + Helper.RandomString(10, true);
                Environment.SaveUserValueString("riid", riid);
            }
        }

        public void Log(LogType type, object info = null)
        {
            try
            {
                // A new wrapper and LogManager are created for each call, so nothing is held
                // between events.
                var sqlWrapper = new AndroidSqlWrapperProvider();
                new LogManager(sqlWrapper, Environment).AddEvent(type, info); 

                // Only non-null info reaches Environment.Debug, which does nothing in this app's
                // EnvironmentProvider.
                if (info != null)
                {
                    Environment.Debug(info.ToString());
                }
            }
            catch { /* log manager should be as self contained as possible */ }
        }
    }
}
