using System;

namespace Torvomex.Library
{
    /// <summary>
    /// Callback contract the licensing library uses to report problems to its host; the host
    /// decides how each is shown, so the library raises no user interface of its own.
    /// </summary>
    public interface ILicenceMsgInterface
    {
        void LibraryErrorMsg();
        void LicenceErrorMsg(int ErrCode, string ErrText);
        /// <summary>
        /// Lmt gives the reason, one of the LicenceMsgType values starting at 1.
        /// </summary>
        void LicenceWarningMsg(string FeatureName, LicenceMsgType Lmt);
        void LicenceExpiryDueMsg(String FeatureName, int DaysLeft);
        /// <summary>
        /// Returns whether the user accepted the licence agreement for the named feature.
        /// </summary>
        bool LicenceGetAgreement(string FeatureName, int FeatureNumber);
    }
    /// <summary>
    /// Reasons for LicenceWarningMsg
    /// </summary>
    public enum LicenceMsgType : int
    {
        /// <summary>
        /// No licence file found
        /// </summary>
        NoLicenceFile = 1,
        /// <summary>
        /// Licence does not enable feature
        /// </summary>
        NotAuthorised = 2,
        /// <summary>
        /// Invalid clock
        /// </summary>
        InvalidClock = 3,
        /// <summary>
        /// Licence has expired
        /// </summary>
        Expired = 4,
        /// <summary>
        /// Licence has not been activated on this device
        /// </summary>
        ActivationReqd = 5,
        /// <summary>
        /// Licence does not enable this version of software
        /// </summary>
        IncorrectVersion = 6,
        /// <summary>
        /// Device is disabled for maintenance
        /// </summary>
        DisabledMaintenance = 7,
        /// <summary>
        /// Clock has been adjusted backwards
        /// </summary>
        ClockBackstep = 8,
        /// <summary>
        /// Licence is for a period that has not begun
        /// </summary>
        FuturePeriodLicenced = 9
    }
}
