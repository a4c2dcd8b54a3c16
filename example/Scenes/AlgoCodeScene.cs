/*
 * Builds a scene that renders an expression string as nested UI blocks. Inactive prefab objects
 * are assembled first: plain actions, composite blocks, text operands and image operands. A
 * view-definition library then maps each expression token to one of those prefabs, and the code
 * view gets the expression, the library and a container. The dependency-injection scene context
 * runs last, after all components exist. Console output is wrapped once per process so that lines
 * can be stamped with the engine time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TalreLin.School.Activities.AlgoBot_Sandbox;
using TalreLin.School.Core.Tools.AlgoCode;
using TalreLin.School.Core.Tools.AlgoCode.Views;
using TalreLin.School.Core.Tools.AlgoCode.Views.Definition;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    // The AlgoCode scene: Test runs the two sample algorithms on start, and the AlgoCodeView "Code" renders
    // Code as nested blocks ("Blocks") from the library's prefabs. Output gets a time mark when virtual time moved.
    public static class AlgoCodeScene
    {
        /// <summary>
        /// The library below defines views for Move, DebugLog, Delay, Even, Repeat, If, Value and
        /// Up. Do has no definition of its own here.
        /// </summary>
        public const string Code = "Do(Move(Up), Repeat(3, Move(Up), If(Even(2), DebugLog('turn')), Delay(1)), DebugLog('done'))";

        /// <summary>
        /// Kept across builds so the console is wrapped at most once. Wrapping it a second time
        /// would print each time mark twice.
        /// </summary>
        private static TimeMarks marks;

        public static void Build()
        {
            AppScene.StartProject();
            if (marks == null) Console.SetOut(marks = new TimeMarks(Console.Out));
            Make("Test").AddComponent<Test>();
            GameObject prefabs = Make("Prefabs");
            // Deactivating the parent keeps the templates under it inactive, so their components
            // do not start on their own.
            prefabs.SetActive(false);
            AlgoCodeActionView action = Action<AlgoCodeActionView>("Action", prefabs);
            AlgoCodeActionCompositeView block = Action<AlgoCodeActionCompositeView>("Block", prefabs);
            // A composite block is an action view plus a child grid layout for its inner actions
            // and a grid element on the block itself.
            block.Set("actionContainer", Make("Actions", block.gameObject).AddComponent<DynamicGridLayout>())
                .Set("gridElement", block.gameObject.AddComponent<GridElement>());
            GameObject value = Make("Value", prefabs);
            value.AddComponent<AlgoCodeOperandText>().Set("text", value.AddComponent<Text>());
            GameObject picture = Make("Picture", prefabs);
            picture.AddComponent<AlgoCodeOperandImage>().Set("image", picture.AddComponent<Image>());
            // Up is the only definition with an extra component: an image definition with a named
            // sprite and a green tint. The other tokens get an empty component list.
            var arrow = ScriptableObject.CreateInstance<AlgoCodeNodeImageViewDefinition>();
            arrow.image = new Sprite { name = "arrow-up" };
            arrow.color = Color.green;

            var library = ScriptableObject.CreateInstance<AlgoCodeViewDefinitionLibrary>();
            library.definitions = new List<AlgoCodeNodeViewDefinition>
            {
                Definition("Move", action), Definition("DebugLog", action), Definition("Delay", action), Definition("Even", action),
                Definition("Repeat", block), Definition("If", block), Definition("Value", value.GetComponent<AlgoCodeNodeView>()),
                Definition("Up", picture.GetComponent<AlgoCodeNodeView>(), arrow),
            };
            GameObject code = Make("Code");
            code.AddComponent<AlgoCodeView>().Set("codeExpression", Code).Set("codeBuildOnStart", true)
                .Set("viewLibrary", library).Set("container", (RectTransform)Make("Blocks", code).transform);
            // Run comes last so the context starts only after every component it may inject into
            // exists.
            Make("SceneContext").AddComponent<SceneContext>().Run();
        }

        private static T Action<T>(string name, GameObject parent) where T : AlgoCodeActionView
        {
            GameObject made = Make(name, parent);
            return made.AddComponent<T>().Set("action", Make("Label", made).AddComponent<Text>())
                .Set("parametersContainer", (RectTransform)Make("Parameters", made).transform);
        }

        /// <summary>
        /// The parts array is copied into a new list, so a call without parts gets an empty list,
        /// not null.
        /// </summary>
        private static AlgoCodeNodeViewDefinition Definition(string token, AlgoCodeNodeView prefab, params AlgoCodeNodeViewDefinitionComponent[] parts)
        {
            var definition = ScriptableObject.CreateInstance<AlgoCodeNodeViewDefinition>().Set("prefab", prefab)
                .Set("components", new List<AlgoCodeNodeViewDefinitionComponent>(parts));
            definition.token = token;
            return definition;
        }

        private static GameObject Make(string name, GameObject parent = null)
        {
            var made = new GameObject(name);
            if (parent != null) made.transform.SetParent(parent.transform, false);
            return made;
        }

        // Writes "-- t = N s" before a line written at a later virtual time than the last one.
        private class TimeMarks : TextWriter
        {
            private readonly TextWriter inner;
            /// <summary>
            /// Starts at 0, so a line written at 0 s gets no mark. A later line at 1.5 s is
            /// preceded by "-- t = 1.50 s", and marked becomes 1.5.
            /// </summary>
            private float marked;

            public TimeMarks(TextWriter inner) { this.inner = inner; }

            public override Encoding Encoding => inner.Encoding;
            /// <summary>
            /// Write calls go to the inner writer unmarked. Only whole lines written through
            /// WriteLine(string) get a time mark.
            /// </summary>
            public override void Write(char value) => inner.Write(value);
            public override void Write(string value) => inner.Write(value);

            public override void WriteLine(string value)
            {
                if (Time.time != marked) inner.WriteLine("-- t = " + (marked = Time.time).ToString("0.00", CultureInfo.InvariantCulture) + " s");
                inner.WriteLine(value);
            }
        }
    }
}
