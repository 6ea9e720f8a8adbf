using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers;
using static dlms_vers.Prot;

namespace dlms_vers_v3
{
    class ReleParameters
    {
        static bool АvailabilityChecked = false;
        static bool LoadReleAvailable = false;
        public static unsafe void CheckReleАvailability(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            АvailabilityChecked = false;
        }
    }
   
}
