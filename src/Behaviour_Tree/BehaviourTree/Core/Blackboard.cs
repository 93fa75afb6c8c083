/*
 * Serves as an empty base for data reached through TryGetBlackboard.
 */
namespace BehaviourTreeCore
{
    public class Blackboard
    {
    }
}
