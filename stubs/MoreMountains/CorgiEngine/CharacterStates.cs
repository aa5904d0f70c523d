// Stand-in for the Corgi Engine's character states, with the game's own movement states.
namespace MoreMountains.CorgiEngine
{
    public class CharacterStates
    {
        public enum CharacterConditions { Normal, ControlledMovement, Frozen, Paused, Dead, Stunned, FreshRevive }

        public enum MovementStates
        {
            Null, Idle, Walking, Falling, Jumping, Crouching, Crawling, Gripping, LadderClimbing,
            Rolling, Hit, Attacking, Blocking, Ability1, Ability2, Ability3, Ability4, Ability5
        }
    }
}
