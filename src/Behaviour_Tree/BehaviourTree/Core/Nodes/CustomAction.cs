/*
 * Adapts a plain delegate to an action node: each tick invokes it and reports Success.
 */
using System;
using AI;
using UnityEngine;

namespace BehaviourTreeCore.Nodes
{
    public class CustomAction : Action
    {
        private readonly System.Action action;
        private string stackTrace;

        public CustomAction(System.Action action, string stackTrace)
        {
            this.action = action;
            this.stackTrace = stackTrace;
        }

        protected override BehaviourTreeStatus OnTick()
        {
            // Exceptions from the delegate propagate out of the tick.
            action.Invoke();

            if (BehaviourTree.debugLog && BehaviourTree.debugLogRuntimeAction)
            {
                Debug.LogError($"stackTrace={stackTrace}");
            }

            // Cleared on every tick, so a log request covers only the next action run.
            BehaviourTree.debugLogRuntimeAction = false;

            return BehaviourTreeStatus.Success;
        }
    }
}
