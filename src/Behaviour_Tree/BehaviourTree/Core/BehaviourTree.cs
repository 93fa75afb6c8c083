/*
 * Holds the top-level nodes of a tree, lets subclasses register them at construction, and ticks
 * them in order until one does not fail. Nodes added here get this tree through Initialize, and
 * nested nodes reach it through their parents, which lets them call LogDebug and TryGetBlackboard.
 * An optional blackboard is given once at construction. The static debug flags are shared by every
 * tree and every node, and node and action ticks read and clear two of them.
 */
using System.Collections.Generic;
using BehaviourTreeCore.Nodes;
using UnityEngine;

namespace BehaviourTreeCore
{
    public abstract class BehaviourTree
    {
        /// <summary>
        /// Top-level nodes in registration order; Tick walks them front to back.
        /// </summary>
        public List<BehaviourNode> Children { get; private set; }
        /// <summary>
        /// Stays null when the parameterless constructor is used, so TryGetBlackboard then reports
        /// false.
        /// </summary>
        private readonly Blackboard _blackboard;
        public event System.Action OnBehaviourTreeTick;

        /// <summary>
        /// Process-wide switch: when set, nodes attached to a parent and delegate actions record a
        /// stack trace at attach time.
        /// </summary>
        public static bool debugLog;
        /// <summary>
        /// One-shot request: the next CustomAction tick logs its recorded trace, then clears this
        /// flag.
        /// </summary>
        public static bool debugLogRuntimeAction;
        /// <summary>
        /// One-shot request: the next tick of any node logs its type, name and trace, then clears
        /// this flag.
        /// </summary>
        public static bool debugLogRuntimeOnTickBehaviorNode;

        /// <summary>
        /// Runs before a derived constructor body, so Children exists when the subclass starts
        /// adding nodes.
        /// </summary>
        protected BehaviourTree()
        {
            InitializeBehaviourTree();
        }

        protected BehaviourTree(Blackboard blackboard)
        {
            _blackboard = blackboard;
            InitializeBehaviourTree();
        }

        private void InitializeBehaviourTree()
        {
            Children = new List<BehaviourNode>();
            SubscribeToDebugger();
        }

        protected void AddControl(ControlNode controlNode)
        {
            AddChild(controlNode);
        }

        protected void AddCondition(Condition condition)
        {
            AddChild(condition);
        }

        protected void AddAction(Action action)
        {
            AddChild(action);
        }

        /// <summary>
        /// Uses the tree overload of Initialize, so the node keeps no parent and GetDepth gives 0;
        /// a name set beforehand, such as by a builder, is kept.
        /// </summary>
        private void AddChild(BehaviourNode behaviourNode)
        {
            behaviourNode.Initialize(this);
            behaviourNode.Name = behaviourNode.Name ?? behaviourNode.GetType().Name;
            Children.Add(behaviourNode);
        }

        public bool TryGetBlackboard<T>(out T board) where T : Blackboard
        {
            board = null;
            // A null blackboard or one of another type fails the pattern, leaving board null.
            if (_blackboard is T blackboard)
            {
                board = blackboard;
                return true;
            }

            return false;
        }

        public void Tick()
        {
            foreach (var child in Children)
            {
                // Acts like a fallback: it stops at the first child returning Success or Running.
                // Example: children returning Failure, Running, Success tick only the first two.
                // Unlike the control nodes, it logs nothing per child.
                if (child.Tick() != AI.BehaviourTreeStatus.Failure) break;
            }

            // Raised even when every child failed or there are no children.
            OnBehaviourTreeTick?.Invoke();
        }

        private void SubscribeToDebugger()
        {
        }

        public void LogDebug(BehaviourNode node, AI.BehaviourTreeStatus status)
        {
            // Output is opt-in per control node: the node itself if it is a control node,
            // otherwise its parent.
            if (!IsDebugModeEnable(node)) return;
            // Falls back to the node's ToString when it has no name.
            var message = node.Name != null ? $" Depth : {node.GetDepth()} Name : {node.Name} status - {status}" : $" Depth : {node.GetDepth()} Name : {node} status - {status}";
            Debug.Log(message);
        }

        private bool IsDebugModeEnable(BehaviourNode node)
        {
            var controlNode = node as ControlNode;
            if (controlNode != null) return controlNode.DebugMode();
            // A top-level leaf has no parent, so it yields false here.
            return (node.Parent as ControlNode)?.DebugMode() == true;
        }
    }
}
