using System;
using Microsoft.Xna.Framework;

namespace GP {

    /// <summary>
    /// An "object" that we can use when firing events 
    /// specifying the details of the collision of an Actor.
    /// </summary>
    public class ActorCollisionEventArgs : EventArgs {

        /// <summary>
        /// The position of the Actor or Prop at the time of the collision.
        /// </summary>
        public Vector2 Position { get; set; }


        /// <summary>
        /// At the time of the collision and on a scale of between
        /// -1.0f for fully left, and +1.0f for fully right, the
        /// horizontal panning distance of the collision. Please use
        /// this value to position your audio cues for collisions.
        /// </summary>
        public float PositionPanForAudio { get; set; }
    } // End of class
} // End of namespace
