/*
 * Gathers collision entries each frame into one list per entity type and tests every entry against
 * the entries of every other type, never against its own type. A pair must first pass a circle
 * check built from the center and radius delegates, then an overlap test of shrunk boxes. On a
 * hit, both owners are told, one through CollideTo and the other through CollideFrom. Collide
 * empties all lists when done, so entries must be added again before every call.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.Collections.Generic;
using static MisaZa.Support;

namespace MisaZa
{
    public class PhysicsCollider
    {
        public enum CollisionEntityType
        {
            EntityPlayer,
            Enemy,
            Platform,
            Laddder
        }

        public delegate Vector2 GetCenterDelegate();
        public delegate float GetRadiusDelegate();

        public struct CollisionEntry
        {
            public CollisionEntityType type;
            public GameEntity owner;
            public Node collider;
            public GetCenterDelegate center;
            public GetRadiusDelegate radius;
            public Bounds2 bounds;
        }

        /// <summary>
        /// Indexed by the integer value of CollisionEntityType, so there must be one list per enum
        /// member; the constructor makes all four.
        /// </summary>
        private List<List<CollisionEntry>> typed_entries;

        public PhysicsCollider()
        {
            typed_entries = new List<List<CollisionEntry>>();
            typed_entries.Add(new List<CollisionEntry>());
            typed_entries.Add(new List<CollisionEntry>());
            typed_entries.Add(new List<CollisionEntry>());
            typed_entries.Add(new List<CollisionEntry>());
        }

        public void Add(CollisionEntityType type, GameEntity owner, Node collider, GetCenterDelegate center, GetRadiusDelegate radius, Bounds2 bounds)
        {
            CollisionEntry e = new CollisionEntry()
            {
                type = type,
                owner = owner,
                collider = collider,
                center = center,
                radius = radius,
                bounds = bounds,

            };
            // A type value outside the four lists makes this index throw.
            List<CollisionEntry> entries = typed_entries[(int) type];
            entries.Add(e);
        }

        public void Add(CollisionEntry entry)
        {
            List<CollisionEntry> entries = typed_entries[(int) entry.type];
            entries.Add(entry);
        }
        
        public void Collide()
        {
            foreach (List<CollisionEntry> entries in typed_entries)
            {
                // Ordered pairs of lists are visited, so two entries of different types are tested
                // twice with their roles swapped. Each owner then gets both CollideTo and
                // CollideFrom for one contact.
                foreach (List<CollisionEntry> other_entries in typed_entries)
                {
                    if (other_entries == entries)
                        continue;

                    for (int i=0; i<entries.Count; i++)
                    {
                        GameEntity o1         = entries[i].owner;
                        Node       c1         = entries[i].collider;
                        Vector2    center1    = entries[i].center();
                        float      radius1    = entries[i].radius();

                        for (int j=0; j<other_entries.Count; j++)
                        {
                            GameEntity o2      = other_entries[j].owner;
                            Node       c2      = other_entries[j].collider;

                            // Skips an entity whose entries sit in two type lists, so it never
                            // hits itself.
                            if (o1 == o2)
                                continue;

                            Vector2 center2    = other_entries[j].center();
                            float   radius2    = other_entries[j].radius();

                            // Circles count as touching at 80% of the summed radii. With radii 22
                            // and 10 the centers must be closer than 25.6, compared squared to
                            // avoid a square root.
                            float min_dist = (radius1 + radius2) * 0.8f;
                            Vector2 d      = center2 - center1;
                            float d_mag2   = d.LengthSquared();
                            {
                                if (d_mag2 < min_dist * min_dist)
                                {
                                    Bounds2 bounds1 = GetScaledCollisionBounds(entries[i].bounds, o1.Position, 0.875f);
                                    Bounds2 bounds2 = GetScaledCollisionBounds(other_entries[j].bounds, o2.Position, 0.875f);
                                    if (Game_TextureLibrary.DoBoundsOverlap(bounds1, bounds2)||
                                        Game_TextureLibrary.DoBoundsOverlap(bounds2, bounds1))
                                    {
                                        o1.CollideTo(o2, c2);
                                        o2.CollideFrom(o1, c1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Clear();
        }

        /// <summary>
        /// Builds the box from Max only: each axis is inset by (1 - scale) of Max, then shifted by
        /// the position. For Max (36, 43) and scale 0.875 this gives Min (4.5, 5.375) and Max
        /// (31.5, 37.625) before the offset.
        /// </summary>
        public Bounds2 GetScaledCollisionBounds(Bounds2 bounds, Vector2 pos, float scale)
        {
            Bounds2 updated = bounds;

            updated.Min.X = bounds.Max.X * (1 - scale);
            updated.Max.X = bounds.Max.X - updated.Min.X;

            updated.Min.Y = bounds.Max.Y * (1 - scale);
            updated.Max.Y -= updated.Min.Y;
            
            updated = updated + pos;
            return updated;
        }
        
        public void Clear()
        {
            foreach (List<CollisionEntry> entries in typed_entries)
            {
                entries.Clear();
            }
        }

    }
}
