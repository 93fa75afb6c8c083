/*
 * Wraps one control node for fluent construction: each Add call forwards to the node and returns
 * the builder so calls can be chained. The node is made lazily through the derived CreateNode on
 * first use, and Build stamps the builder's name on it and returns it.
 */
using System;
using BehaviourTreeCore.Nodes;

namespace BehaviourTreeCore.Builders
{
    public abstract class ControlNodeBuilder<T> where T : ControlNode
    {
        private T node;
        private readonly string nodeName;

        /// <summary>
        /// Creates the node on first access only; later calls reuse it, so Build after more Adds
        /// returns the same, further-grown instance.
        /// </summary>
        private T Node => node ?? (node = CreateNode());

        protected ControlNodeBuilder(string nodeName)
        {
            this.nodeName = nodeName;
        }

        protected abstract T CreateNode();

        public ControlNodeBuilder<T> AddSequence(SequenceNode sequence)
        {
            Node.AddSequence(sequence);
            return this;
        }

        public ControlNodeBuilder<T> AddFallback(FallbackNode fallback)
        {
            Node.AddFallback(fallback);
            return this;
        }

        public ControlNodeBuilder<T> AddCondition(Condition condition)
        {
            Node.AddCondition(condition);
            return this;
        }

        public ControlNodeBuilder<T> AddCondition(Func<bool> condition, bool negation = false)
        {
            Node.AddCondition(condition, negation);
            return this;
        }

        public ControlNodeBuilder<T> AddAction(Nodes.Action action)
        {
            Node.AddAction(action);
            return this;
        }

        public ControlNodeBuilder<T> AddAction(System.Action action)
        {
            Node.AddAction(action);
            return this;
        }

        public T Build()
        {
            // Overwrites any earlier name; a null nodeName stays null, so a parent's AddSequence
            // or AddFallback then names the child after its type.
            Node.Name = nodeName;
            return Node;
        }
    }
}
