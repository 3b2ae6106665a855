/*
 * Turns the error flags stored in the database's global device parameters into a single
 * EnumErrorState value for use by view models.
 */
using System;

using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public static class ViewModelsHelper
    {
        /// <summary>
        /// Throws when the manager is null. Otherwise it starts from NoError and ORs in one flag
        /// per active error. The DALI system 2 flag counts only when the configuration is
        /// DaliSystem1And2. Example: global false, system 1 true and system 2 true under a
        /// single-system configuration give ErrorDaliSystem1 alone.
        /// </summary>
        public static EnumErrorState GetErrorStateFromDatabase(IDatabaseManager _databaseManager)
        {
            if (_databaseManager== null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }

            EnumErrorState eErrorState = EnumErrorState.NoError;
            Boolean flagErrorStateGlobal = _databaseManager.DeviceParameters.Global.ErrorStateGlobal;
            Boolean flagErrorStateDaliSystem1 = _databaseManager.DeviceParameters.Global.ErrorStateDaliSystem1;

            Boolean flagErrorStateDaliSystem2 = false;
            if (_databaseManager.DeviceParameters.Global.DaliSystemConfiguration == EnumDaliSystemConfiguration.DaliSystem1And2)
            {
                flagErrorStateDaliSystem2 = _databaseManager.DeviceParameters.Global.ErrorStateDaliSystem2;
            }

            if (flagErrorStateGlobal)
            {
                eErrorState |= EnumErrorState.ErrorGlobal;
            }

            if (flagErrorStateDaliSystem1)
            {
                eErrorState |= EnumErrorState.ErrorDaliSystem1;
            }

            if (flagErrorStateDaliSystem2)
            {
                eErrorState |= EnumErrorState.ErrorDaliSystem2;
            }

            return (eErrorState);
        }
    }
}
