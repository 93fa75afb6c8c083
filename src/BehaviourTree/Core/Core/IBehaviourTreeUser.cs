/*
 * Defines a contract for objects that can hand out their behaviour tree.
 */
namespace BehaviourTreeCore
{
    public interface IBehaviourTreeUser
    {
        BehaviourTree GetBehaviourTree();
    }
}
