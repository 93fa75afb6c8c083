/*
 * Demonstrates a behaviour tree driving a guard. GuardTree builds one fallback whose branches
 * attack, rearm or patrol, and these branches read and write a GuardBoard that the Guard owns and
 * passes to the tree. Main runs five frames, setting EnemyVisible on the board before each Tick,
 * while a handler on the tick event prints the ammo count. The conditions and actions reach the
 * board through TryGetBlackboard each time they run.
 */
using System;
using BehaviourTreeCore;
using BehaviourTreeCore.Builders;

namespace Example
{
    public class GuardBoard : Blackboard
    {
        public bool EnemyVisible;
        public int Ammo = 1;
    }

    public class GuardTree : BehaviourTree
    {
        public GuardTree(GuardBoard board) : base(board)
        {
            // Branches are tried in order until one does not fail; the true argument negates
            // OutOfAmmo, so Attack needs ammo left while Rearm needs none.
            AddControl(new FallbackBuilder("Guard")
                .AddSequence(new SequenceBuilder("Attack").AddCondition(EnemyVisible).AddCondition(OutOfAmmo, true).AddAction(Shoot).Build())
                .AddSequence(new SequenceBuilder("Rearm").AddCondition(OutOfAmmo).AddAction(Reload).Build())
                .AddAction(Patrol)
                .Build());
        }

        private GuardBoard Board => TryGetBlackboard(out GuardBoard board) ? board : null;

        private bool EnemyVisible() => Board.EnemyVisible;
        private bool OutOfAmmo() => Board.Ammo == 0;

        private void Shoot()
        {
            Board.Ammo--;
            Console.WriteLine("  Shoot");
        }

        private void Reload()
        {
            Board.Ammo = 2;
            Console.WriteLine("  Reload");
        }

        private void Patrol() => Console.WriteLine("  Patrol");
    }

    public class Guard : IBehaviourTreeUser
    {
        public readonly GuardBoard Board = new GuardBoard();
        private readonly GuardTree tree;

        public Guard()
        {
            tree = new GuardTree(Board);
        }

        public BehaviourTree GetBehaviourTree() => tree;
    }

    public static class Program
    {
        public static void Main()
        {
            var guard = new Guard();
            var tree = guard.GetBehaviourTree();
            tree.OnBehaviourTreeTick += () => Console.WriteLine($"  ammo now {guard.Board.Ammo}");

            // With Ammo starting at 1, the frames give Patrol, Shoot (ammo 0), Reload (ammo 2),
            // Shoot (ammo 1), Patrol.
            bool[] enemyVisible = { false, true, true, true, false };
            for (var frame = 0; frame < enemyVisible.Length; frame++)
            {
                guard.Board.EnemyVisible = enemyVisible[frame];
                Console.WriteLine($"Frame {frame}: enemy visible {enemyVisible[frame]}, ammo {guard.Board.Ammo}");
                tree.Tick();
            }
        }
    }
}
