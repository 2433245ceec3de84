using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace GP
{
    /// <summary>
    /// Class inherits from List<string> and defines a list of actor tags for joint construction.
    /// </summary>
    public class JointList : List<string>
    {
        /// <summary>
        /// Empty constructor, because we inherit from list.
        /// </summary>
        public JointList()
        {
            // Empty constructor.
        }

        /// <summary>
        /// Constructor accepting a string list of actor tags for joint construction.
        /// </summary>
        /// <param name="stringList"></param>
        public JointList(List<string> stringList)
        {
            // Copy data from builtin (IEnumerable) pointer.
            foreach (string s in stringList)
            {
                // This binds to the string Add below, which forwards to List<string>.Add. Tags
                // keep the input order, and a null stringList throws in the foreach.
                this.Add(s);
            }
        }

        /// <summary>
        /// Add a joint item to the list.
        /// </summary>
        /// <param name="tagToAdd"></param>
        public void Add(string tagToAdd)
        {
            // Base class add method.
            base.Add(tagToAdd);
        }
    }
}
