/*
 * Ticks children in order and returns the first result that is not Failure, giving Failure only if
 * all children fail or none exist.
 */
using AI;

namespace BehaviourTreeCore.Nodes
{
    public class FallbackNode : ControlNode
    {
        protected override BehaviourTreeStatus OnTick()
        {
            foreach (var child in Children)
            {
                var status = child.Tick();
                BehaviourTree?.LogDebug(child, status);

                // Example: children returning Failure, Running, Success stop at the second and
                // return Running; the third is not ticked.
                if (status != BehaviourTreeStatus.Failure)
                {
                    return status;
                }
            }

            return BehaviourTreeStatus.Failure;
        }

        public override bool DebugMode()
        {
            return false;
        }
    }
}
