/*
 * Records the type and ID of one gateway function call as plain integers set once in the
 * constructor; GatewayFunctionsBase reports them in its events and error messages.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class FunctionCall : IFunctionCall
    {
        private int             m_nFunctionType;
        private int             m_nFunctionId;
        #region Properties
        public int FunctionId
        {
            get { return m_nFunctionId; }
        }
        public int FunctionType
        {
            get { return m_nFunctionType; }
        }
        #endregion
        #region Constructors
        public FunctionCall(int _nFunctionType, int _nFunctionId)
        {
            m_nFunctionType = _nFunctionType;
            m_nFunctionId = _nFunctionId;
        }
        #endregion
    }
}
