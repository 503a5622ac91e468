using System;
using System.Collections.Generic;

namespace Foundation.Core.BusinessLayer.Utilities
{
    /// <summary>
    /// A one-shot timer: the callback runs once when the interval (ms) has elapsed.
    /// </summary>
    public interface ITimer
    {
        void StartTimer(long interval, Action callback);

        void RestartTimer(long interval);

        void StopTimer();

        bool IsTimerRunning();
    }

    /// <summary>
    /// Small values kept by the platform across starts of the application.
    /// </summary>
    public interface ISharedPreference
    {
        void SetInteger(string key, int value);

        int GetInteger(string key);

        void SetString(string key, string value);

        string GetString(string key);

        void SetBoolean(string key, bool value);

        bool GetBoolean(string key);

        void SetStringList(string key, List<string> values);

        List<string> GetStringList(string key);

        void ClearValue(string key);
    }

    public interface INetworkAdapter
    {
        bool IsInternetConnected();

        string DownloadString(Uri uri);
    }

    public interface IFileStorageService
    {
        void StoreText(string fileName, string text, string path = null);

        void StoreTextToDownloadFolder(string fileName, string text);

        string ReadText(string fileName);
    }

    /// <summary>
    /// Names the calling code, FramesToBeSkipped frames up the stack.
    /// </summary>
    public interface IDiagnosticService
    {
        int FramesToBeSkipped { get; set; }

        string StackTrace();

        string MethodName();

        string ClassName();
    }
}
