namespace Dratalix.CS.Extensions
{
    public static class StringExtension
    {
        //! Cuts the text to at most _nMaxLength characters.
        public static string Truncate(this string _sValue, int _nMaxLength)
        {
            if (_sValue == null || _sValue.Length <= _nMaxLength)
            {
                return _sValue;
            }
            return _sValue.Substring(0, _nMaxLength);
        }
    }
}
