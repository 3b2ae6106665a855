/*
 * Resets a whole DALI system after asking the user, then brings the local project data in line
 * with the emptied system. Execute first checks the project device ID stored in the database
 * against the gateway: a mismatch asks for a second confirmation, and any other error aborts.
 * After a successful gateway reset it removes assignments and real devices and resets the
 * commissioning settings. It then writes a freshly generated project device ID to the gateway and
 * then to the database. Message boxes report success or failure, and CommandExecuted is raised
 * only when every step succeeded.
 */
using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Properties;
using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;

namespace Dratalix.CS.DaliGwDca
{
    public class CallResetDaliSystemCommand : CallGatewayFunctionCommandBase
    {
        /// <summary>
        /// Supplies the per-system device parameters that hold the stored project device ID and
        /// commissioning settings.
        /// </summary>
        private IDatabaseManager m_databaseManager;
        private IDaliAssignmentManager m_assignmentManager;
        private IDaliRealDeviceManager m_realDeviceManager;

        /// <summary>
        /// Raised only after the gateway reset and the write of the new project device ID have both
        /// succeeded.
        /// </summary>
        public event EventHandler<EventArgs> CommandExecuted;

        public CallResetDaliSystemCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDaliAssignmentManager _assignmentManager, IDaliRealDeviceManager _realDeviceManager)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));
            }
            if (_assignmentManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager)));
            }
            if (_realDeviceManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDeviceManager)));
            }

            m_databaseManager = _databaseManager;
            m_assignmentManager = _assignmentManager;
            m_realDeviceManager = _realDeviceManager;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        /// <summary>
        /// Writes the generated ID to the gateway first and stores it in the database only if the
        /// gateway reports no error, so the database never records an ID the gateway did not
        /// accept. The errors are returned so that Execute can choose between the success and
        /// failure message.
        /// </summary>
        private async System.Threading.Tasks.Task<CallGatewayFunctionErrors> CreateAndWriteProjectDeviceIdToGatewayAndDatabase()
        {
            UInt64 lProjectDeviceId = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();

            CallGatewayFunctionErrors apiCallErrors = await GatewayFunctionsDaliSystem.SetProjectDeviceId(lProjectDeviceId);
            if (!apiCallErrors.HasError)
            {
                WriteProjectDeviceIdToDatabase(lProjectDeviceId);
            }

            return apiCallErrors;
        }

        public override async void Execute(object _parameter)
        {
            if (ShowMessageBoxWarning() == MessageBoxResult.Yes)
            {
                // fDoReset means the user wants the reset. fConnectionError means the ID check
                // failed for a reason other than an ID mismatch.
                bool fDoReset = true;

                IDeviceParameterDaliSystem parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(GatewayFunctionsDaliSystem.DaliSystem);
                UInt64 lProjectDeviceId = parameterDaliSystem.ProjectDeviceId;

                bool fConnectionError = false;
                // The outcomes of this check are: with no error, the reset runs; with
                // InvalidProjectDeviceIdException, the user is asked again and the reset runs only
                // on Yes; with any other error, the reset is skipped and the failure message is
                // shown.
                CallGatewayFunctionErrors apiCallErrors = await GatewayFunctionsDaliSystem.CheckProjectDeviceIds(lProjectDeviceId);
                if (apiCallErrors.HasError)
                {
                    fConnectionError = true;
                    fDoReset = false;
                    // A mismatched ID is not counted as a connection failure, so declining here
                    // leaves both flags false and no failure message follows.
                    if ((apiCallErrors.ConnectionError != null) && (apiCallErrors.ConnectionError is InvalidProjectDeviceIdException))
                    {
                        fConnectionError = false;
                        if (ShowMessageBoxWarningInvalidProjectDeviceId() == MessageBoxResult.Yes)
                        {
                            fDoReset = true;
                        }
                    }
                }

                bool fResetSuccessful = false;
                if ((!fConnectionError) && fDoReset)
                {
                    CallGatewayFunctionResult resultReset = await GatewayFunctionsDaliSystem.ResetDaliSystem();
                    if (resultReset.Success)
                    {
                        // Once the gateway reset succeeds, the local cleanup runs in this order.
                        // It is not undone if writing the new project device ID fails afterwards.
                        m_assignmentManager.DeAssignAllDevices();
                        m_realDeviceManager.RemoveAllDaliRealDevices();
                        m_realDeviceManager.CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();
                        parameterDaliSystem.DaliCommissioning.ResetToDefault();
                        apiCallErrors = await CreateAndWriteProjectDeviceIdToGatewayAndDatabase();
                        if (!apiCallErrors.HasError)
                        {
                            fResetSuccessful = true;
                            ShowMessageBoxSuccess();
                            FireEventCommandExecuted();
                        }
                    }
                }

                // Worked cases: another check error gives true, so the failure message shows; a
                // declined mismatch gives false || (false && …), so nothing shows; a failed reset
                // or ID write gives false || (true && true), so the failure message shows; full
                // success gives false.
                if (fConnectionError || (fDoReset && (!fResetSuccessful)))
                {
                    ShowMessageBoxFailure();
                }
            }
        }

        private MessageBoxResult ShowMessageBoxFailure()
        {
            string sCaption = string.Format(Resources.sCaptionError, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Resources.sMessageCallDaliSystemResetFailure, sCaption, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private MessageBoxResult ShowMessageBoxSuccess()
        {
            string sCaption = string.Format(Resources.sCaptionInfo, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Resources.sMessageCallDaliSystemResetSuccess, sCaption, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private MessageBoxResult ShowMessageBoxWarning()
        {
            string sCaption = string.Format(Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Resources.sMessageCallDaliSystemResetWarningDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        private MessageBoxResult ShowMessageBoxWarningInvalidProjectDeviceId()
        {
            string sCaption = string.Format(Resources.sCaptionQuestion, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(Resources.sMessageCallDaliSystemResetWarningInvalidProjectDeviceIdDoProceed, sCaption, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        /// <summary>
        /// Public, so it can be called outside Execute, which raises CommandExecuted without any
        /// reset taking place.
        /// </summary>
        public void FireEventCommandExecuted()
        {
            EventArgs eventArgs = new EventArgs();
            CommandExecuted?.Invoke(this, eventArgs);
        }

        private void WriteProjectDeviceIdToDatabase(UInt64 _lProjectDeviceId)
        {
            IDeviceParameterDaliSystem parameterDaliSystem = m_databaseManager.DeviceParameters.GetDaliSystem(GatewayFunctionsDaliSystem.DaliSystem);
            parameterDaliSystem.ProjectDeviceId = _lProjectDeviceId;
        }
    }
}
