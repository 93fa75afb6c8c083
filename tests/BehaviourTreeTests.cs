/*
 * Unit tests for the behaviour tree library. Each test builds a small tree with GameTree and the
 * builders, ticks it, and checks child statuses, which delegates ran, node names, parents and
 * depths, blackboard type lookups, or what debug logging writes to the console. Flag and Step are
 * test nodes whose result the test sets, and Capture redirects a console stream so that logged
 * text can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AI;
using BehaviourTreeCore.Builders;
using BehaviourTreeCore.Nodes;
using Xunit;

// The debug flags are static and the console is process-wide: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BehaviourTreeCore.Tests
{
    public class Board : Blackboard
    {
    }

    public class OtherBoard : Blackboard
    {
    }

    public class GameTree : BehaviourTree
    {
        /// <summary>
        /// Children are added in the order condition, control, action, which fixes the order the
        /// tree ticks them; tests pass a null board where nothing reads it.
        /// </summary>
        public GameTree(Blackboard board, ControlNode control, Condition condition = null, Nodes.Action action = null)
            : base(board)
        {
            if (condition != null) AddCondition(condition);
            AddControl(control);
            if (action != null) AddAction(action);
        }
    }

    public class Flag : Condition
    {
        public bool Value;

        protected override bool Met()
        {
            return Value;
        }
    }

    public class Step : Nodes.Action
    {
        /// <summary>
        /// Result is returned from every tick and Ticks counts the ticks, so a test can choose a
        /// status and check whether the step ran.
        /// </summary>
        public BehaviourTreeStatus Result = BehaviourTreeStatus.Success;
        public int Ticks;

        protected override BehaviourTreeStatus OnTick()
        {
            Ticks++;
            return Result;
        }
    }

    public class DebugSequence : SequenceNode
    {
        /// <summary>
        /// Turning DebugMode on makes the sequence write each child's depth, name and status to
        /// standard output, as DebugModeNodeLogsChildStatuses checks.
        /// </summary>
        public override bool DebugMode()
        {
            return true;
        }
    }

    public class BehaviourTreeTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with an empty
        /// list recording the Walk and Jump calls in order.
        /// </summary>
        private readonly List<string> seen = new List<string>();

        private bool IsReady() => true;
        private bool IsBlocked() => false;
        private void Walk() => seen.Add("Walk");
        private void Jump() => seen.Add("Jump");

        [Fact]
        public void TreeTicksTopLevelNodesUntilOneDoesNotFail()
        {
            var running = new Step { Result = BehaviourTreeStatus.Running };
            var last = new Step();
            // The unset Flag fails, so the tree moves on to root, whose running step makes root
            // Running; the tree stops there and never ticks last.
            var tree = new GameTree(null, new SequenceBuilder("root").AddAction(running).Build(), new Flag(), last);
            var raised = 0;
            tree.OnBehaviourTreeTick += () => raised++;

            tree.Tick();

            Assert.Equal(new[] { "Flag", "root", "Step" }, tree.Children.Select(c => c.Name));
            Assert.Equal(BehaviourTreeStatus.Failure, tree.Children[0].CurrentStatus);
            Assert.Equal(1, running.Ticks);
            Assert.Equal(0, last.Ticks);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void SequenceSucceedsWhenAllChildrenSucceed()
        {
            var root = new SequenceBuilder("root").AddCondition(IsReady).AddAction(Walk).AddAction(Jump).Build();
            new GameTree(null, root).Tick();

            Assert.Equal(new[] { "Walk", "Jump" }, seen);
            Assert.Equal(BehaviourTreeStatus.Success, root.CurrentStatus);
        }

        [Fact]
        public void SequenceStopsAtRunningChild()
        {
            var running = new Step { Result = BehaviourTreeStatus.Running };
            var root = new SequenceBuilder("root").AddAction(running).AddAction(Walk).Build();
            new GameTree(null, root).Tick();

            Assert.Empty(seen);
            Assert.Equal(BehaviourTreeStatus.Running, root.CurrentStatus);
        }

        [Fact]
        public void FallbackReturnsFirstChildThatDoesNotFail()
        {
            // The negated IsReady fails, so Walk runs and succeeds, and Jump is never reached.
            var root = new FallbackBuilder("root").AddCondition(IsReady, true).AddAction(Walk).AddAction(Jump).Build();
            new GameTree(null, root).Tick();

            Assert.Equal(new[] { "Walk" }, seen);
            Assert.Equal(BehaviourTreeStatus.Success, root.CurrentStatus);
        }

        [Fact]
        public void FallbackFailsWhenAllChildrenFail()
        {
            var root = new FallbackBuilder("root").AddCondition(new Flag()).AddCondition(IsBlocked).Build();
            new GameTree(null, root).Tick();

            Assert.Equal(BehaviourTreeStatus.Failure, root.CurrentStatus);
        }

        [Fact]
        public void BuildersNameNodesAndLinkParents()
        {
            var inner = new SequenceBuilder("inner").AddCondition(IsReady).AddCondition(IsBlocked, true).AddAction(Walk).Build();
            var root = new FallbackBuilder("root").AddSequence(inner).AddFallback(new FallbackBuilder("empty").Build()).Build();

            Assert.Equal(new[] { "inner", "empty" }, root.GetChildren().Select(c => c.Name));
            // Delegate method names become node names, and a negated condition gets the Negation_
            // prefix.
            Assert.Equal(new[] { "IsReady", "Negation_IsBlocked", "Walk" }, inner.GetChildren().Select(c => c.Name));
            Assert.Same(inner, inner.GetChildren()[2].Parent);
            // Walk sits under inner, which sits under root, so with root at depth 0 Walk's depth
            // is 2.
            Assert.Equal(2, inner.GetChildren()[2].GetDepth());
        }

        [Fact]
        public void TryGetBlackboardChecksTheBoardType()
        {
            var board = new Board();
            var tree = new GameTree(board, new SequenceBuilder("root").Build());

            Assert.True(tree.TryGetBlackboard(out Board found));
            Assert.Same(board, found);
            // A board of a different Blackboard subclass, or no board at all, makes
            // TryGetBlackboard return false and set the out value to null.
            Assert.False(tree.TryGetBlackboard(out OtherBoard other));
            Assert.Null(other);
            Assert.False(new GameTree(null, new SequenceBuilder("root").Build()).TryGetBlackboard(out Board none));
            Assert.Null(none);
        }

        /// <summary>
        /// Swaps standard error or standard output for a StringWriter while run executes and
        /// restores the old writer in finally, so an exception inside run cannot leave the console
        /// redirected for later tests.
        /// </summary>
        private static string Capture(bool error, System.Action run)
        {
            var writer = new StringWriter();
            var old = error ? Console.Error : Console.Out;
            if (error) Console.SetError(writer); else Console.SetOut(writer);
            try
            {
                run();
            }
            finally
            {
                if (error) Console.SetError(old); else Console.SetOut(old);
            }

            return writer.ToString();
        }

        [Fact]
        public void DebugModeNodeLogsChildStatuses()
        {
            var inner = new DebugSequence { Name = "inner" };
            inner.AddAction(Walk);
            var root = new DebugSequence();
            root.AddSequence(inner);
            var tree = new GameTree(null, root);

            var output = Capture(false, tree.Tick);

            Assert.Contains(" Depth : 1 Name : inner status - Success", output);
            Assert.Contains(" Depth : 2 Name : Walk status - Success", output);
        }

        [Fact]
        public void StockNodesLogNothing()
        {
            var tree = new GameTree(null, new SequenceBuilder("root").AddSequence(new SequenceBuilder("inner").AddAction(Walk).Build()).Build());

            // Nodes from SequenceBuilder leave DebugMode off, so a tick writes nothing to standard
            // output.
            Assert.Equal("", Capture(false, tree.Tick));
        }

        [Fact]
        public void DebugFlagsReportStackTraceOnce()
        {
            BehaviourTree.debugLog = true;
            try
            {
                var tree = new GameTree(null, new SequenceBuilder("root").AddAction(Walk).Build());
                BehaviourTree.debugLogRuntimeOnTickBehaviorNode = true;
                BehaviourTree.debugLogRuntimeAction = true;

                // Both ticks are captured from standard error; the first must hold two stack
                // traces that each name this test method, and the second must be empty, so the
                // traces appear on the first tick only.
                var first = Capture(true, tree.Tick);
                var second = Capture(true, tree.Tick);

                Assert.Contains("this.GetType() = BehaviourTreeCore.Nodes.CustomAction Name=Walk StackTrace=", first);
                Assert.Contains("stackTrace=", first);
                // Splitting on the method name gives one more piece than there are occurrences, so
                // subtracting one counts them.
                Assert.Equal(2, first.Split(nameof(DebugFlagsReportStackTraceOnce)).Length - 1);
                Assert.Equal("", second);
            }
            finally
            {
                // The flags are static, so they are cleared even when an assertion fails, keeping
                // later tests silent.
                BehaviourTree.debugLog = false;
                BehaviourTree.debugLogRuntimeOnTickBehaviorNode = false;
                BehaviourTree.debugLogRuntimeAction = false;
            }
        }
    }
}
