/*
 * Ticks children in order and returns the first result that is not Success, giving Success when
 * all succeed or the list is empty.
 */
using AI;

namespace BehaviourTreeCore.Nodes
{
    public class SequenceNode : ControlNode
    {
        protected override BehaviourTreeStatus OnTick()
        {
            foreach (var child in Children)
            {
                var status = child.Tick();
                BehaviourTree?.LogDebug(child, status);

                // Example: children returning Success, Failure, Success stop at the second and
                // return Failure; the third is not ticked.
                if (status != BehaviourTreeStatus.Success)
                {
                    return status;
                }
            }

            return BehaviourTreeStatus.Success;
        }

        public override bool DebugMode()
        {
            return false;
        }
    }
}
