/*
 * Adapts a boolean delegate to a condition, optionally inverting its answer.
 */
using System;

namespace BehaviourTreeCore.Nodes
{
    public class CustomCondition : Condition
    {
        private readonly Func<bool> _condition;
        private readonly bool _negation;

        public CustomCondition(Func<bool> condition, bool negation)
        {
            _condition = condition;
            _negation = negation;
        }

        protected override bool Met()
        {
            // The delegate is called once per tick; with negation, a false answer becomes Success.
            return _negation ? !_condition.Invoke() : _condition.Invoke();
        }
    }
}
