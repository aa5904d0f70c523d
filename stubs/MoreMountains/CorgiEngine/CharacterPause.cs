// Stand-in for the Corgi Engine's CharacterPause: the pause button pauses or resumes the game.
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public partial class CharacterPause : CharacterAbility
    {
        protected override void HandleInput()
        {
            if (AbilityPermitted && _inputManager.PauseButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
                GameManager.Instance.Pause();
        }
    }
}
