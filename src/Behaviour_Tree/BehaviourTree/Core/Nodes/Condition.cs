/*
 * Turns the boolean answer of Met into a tick result: Success when true, Failure otherwise.
 */
using AI;

namespace BehaviourTreeCore.Nodes
{
    public abstract class Condition : BehaviourNode
    {
        protected abstract bool Met();

        protected override BehaviourTreeStatus OnTick()
        {
            if (!Met())
            {
                return BehaviourTreeStatus.Failure;
            }

            return BehaviourTreeStatus.Success;
        }
    }
}
