using System;
using System.Collections.Generic;
using Foundation.Core.ApplicationLayer.Utilities;
using Foundation.Core.BusinessLayer.Configuration;

namespace Foundation.Core.BusinessLayer.Manager
{
    /// <summary>
    /// The application's language, kept in step with the platform's locale.
    /// </summary>
    public interface ILocalizationManager
    {
        Dictionary<string, EnumLanguage> SupportedLanguages { get; }

        void InitLanguage(EnumLanguage initLanguage = EnumLanguage.Default);

        void UpdateLanguage(EnumLanguage enumLanguage, object context = null);

        EnumLanguage GetLanguage(string locale);

        string Localize(string key);

        string GetLanguageCode(EnumLanguage enumLanguage);

        Dictionary<string, EnumLanguage> GetSupportedLanguages();
    }

    public enum EnumPermission
    {
        Camera = 0,
        Contacts,
        Location,
        Microphone,
        Storage,
        PhoneState
    }

    /// <summary>
    /// Asks the user for a runtime permission; the handler is told whether it was granted.
    /// </summary>
    public interface IPermissionManager
    {
        void AskPermission(EnumPermission requestedPermission, EventHandler<CustomEventArgs> permissionEventHandler, bool isFirstRequest = true);

        void OnRequestPermissionsResult(EnumPermission requestedPermission, string[] permissions, object[] grantResults);
    }

    /// <summary>
    /// The acoustic pairing address of each ear, shared with the other applications of the
    /// brand so that all of them address the same hearing instruments.
    /// </summary>
    public interface ISharedPairingChannel
    {
        void SavePairingId(int pairingId, EnumEarSide earSide);

        byte GetPairingId(EnumEarSide earSide);

        bool IsPairingIdExists(EnumEarSide earSide);
    }
}
