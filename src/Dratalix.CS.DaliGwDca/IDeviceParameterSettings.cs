/*
 * Holds five settable boolean flags of a DALI system's settings. Each flag has its own reset to
 * default, and ResetToDefault covers the whole set.
 */
namespace Dratalix.CS.DaliGwDca
{
    public interface IDeviceParameterSettings : ICanFireDebugMsgEvent
    {
        #region Properties

        bool FlagAllowMultiAssign { get; set; }
        bool FlagBrightnessDeviceSearch { get; set; }
        bool FlagCompatibilityMode { get; set; }
        bool FlagPartialCommissioning { get; set; }
        bool FlagUseProjectedName { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Sits beside the per-flag resets, so callers can restore either every flag or just one.
        /// </summary>
        void ResetToDefault();
        void SetFlagAllowMultiAssignToDefault();
        void SetFlagBrightnessDeviceSearchToDefault();
        void SetFlagCompatibilityModeToDefault();
        void SetFlagPartialCommissioningToDefault();
        void SetFlagUseProjectedNameToDefault();
        #endregion
    }
}
