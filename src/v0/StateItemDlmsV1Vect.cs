using TPO;
using TPO.State;

namespace v0
{
    /// <summary>
    /// Векторная диаграмма: тот же пункт, что у CE308 IEC (v2.StateVectItem)
    /// </summary>
    class StateItemDlmsV1Vect
    {
        public static StateItem GetItem(int idItem)
        {
            // Any change to v2.StateVectItem changes this item too.
            return v2.StateVectItem.GetItem(idItem);
        }
    }
}
