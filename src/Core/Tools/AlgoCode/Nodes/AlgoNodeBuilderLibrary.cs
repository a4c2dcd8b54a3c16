/*
 * Holds node builders in the order they were added and gives AlgoBuilder the one whose Name
 * matches a function token, ignoring case, so "repeat" finds the builder named "Repeat".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// The node builders known to an AlgoBuilder, found by function name in any case.
    /// </summary>
    public class AlgoNodeBuilderLibrary : IEnumerable<IAlgoNodeBuilder>
    {
        private readonly List<IAlgoNodeBuilder> builders = new List<IAlgoNodeBuilder>();

        public void Add(IAlgoNodeBuilder builder)
        {
            builders.Add(builder);
        }

        public IAlgoNodeBuilder Find(string name)
        {
            // The scan stops at the first match, so a later builder with the same name is never
            // found. An unknown or null name throws KeyNotFoundException.
            return builders.FirstOrDefault(b => b.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                   ?? throw new KeyNotFoundException("No node builder for " + name);
        }

        public IEnumerator<IAlgoNodeBuilder> GetEnumerator() => builders.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
