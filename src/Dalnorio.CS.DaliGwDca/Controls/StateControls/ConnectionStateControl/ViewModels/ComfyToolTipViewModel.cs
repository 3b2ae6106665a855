/*
 * Holds the headline texts and three mutually exclusive error flags for the connection tooltip.
 * When a flag setter actually changes its value, it first clears all three flags through
 * ResetAllErrorFlags and then stores its own value, so at most one flag is true at a time. Only
 * setting a flag to true replaces HeadLine and HeadLineSubInfo with that error's resource texts;
 * clearing a flag leaves the texts as they were.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="ComfyToolTipViewModel">
    /// ViewModel of the <see cref="ComfyToolTipView"/>. This class contains all required
    /// properties and methods to update the tooltip/popup in case of changed model data.
    /// </summary>
    public class ComfyToolTipViewModel : Mvvm.Framework.ViewModelBase, IComfyToolTipViewModel
    {
        #region private data members
        private string m_sHeadLine;
        private string m_sHeadLineSubInfo;
        private bool m_fIsConnectionError;
        private bool m_fIsInvalidHardwareType;
        private bool m_fIsInvalidProjectDeviceId;
        #endregion

        #region public properties
        /// <summary>
        /// HeadLine and HeadLineSubInfo are also assigned by the flag setters, so a direct write is
        /// overwritten the next time a flag turns true.
        /// </summary>
        public string HeadLine
        {
            get
            {
                return m_sHeadLine;
            }
            set
            {
                if (m_sHeadLine != value)
                {
                    m_sHeadLine = value;
                    RaisePropertyChanged("HeadLine");
                }
            }
        }

        public string HeadLineSubInfo
        {
            get
            {
                return m_sHeadLineSubInfo;
            }
            set
            {
                if (m_sHeadLineSubInfo != value)
                {
                    m_sHeadLineSubInfo = value;
                    RaisePropertyChanged("HeadLineSubInfo");
                }
            }
        }

        public bool IsConnectionError
        {
            get
            {
                return m_fIsConnectionError;
            }
            set
            {
                SetIsConnectionError(value);
            }
        }

        public bool IsInvalidHardwareType
        {
            get
            {
                return m_fIsInvalidHardwareType;
            }
            set
            {
                SetIsInvalidHardwareType(value);
            }
        }

        public bool IsInvalidProjectDeviceId
        {
            get
            {
                return m_fIsInvalidProjectDeviceId;
            }
            set
            {
                SetIsInvalidProjectDeviceId(value);
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Writes the fields directly, so no notifications are raised. The initial state matches
        /// the connection-error case: IsConnectionError is true, IsInvalidProjectDeviceId is false
        /// as its negation, and IsInvalidHardwareType stays at false.
        /// </summary>
        public ComfyToolTipViewModel()
        {
            m_sHeadLine = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineNoConnectionToGateway;
            m_sHeadLineSubInfo = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineNoConnectionToGatewaySubInfo;

            m_fIsConnectionError = true;
            m_fIsInvalidProjectDeviceId = !m_fIsConnectionError;

        }
        #endregion

        #region private helper methods
        /// <summary>
        /// Raises PropertyChanged for all three flags unconditionally, even for flags that were
        /// already false.
        /// </summary>
        private void ResetAllErrorFlags()
        {
            bool boolResetValue = false;
            m_fIsConnectionError = boolResetValue;
            RaisePropertyChanged("IsConnectionError");

            m_fIsInvalidHardwareType = boolResetValue;
            RaisePropertyChanged("IsInvalidHardwareType");

            m_fIsInvalidProjectDeviceId = boolResetValue;
            RaisePropertyChanged("IsInvalidProjectDeviceId");
        }

        /// <summary>
        /// Example: going from false to true first raises IsConnectionError as false inside the
        /// reset, then as true at the end, so listeners briefly see all flags false. Setting it to
        /// false from true just clears every flag and leaves the headline texts unchanged.
        /// </summary>
        private void SetIsConnectionError(bool _fValue)
        {
            if (m_fIsConnectionError != _fValue)
            {
                ResetAllErrorFlags();

                m_fIsConnectionError = _fValue;
                if (m_fIsConnectionError)
                {
                    HeadLine = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineNoConnectionToGateway;
                    HeadLineSubInfo = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineNoConnectionToGatewaySubInfo;
                }
                RaisePropertyChanged("IsConnectionError");
            }

        }

        /// <summary>
        /// Same pattern as SetIsConnectionError: if IsConnectionError was true, setting this flag
        /// to true clears it, which is how a hardware-type error takes over the tooltip.
        /// </summary>
        private void SetIsInvalidHardwareType(bool _fValue)
        {
            if (m_fIsInvalidHardwareType != _fValue)
            {
                ResetAllErrorFlags();

                m_fIsInvalidHardwareType = _fValue;
                if (m_fIsInvalidHardwareType)
                {
                    HeadLine = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineInvalidHardwareType;
                    HeadLineSubInfo = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineInvalidHardwareTypeSubInfo;
                }
                RaisePropertyChanged("IsInvalidHardwareType");
            }
        }

        /// <summary>
        /// Clearing this flag while it is true also clears the other two, although they are already
        /// false whenever this one was set through these setters.
        /// </summary>
        private void SetIsInvalidProjectDeviceId(bool _fValue)
        {
            if (m_fIsInvalidProjectDeviceId != _fValue)
            {
                ResetAllErrorFlags();

                m_fIsInvalidProjectDeviceId = _fValue;
                if (m_fIsInvalidProjectDeviceId)
                {
                    HeadLine = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineInvalidProjectDeviceId;
                    HeadLineSubInfo = Dratalix.CS.DaliGwDca.Properties.Resources.sHeadlineInvalidProjectDeviceIdSubInfo;
                }
                RaisePropertyChanged("IsInvalidProjectDeviceId");
            }
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_sPropertyName));
        }
        #endregion

    }

}
