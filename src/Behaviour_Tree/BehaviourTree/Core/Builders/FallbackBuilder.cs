/*
 * Supplies a FallbackNode to the generic builder, so chained Add calls fill a fallback named at
 * construction.
 */
using BehaviourTreeCore.Nodes;

namespace BehaviourTreeCore.Builders
{
    public class FallbackBuilder : ControlNodeBuilder<FallbackNode>
    {
        protected override FallbackNode CreateNode()
        {
            return new FallbackNode();
        }

        public FallbackBuilder(string nodeName) : base(nodeName)
        {
        }
    }
}
