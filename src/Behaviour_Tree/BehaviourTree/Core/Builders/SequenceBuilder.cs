/*
 * Supplies a SequenceNode to the generic builder, so chained Add calls fill a sequence named at
 * construction.
 */
using BehaviourTreeCore.Nodes;

namespace BehaviourTreeCore.Builders
{
    public class SequenceBuilder : ControlNodeBuilder<SequenceNode>
    {
        protected override SequenceNode CreateNode()
        {
            return new SequenceNode();
        }

        public SequenceBuilder(string nodeName) : base(nodeName)
        {
        }
    }
}
