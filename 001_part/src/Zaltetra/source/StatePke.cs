using System;
using TPO.Config;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    class StatePke
    {

        private static String SecToDT(UInt64 sec)
        {
            UInt64 i;
            i = sec / 3600;
            return (String.Format("{0}:{1:D2}:{2:D2}", i, (sec - i * 3600) / 60, sec - (sec / 60) * 60));
        }


    }
}
