using ce308;

namespace v2
{
    partial class CListsJkiPatameters
    {
        private unsafe static void GetJKIType(bool* isU0, bool* isN2)
        {
            *((sbyte*) isU0) = 0;
            *((sbyte*) isN2) = 0;
            ce308.Prot.dll.Read("SCSD_()");
            ce308.Prot.dll.Info.Skop = new CSSD(ce308.Prot.dll.valuesArr[0]);
            int num1 = ce308.Prot.dll.Info.Skop.V0;
            if (((num1 == 15) && (ce308.Prot.dll.Info.Skop.V1 >= 1)) || (num1 > 15))
            {
                *((sbyte*) isU0) = 1;
                ce308.Prot.dll.Read("COMPL()");
                if ((int.Parse(ce308.Prot.dll.valuesArr[0]) & 0x100) == 0)
                {
                    *((sbyte*) isU0) = 0;
                }
            }
            *((sbyte*) isN2) = 0;
        }
    }
}
