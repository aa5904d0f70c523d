// Stand-in for the Corgi Engine's PickableItemEvent (plain, runs the scripts).
namespace MoreMountains.CorgiEngine
{
    public struct PickableItemEvent
    {
        public PickableItem PickedItem;

        public PickableItemEvent(PickableItem pickedItem)
        {
            PickedItem = pickedItem;
        }
    }
}
