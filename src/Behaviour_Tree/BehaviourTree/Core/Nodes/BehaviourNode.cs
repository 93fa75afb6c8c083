/*
 * Base for every node: Tick runs the subclass's OnTick, stores the result in CurrentStatus and
 * returns it, with optional error-level logging. Initialize links a node to its parent or directly
 * to a tree, and the tree is resolved lazily through the parent chain.
 */
using AI;
using UnityEngine;

namespace BehaviourTreeCore.Nodes
{
    public abstract class BehaviourNode
    {
        private string stackTrace = null;

        protected abstract BehaviourTreeStatus OnTick();
        public string Name { get; set; }
        private BehaviourTree behaviourTree;
        /// <summary>
        /// When no tree was stored, walks up parents, so a child attached to a control node before
        /// that node joined a tree still finds the tree later.
        /// </summary>
        public BehaviourTree BehaviourTree { get => behaviourTree ?? Parent?.BehaviourTree; private set => behaviourTree = value; }
        public BehaviourNode Parent { get; private set; }
        public BehaviourTreeStatus CurrentStatus { get; private set; }

        public int GetDepth()
        {
            // Counts parent links: a child of a top-level sequence has depth 1.
            return Parent == null ? 0 : Parent.GetDepth() + 1;
        }

        public void Initialize(BehaviourNode parent)
        {
            if (BehaviourTree.debugLog)
            {
                // Recorded only for nodes attached to a parent; the tree overload leaves it null.
                stackTrace = System.Environment.StackTrace;
            }

            Parent = parent;
            BehaviourTree = parent.BehaviourTree;
        }

        public void Initialize(BehaviourTree behaviourTree)
        {
            BehaviourTree = behaviourTree;
        }


        public BehaviourTreeStatus Tick()
        {
            CurrentStatus = OnTick();


            if (BehaviourTree.debugLog && BehaviourTree.debugLogRuntimeOnTickBehaviorNode)
            {
                Debug.LogError($"this.GetType() = {this.GetType()} Name={this.Name} StackTrace={this.stackTrace}");
            }

            // Cleared after every tick, so one request logs at most one node.
            BehaviourTree.debugLogRuntimeOnTickBehaviorNode = false;
            return CurrentStatus;
        }
    }
}
