using ce308.AlgProt;
using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    class CGeneralParametr
    {
        private static bool IsUTF7String(string writeValue)
        {
            for (int i = 0; i < writeValue.Length; i++)
            {
                if (writeValue[i] < ' ' || writeValue[i] > '\x007f' || writeValue[i] == '"' || writeValue[i] == '(' || writeValue[i] == ')' || writeValue[i] == '/')
                    return false;
            }
            return true;
        }
    }
}
