/*
 * Holds groups of Farseer bodies as a list of lists; Add appends the given list itself as one
 * element, so its bodies stay grouped together.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

namespace GP
{
    public class ChainBodyList : List<List<Body>>
    {
        public ChainBodyList()
            : base()
        {
        }

        public void Add(List<Body> bodyListToAdd)
        {
            base.Add(bodyListToAdd);
        }
    }
}
