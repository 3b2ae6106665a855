/*
 * Reports a corrupt parameter in the ETS database. The constructor builds the full text once from
 * the parameter id and the owning module's id. The overridden Message then returns that stored
 * text, so the base Exception is given no message of its own.
 */
using Dratalix.Knx.Ets.Sdk.Project;
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    //
    // A parameter in the ETS database is corrupt.
    //
    public class EtsDatabaseParameterExcpetion : Exception
    {
        #region Definitions.
        public const string sFORMAT_ETS_DATABASE_PARAMETER_CORRUPT = "ETS database parameter corrupt. [Parameter id: '{0}'; Module id: '{1}']";
        #endregion

        #region Member variables.
        private string m_sMessage;
        #endregion

        #region Properties.
        public override string Message
        {
            get
            {
                return this.m_sMessage;
            }
        }
        #endregion

        #region Constructors / destructor.
        public EtsDatabaseParameterExcpetion(uint _nParaId, IModuleInstance _moduleInstance = null)
        {
            // Without a module instance the literal text null is shown, so id 12 with no module
            // yields "...[Parameter id: '12'; Module id: 'null']".
            string sModuleId = "null";
            if (_moduleInstance != null)
            {
                sModuleId = _moduleInstance.Id;
            }
            this.m_sMessage = string.Format(sFORMAT_ETS_DATABASE_PARAMETER_CORRUPT, _nParaId, sModuleId);
        }
        #endregion
    }
}
