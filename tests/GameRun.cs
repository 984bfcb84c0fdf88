using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SuicideBomber.Tests
{
    /// <summary>
    /// Runs the program from Game.Main with a script of typed commands and returns what it
    /// printed. An Action in the script runs inside the frame loop, at the start of the frame in
    /// which the next command would be read.
    /// </summary>
    public static class GameRun
    {
        /// <summary>
        /// The typed commands that reach the main menu with pad 1.
        /// </summary>
        public static readonly object[] ToMenu = { "wait 600", "a" };

        /// <summary>
        /// Runs the program on the script (commands, actions, and arrays of them).
        /// </summary>
        public static string Play(params object[] parts)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new ScriptReader(Script(parts)));
            Console.SetOut(output);
            try
            {
                Game.Main();
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>
        /// One script of the parts, with their arrays laid out in place.
        /// </summary>
        public static object[] Script(params object[] parts)
        {
            List<object> script = new List<object>();
            foreach (object part in parts)
            {
                if (part is object[])
                {
                    script.AddRange((object[])part);
                }
                else
                {
                    script.Add(part);
                }
            }
            return script.ToArray();
        }

        /// <summary>
        /// Registers a scene object built in code, as a level scene would hold it.
        /// </summary>
        public static T2DSceneObject Scene(string name, float x, float y, params TorqueComponent[] components)
        {
            T2DSceneObject obj = Build(new T2DSceneObject(), name, x, y, components);
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        /// <summary>
        /// Registers a template (findable, inert until cloned).
        /// </summary>
        public static T Template<T>(T obj, string name, params TorqueComponent[] components) where T : T2DSceneObject
        {
            obj.IsTemplate = true;
            Build(obj, name, 0, 0, components);
            TorqueObjectDatabase.Instance.Register(obj);
            return obj;
        }

        private static T Build<T>(T obj, string name, float x, float y, TorqueComponent[] components) where T : T2DSceneObject
        {
            obj.Name = name;
            obj.Position = new Vector2(x, y);
            foreach (TorqueComponent component in components)
            {
                obj.Components.AddComponent(component);
            }
            return obj;
        }

        /// <summary>
        /// Calls a collision handler with the arguments the engine passes.
        /// </summary>
        public static void Collide(T2DOnCollisionDelegate handler, T2DSceneObject ourObject, T2DSceneObject theirObject)
        {
            T2DResolveCollisionDelegate resolve = null;
            T2DCollisionMaterial material = null;
            handler(ourObject, theirObject, new T2DCollisionInfo(), ref resolve, ref material);
        }

        public static void AssertNear(Vector2 expected, Vector2 actual)
        {
            Assert.True(Vector2.Distance(expected, actual) < 0.001f, "expected " + expected + ", was " + actual);
        }

        /// <summary>
        /// Reads a private field of the game's own objects.
        /// </summary>
        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>
        /// The registered objects that are clones of nothing named: projectiles, effects.
        /// </summary>
        public static List<T2DSceneObject> Unnamed()
        {
            return TorqueObjectDatabase.Instance.Objects.OfType<T2DSceneObject>().Where(o => o.Name == null).ToList();
        }

        /// <summary>
        /// The last screen printed.
        /// </summary>
        public static string LastScreen(string output)
        {
            return output.Substring(output.LastIndexOf("screen ", StringComparison.Ordinal));
        }

        /// <summary>
        /// Random numbers picked by the test, for the game's ggRandom.
        /// </summary>
        public class FixedRandom : Random
        {
            private readonly Func<int, int, int> _pick;

            public FixedRandom(Func<int, int, int> pick)
            {
                _pick = pick;
            }

            public override int Next(int minValue, int maxValue)
            {
                return _pick(minValue, maxValue);
            }
        }

        private class ScriptReader : TextReader
        {
            private readonly Queue<object> _script;

            public ScriptReader(object[] script)
            {
                _script = new Queue<object>(script);
            }

            public override string ReadLine()
            {
                while (_script.Count > 0)
                {
                    object next = _script.Dequeue();
                    if (next is Action)
                    {
                        ((Action)next)();
                    }
                    else
                    {
                        return (string)next;
                    }
                }
                return null;
            }
        }
    }
}
