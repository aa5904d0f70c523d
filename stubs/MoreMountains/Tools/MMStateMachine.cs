// Stand-in for the MoreMountains.Tools state machine (current and previous state of a character).
namespace MoreMountains.Tools
{
    public class MMStateMachine<T> where T : struct, System.Enum
    {
        public T CurrentState { get; protected set; }
        public T PreviousState { get; protected set; }

        public virtual void ChangeState(T newState)
        {
            if (newState.Equals(CurrentState)) return;
            PreviousState = CurrentState;
            CurrentState = newState;
        }

        public virtual void RestorePreviousState()
        {
            CurrentState = PreviousState;
        }
    }
}
