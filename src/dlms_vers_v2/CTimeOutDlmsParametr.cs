/*
 * Gives this partial class an explicit parameterless constructor that does nothing.
 */
namespace dlms_vers_v2
{
    partial class CTimeOutDlmsParametr
    {
        public CTimeOutDlmsParametr()
        {
        }
    }
}
