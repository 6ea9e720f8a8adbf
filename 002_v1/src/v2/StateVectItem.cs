namespace v2
{
    class StateVectItem
    {
    }
}
