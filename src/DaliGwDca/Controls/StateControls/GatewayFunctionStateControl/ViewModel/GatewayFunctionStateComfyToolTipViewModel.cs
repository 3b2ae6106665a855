/*
 * Supplies the headline and sub-information texts for the gateway function state tooltip. Both are
 * loaded from localized resources at construction and can be replaced later. A change notification
 * is raised only when a new string differs from the current one.
 */
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Properties;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    public class GatewayFunctionStateComfyToolTipViewModel : ViewModelBase, IGatewayFunctionStateComfyToolTipViewModel
    {
        private string m_sHeadLine;
        private string m_sHeadLineSubInfo;

        public string HeadLine
        {
            get
            {
                return m_sHeadLine;
            }
            set
            {
                // Strings compare by value, so assigning an equal headline raises nothing.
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

        public GatewayFunctionStateComfyToolTipViewModel()
        {
            // The constructor writes the fields directly, bypassing the setters, so no change
            // notifications are raised for the initial texts.
            m_sHeadLine = Resources.sHeadlineGatewayFunctionState;
            m_sHeadLineSubInfo = Resources.sHeadlineGatewayFunctionStateSubInfo;
        }

        protected void RaisePropertyChanged(string _sPropertyName)
        {
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
    }
}
