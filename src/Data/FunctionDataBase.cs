namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    ///  The Base class of data payload.
    /// </summary>
    public abstract class FunctionDataBase : RawDataBase
    {
        /// <summary>
        /// The expected size of the raw data.
        /// </summary>
        protected const int nSIZEOF_RAW_DATA = 4;
        
        private bool m_fIsValid;
        private byte m_bExpectedFunction;
        private byte m_bFunction;

        /// <summary>
        /// Gets a value indicating whether the function data is valid.
        /// </summary>
        /// <returns>
        /// <i>true</i> if the function data is valid, <i>false</i> otherwise.
        /// </returns>
        public bool IsValid { get => m_fIsValid; }

        /// <summary>
        /// Gets the expected <see cref="FunctionDataBase.Function" />.
        /// </summary>
        /// <returns>The expected <see cref="FunctionDataBase.Function" />.</returns>
        public byte ExpectedFunction { get => m_bExpectedFunction; }

        /// <summary>
        /// Gets the function of the function data.
        /// </summary>
        /// <returns>The actual function property of the function data.</returns>
        public byte Function { get => m_bFunction; }

        /// <summary>
        /// Initializes a new instance of the FunctionDataBase class.
        /// </summary>
        /// <param name="_baRawData">the raw data.</param>
        /// <param name="_bExpectedFunction">the expected function that should be handled in the subclass.</param>
        public FunctionDataBase(byte[] _baRawData, byte _bExpectedFunction) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bExpectedFunction = _bExpectedFunction;

            m_bFunction = RawData[0];

            m_fIsValid = false;
            if (Function == m_bExpectedFunction)
            {
                m_fIsValid = true; 
            }
        }
    }
}
