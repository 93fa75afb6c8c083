/*
 * Marks leaf nodes that perform work; subclasses must supply OnTick.
 */
using AI;

namespace BehaviourTreeCore.Nodes
{
    public abstract class Action : BehaviourNode
    {
        protected abstract override BehaviourTreeStatus OnTick();
    }
}
