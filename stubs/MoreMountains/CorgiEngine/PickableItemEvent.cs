// Stand-in for the Corgi Engine's PickableItemEvent (plain, runs the scripts).
namespace MoreMountains.CorgiEngine
{
    public struct PickableItemEvent
    {
        public PickableItemEvent(PickableItem pickedItem) { }
    }
}
