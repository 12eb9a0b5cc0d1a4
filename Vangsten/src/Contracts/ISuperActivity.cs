/*
 * Extends the shared activity contract with access to the app instance and a URL parser for a
 * given URL.
 */
using Android.Runtime;
using Android.Views;
using Global.Android.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace Vangsten.Contracts
{
    public interface ISuperActivity : Global.Android.Contracts.ISuperActivity
    {
        App AppInstance { get; }

        UrlParser GetUrlParser(string url);
    }
}
