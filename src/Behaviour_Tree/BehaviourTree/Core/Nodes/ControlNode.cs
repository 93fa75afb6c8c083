/*
 * Base for nodes that own an ordered child list; subclasses decide in OnTick how child results
 * combine. Each Add method takes or wraps a node, makes this node its parent, names it and appends
 * it. Delegates become CustomCondition or CustomAction nodes named after the delegate's method.
 */
using System;
using System.Collections.Generic;
using AI;

namespace BehaviourTreeCore.Nodes
{
    public abstract class ControlNode : BehaviourNode
    {
        /// <summary>
        /// GetChildren hands out this same list, so changes by callers affect ticking. Duplicates
        /// are not checked.
        /// </summary>
        protected readonly List<BehaviourNode> Children = new List<BehaviourNode>();

        protected abstract override BehaviourTreeStatus OnTick();
        public abstract bool DebugMode();

        public List<BehaviourNode> GetChildren()
        {
            return Children;
        }
        
        public void AddSequence(SequenceNode sequenceNode)
        {
            AddChild(sequenceNode, sequenceNode.Name);
        }

        public void AddFallback(FallbackNode fallbackNode)
        {
            AddChild(fallbackNode, fallbackNode.Name);
        }

        public void AddCondition(Condition condition)
        {
            AddChild(condition, condition.Name);
        }

        public void AddCondition(Func<bool> condition, bool negation = false)
        {
            var customCondition = new CustomCondition(condition, negation);
            // Example: a negated delegate for a method IsDead gets the name Negation_IsDead.
            AddChild(customCondition, negation
                ? "Negation_" + condition.Method.Name
                : condition.Method.Name);
        }

        public void AddAction(Action action)
        {
            AddChild(action, action.Name);
        }

        public void AddAction(System.Action action)
        {
            string stackTrace = null;
            // The trace is taken at registration, so the CustomAction log shows where the action
            // was added, not where it ran.
            if (BehaviourTree.debugLog)
            {
                stackTrace = System.Environment.StackTrace;
            }

            var customAction = new CustomAction(action, stackTrace);
            AddChild(customAction, action.Method.Name);
        }

        private void AddChild(BehaviourNode child, string name = null)
        {
            // Parent is set first; a null tree copied from a parent not yet in a tree is resolved
            // later through the parent chain.
            child.Initialize(this);
            SetName(child, name);
            Children.Add(child);
        }


        private void SetName(BehaviourNode node, string name)
        {
            // A null name, such as from an unnamed node, becomes the runtime type name.
            node.Name = name ?? node.GetType().Name;
        }
    }
}
