/*
 * Returns a state section's item by id, cast to StateItem.
 */
namespace TPO.State
{
    public partial class StateSection
    {
        public StateItem GetStateItem(int StateID)
        {
            return (StateItem)GetItem(StateID);
        }
    }
}
