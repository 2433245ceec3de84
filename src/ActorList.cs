/*
 * Keeps the game's actors, finds one by tag name, and deactivates dynamic actors outside a given
 * area. Cull only marks actors inactive; RemoveInactive must run afterwards to dispose of them and
 * take them out of the list.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;


namespace GP {
    public class ActorList : List<Actor> {
        /// <summary>
        /// Returns the first match in list order, or null; actors without a body are skipped even
        /// if their tag matches.
        /// </summary>
        public Body GetBodyFromActorWithTagName(string tagNameToFind) {
            foreach (Actor aActor in this) {
                if (aActor.Body != null && aActor.TagName == tagNameToFind) {
                    return aActor.Body;
                }
            }

            return null;
        }

        public void Add(Actor actorToAdd) {
            base.Add(actorToAdd);
        }

        public Actor GetActorWithTagName(string tagNameToFind) {
            foreach (Actor aActor in this) {
                if (aActor.Body != null && aActor.TagName == tagNameToFind) {
                    return aActor;
                }
            }
            return null;
        }

        /// <summary>
        /// Deactivates an actor only when its body is dynamic, its position lies outside the area,
        /// and it is cullable.
        /// </summary>
        public void Cull(ref AABB cullArea) {
            AABB aaBox = cullArea;
            foreach (Actor aActor in this) {
                if (aActor.Body != null) {
                    if (aActor.Body.BodyType == BodyType.Dynamic) {
                        Vector2 actorPosition = aActor.Position;
                        if (!aaBox.Contains(ref actorPosition)) {
                            if (aActor.IsCullable) {
                                aActor.IsActive = false;
                                aActor.UpdateAfterCull();
                            }
                        }
                    }
                }
            }
        }

        public void RemoveInactive() {
            // Inactive actors are disposed here, before RemoveAll drops them from the list.
            foreach (Actor aActor in this) {
                if (!aActor.IsActive) {
                    aActor.Dispose(); // Just in case!
                }
            }

            // Now remove any inactive actors from the list
            RemoveAll(Actor.IsInactive);
        }
    } // End of class
} // End of namespace
