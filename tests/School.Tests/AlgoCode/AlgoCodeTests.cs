/*
 * Tests the block-code tools in two ways. Run parses a code string into a node tree with a fixed
 * set of node builders, executes it and returns the console lines stamped with engine time. Scene
 * builds the code editor scene and returns its AlgoCodeView, and Shape and Node read its nested
 * blocks back as text. Capture points Console output at a Log, so anything a node prints after
 * that is collected. Each test resets the engine loop first, because the scene, clock and console
 * are shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Example;
using TalreLin.School.Activities.AlgoBot_Sandbox;
using TalreLin.School.Core.Tools.AlgoCode;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;
using TalreLin.School.Core.Tools.AlgoCode.Views;
using TalreLin.School.Core.Tools.AlgoCode.Views.Definition;
using UnityEngine;
using UnityEngine.UI;
using valrovia.Expressions;
using Xunit;

namespace School.Tests.AlgoCode
{
    public class AlgoCodeTests
    {
        // Records each logged line with the virtual second it was written at.
        private class Log : TextWriter
        {
            /// <summary>
            /// Lines are kept in the order they were written, and the assertions compare them by
            /// position.
            /// </summary>
            public readonly List<string> Lines = new List<string>();
            public override Encoding Encoding => Encoding.UTF8;
            /// <summary>
            /// Each line is prefixed with engine time rounded to whole seconds: a DebugLog at start
            /// reads "0 solo", and one after Delay(1) reads "1 late".
            /// </summary>
            public override void WriteLine(string value) => Lines.Add(Math.Round(Time.time) + " " + value);
        }

        /// <summary>
        /// Console.Out stays on the returned Log until the next capture, so each capture starts
        /// with an empty list.
        /// </summary>
        private static Log Capture()
        {
            var log = new Log();
            Console.SetOut(log);
            return log;
        }

        // Builds and runs the code with a context where Even(n) checks n and Flip() alternates true, false...
        private static List<string> Run(string code)
        {
            var context = new EvaluationContext();
            bool flip = false;
            // Even evaluates its first argument in the context and tests its parity, so Even(3)
            // gives false. Any other function name flips the shared flag and returns it, so
            // Repeat(4, If(Flip(), ...)) sees true, false, true, false and runs its body twice.
            context.InvokeFunction += (name, args, ctx) =>
                name == "Even" ? Convert.ToInt64(args[0].Evaluate(ctx)) % 2 == 0 : (object)(flip = !flip);
            // Only these five builders are registered, so a name with no builder, such as Jump,
            // makes the build throw KeyNotFoundException.
            var library = new AlgoNodeBuilderLibrary
            {
                new IfNodeBuilder(), new RepeatNodeBuilder(), new SequenceNodeBuilder(), new DebugLogNodeBuilder(), new DelayNodeBuilder()
            };
            SequenceNode node = new AlgoBuilder(new Expression(code), library, context).Build();
            Log log = Capture();
            // Execute is started without awaiting it; RunUntilIdle then lets the pending work,
            // delays included, finish before the lines are returned.
            node.Execute().Forget();
            EngineLoop.RunUntilIdle();
            return log.Lines;
        }

        // The scene run as the program does, so Test's async Start ends before the test (xunit waits for it).
        private static AlgoCodeView Scene()
        {
            // Each call gets a new persistent folder, so data saved by an earlier scene is not
            // loaded into this one.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "algocode-" + Guid.NewGuid()));
            AlgoCodeScene.Build();
            EngineLoop.RunUntilIdle();
            // The editor's code view is the component on the object named Code.
            return GameObject.Find("Code").GetComponent<AlgoCodeView>();
        }

        // The blocks in a slot: token (image: sprite), then (parameters | actions) of actions.
        private static string Shape(Transform slot) =>
            string.Join(" ", slot.Cast<Transform>().Select(t => t.GetComponent<AlgoCodeNodeView>()).Where(v => v).Select(Node));

        /// <summary>
        /// The checks run in a fixed order: set-variable first, then composite, then plain action.
        /// A view matching none of them is printed as its label alone. For example, a Repeat block
        /// with parameter 3 holding a Delay(1) action renders as Repeat(3 | Delay(1)), and each
        /// slot is rendered recursively through Shape.
        /// </summary>
        private static string Node(AlgoCodeNodeView view)
        {
            // A view that is neither a token displayer nor an AlgoCodeOperandImage fails this
            // cast.
            string text = view is IAlgoCodeTokenDisplayer d ? d.TokenText : ((AlgoCodeOperandImage)view).Image.name;
            if (view is AlgoCodeSetVariableView set)
                return text + "(" + Shape(set.transform.Find("Variable")) + " = " + Shape(set.ParameterContainer) + ")";
            if (view is AlgoCodeActionCompositeView block)
                return text + "(" + Shape(block.ParameterContainer) + " | " + Shape(block.ActionContainer) + ")";
            return view is AlgoCodeActionView action ? text + "(" + Shape(action.ParameterContainer) + ")" : text;
        }

        [Fact]
        public void TestStartRunsTheParsedSampleThenTheBuiltOne()
        {
            EngineLoop.Reset();
            Log log = Capture();
            new GameObject("Test").AddComponent<Test>();
            EngineLoop.RunUntilIdle();

            // The first eleven lines are fixed in both text and timing; everything after them is
            // repeat output logged at second 8.
            Assert.Equal(new[] { "2 Two seconds later", "2 1", "3 2", "3 3", "3 4", "4 3", "4 4", "5 3", "5 4", "6 First instruction", "8 Second instruction" },
                log.Lines.Take(11));
            string[] repeats = log.Lines.Skip(11).ToArray();
            Assert.All(repeats, l => Assert.StartsWith("8 repeat", l));
            Assert.Equal(4, repeats.Count(l => l == "8 repeat"));
            Assert.Equal(4, repeats.Count(l => l == "8 repeat2"));
            // repeat3 and repeat4 are not given a fixed count; they only have to appear equally
            // often.
            Assert.Equal(repeats.Count(l => l == "8 repeat3"), repeats.Count(l => l == "8 repeat4"));
        }

        [Fact]
        public void CodeIsRenderedAsNestedBlocksOnStartAndOnSetCode()
        {
            EngineLoop.Reset();
            AlgoCodeView view = Scene();
            // The starting program renders Move's operand by its sprite name, and the If block
            // sits inside Repeat.
            Assert.Equal("Move(arrow-up) Repeat(3 | Move(arrow-up) If(Even(2) | DebugLog(turn)) Delay(1)) DebugLog(done)", Shape(view.ActionContainer));
            Assert.Equal(Color.green, view.GetComponentInChildren<AlgoCodeOperandImage>().Color);

            var created = new List<string>();
            int refreshed = 0;
            view.OnRefreshed += v => refreshed++;
            // The leading newline and tab in the code are accepted. The callback records the
            // created views in order: the code view itself, then the action, then its value.
            view.SetCode("Sequence(\n\tDebugLog('hi'))", (node, nodeView) => created.Add(nodeView.name));
            // One frame is stepped before the blocks and the refresh count are read; OnRefreshed
            // is expected to fire exactly once.
            EngineLoop.Frame();
            Assert.Equal("DebugLog(hi)", Shape(view.ActionContainer));
            Assert.Equal(new[] { "Code", "Action(Clone)", "Value(Clone)" }, created);
            Assert.Equal(1, refreshed);
        }

        [Fact]
        public void ParsingNestedCallsAndLiterals()
        {
            EngineLoop.Reset();
            // The quotes keep a comma and parentheses inside one literal, the nested Repeat(2,
            // Repeat(2, …)) logs 7 four times, and Even(2) logs as True. Every line is at second 0
            // because nothing delays.
            Assert.Equal(new[] { "0 a, b(c)", "0 7", "0 7", "0 7", "0 7", "0 True" },
                Run(" Sequence( DebugLog('a, b(c)'), Repeat(2, Repeat(2, DebugLog(7))), DebugLog(Even(2)) ) "));
            // The two Run results are joined: the undelayed log is at 0, then Delay(1) makes the
            // second program log at 1.
            Assert.Equal(new[] { "0 solo", "1 late" }, Run("DebugLog('solo')").Concat(Run("Sequence(Delay(1), DebugLog('late'))")));
            // A missing closing parenthesis and an unclosed quote both throw FormatException, and
            // an unregistered name throws KeyNotFoundException.
            Assert.Throws<FormatException>(() => Run("Sequence(DebugLog('x')"));
            Assert.Throws<FormatException>(() => Run("Sequence(DebugLog('x)))"));
            Assert.Throws<KeyNotFoundException>(() => Run("Sequence(Jump())"));
        }

        [Fact]
        public void RepeatRunsItsActionsNTimesAndIfChecksItsConditionAtEachRun()
        {
            EngineLoop.Reset();
            // Repeat(0) runs nothing, If(Even(3)) skips its body, If(Even(4)) runs the inner
            // Repeat twice, and the alternating Flip lets two of the four iterations log.
            Assert.Equal(new[] { "0 even", "0 even", "0 flip", "0 flip" },
                Run("Sequence(Repeat(0, DebugLog('never')), If(Even(3), DebugLog('odd')), If(Even(4), Repeat(2, DebugLog('even'))), Repeat(4, If(Flip(), DebugLog('flip'))))"));
        }

        [Fact]
        public void EachViewTypeChoosesItsSlot()
        {
            EngineLoop.Reset();
            AlgoCodeView view = Scene();
            GameObject set = new GameObject("Set");
            set.SetActive(false);
            RectTransform Slot(string name)
            {
                var slot = (RectTransform)new GameObject(name).transform;
                slot.SetParent(set.transform, false);
                return slot;
            }
            // The set-variable view's label, parameter slot and variable slot are wired by field
            // name; Node later reads the variable part from the child named Variable.
            set.AddComponent<AlgoCodeSetVariableView>().Set("action", set.AddComponent<Text>())
                .Set("parametersContainer", Slot("Parameters")).Set("variableContainer", Slot("Variable"));
            // The view's definition library is a private field read by reflection. Adding a
            // definition with token Set makes Set(...) calls build this prefab.
            var library = (AlgoCodeViewDefinitionLibrary)typeof(AlgoCodeView).GetField("viewLibrary", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            var definition = ScriptableObject.CreateInstance<AlgoCodeNodeViewDefinition>().Set("prefab", set.GetComponent<AlgoCodeNodeView>());
            definition.token = "Set";
            library.definitions.Add(definition);

            view.SetCode("Do(Set(Up, 5, 6), Set(7), Repeat(2, 3, Even(1)), DebugLog(3, 4))");
            EngineLoop.Frame();
            // The first argument of Set goes to the variable slot and the rest to the parameters:
            // Set(Up, 5, 6) gives arrow-up = 5 6, and Set(7) leaves the parameters empty. Repeat
            // takes its first argument as a parameter and the rest as actions, and DebugLog keeps
            // both of its arguments.
            Assert.Equal("Set(arrow-up = 5 6) Set(7 = ) Repeat(2 | 3 Even(1)) DebugLog(3 4)", Shape(view.ActionContainer));

            // Names with no view definition get no block, and the rest still builds.
            view.SetCode("Do(Jump(1), Move(Down), DebugLog(2))");
            EngineLoop.Frame();
            // Jump(1) builds no block, and Move(Down) shows no operand, so Down has no block
            // either.
            Assert.Equal("Move() DebugLog(2)", Shape(view.ActionContainer));
        }

        [Fact]
        public void CompositeGridIsSizedByTheRecursiveActionCount()
        {
            EngineLoop.Reset();
            AlgoCodeView view = Scene();
            var blocks = view.GetComponentsInChildren<AlgoCodeActionCompositeView>();
            // GetComponentsInChildren returns Repeat before the If nested inside it; Parent links
            // If to Repeat and Repeat to the code view.
            Assert.Equal(new[] { "Repeat", "If" }, blocks.Select(b => b.TokenText));
            Assert.Equal(new IAlgoCodeNodeView[] { view, blocks[0] }, blocks.Select(b => b.Parent));
            // Repeat contains Move, If, the If's DebugLog and Delay: four actions, so its grid has
            // 4 rows and its height is 5. If contains one action, giving height 2. The whole
            // program counts Move, Repeat, those four and the final DebugLog, which makes 7.
            Assert.Equal(new[] { new Vector2Int(1, 5), new Vector2Int(1, 2) }, blocks.Select(b => b.GetComponent<GridElement>().Size));
            Assert.Equal(new[] { 4, 1 }, blocks.Select(b => b.ActionContainer.GetComponent<DynamicGridLayout>().Rows));
            Assert.Equal(7, view.GetRecursiveActionCount());
        }
    }
}
