// Stand-in for the Corgi Engine's CharacterButtonActivation: lets the player use button zones and action pickups.
namespace MoreMountains.CorgiEngine
{
    public partial class CharacterButtonActivation : CharacterAbility
    {
        public bool InButtonActivatedZone { get; set; }
        public PickableItem PickableItemZone { get; set; }
    }
}
