/*
 * Lists the three results that a node tick reports: Running, Success, Failure.
 */
namespace AI
{
    public enum BehaviourTreeStatus { Running, Success, Failure };
}
