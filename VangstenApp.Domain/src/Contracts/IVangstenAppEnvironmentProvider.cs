/*
 * Contract for the app-wide environment: credentials, user id, connection and offline state,
 * position use and install date, on top of the inherited contracts.
 */
using System;
using Global.Contracts;

namespace VangstenApp.Domain.Contracts
{
    public interface IVangstenAppEnvironmentProvider : IEnvironmentProvider, ILogger, IDisposable
    {
        string AppToken { get; }
        string UserKey { get; }
        int UserId { get; }
        bool Authenticated { get; }
        bool IsConnected { get; }
        bool IsOffline { get; set; }
        bool UsePosition { get; }
        DateTime GetAppInstallDate();

    }
}
