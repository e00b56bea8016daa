// Stand-in for the Farseer Physics Engine 3, which no package registry serves. It holds only the
// members that this game calls, written from those callers: a world with gravity, static circles
// and edges, and dynamic circles that move each Step, bounce off static shapes by restitution and
// raise OnCollision when a contact begins.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    enum BodyType { Static, Kinematic, Dynamic }

    [Flags]
    enum Category { None = 0, Cat1 = 1, Cat3 = 4, Cat5 = 16 }

    /// <summary>
    /// Returning false disables the contact for as long as the two fixtures stay touching.
    /// </summary>
    delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    class Fixture
    {
        public Category CollisionCategories = Category.Cat1;
        internal Body m_objBody;
        internal int m_nId;
        internal float m_fRadius;
        // An edge runs from m_objStart to m_objEnd in world coordinates; a circle has neither.
        internal bool m_bEdge;
        internal Vector2 m_objStart, m_objEnd;

        /// <summary>
        /// The unit normal from this shape towards point p, and the distance from the shape's
        /// surface to p.
        /// </summary>
        internal float Distance(Vector2 p, out Vector2 normal)
        {
            Vector2 closest = m_objBody.Position;
            if (m_bEdge)
            {
                Vector2 edge = m_objEnd - m_objStart;
                float t = MathHelper.Clamp(Vector2.Dot(p - m_objStart, edge) / edge.LengthSquared(), 0f, 1f);
                closest = m_objStart + edge * t;
            }
            Vector2 d = p - closest;
            float fLength = d.Length();
            normal = fLength > 0 ? d / fLength : -Vector2.UnitY;
            return fLength - m_fRadius;
        }
    }

    class Body
    {
        internal World m_objWorld;
        internal List<Fixture> m_objFixtures = new List<Fixture>();
        internal Vector2 m_objVelocity;
        internal float m_fMass;
        // The fixtures touched in the last step, each with whether its contact is enabled.
        internal Dictionary<Fixture, bool> m_objContacts = new Dictionary<Fixture, bool>();

        public BodyType BodyType = BodyType.Static;
        public Vector2 Position;
        public float Rotation;
        public float Restitution;
        public float Friction;
        public bool IgnoreGravity;
        public event OnCollisionEventHandler OnCollision;

        public Category CollisionCategories
        {
            set
            {
                foreach (Fixture objFixture in m_objFixtures)
                {
                    objFixture.CollisionCategories = value;
                }
            }
        }

        /// <summary>
        /// The impulse changes the velocity by impulse / mass, the mass being density x area.
        /// </summary>
        public void ApplyLinearImpulse(Vector2 impulse)
        {
            m_objVelocity += impulse / m_fMass;
        }

        public void ResetDynamics()
        {
            m_objVelocity = Vector2.Zero;
        }

        /// <summary>
        /// Takes the body out of its world. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_objWorld != null)
            {
                m_objWorld.m_objBodies.Remove(this);
                m_objWorld = null;
            }
        }

        internal bool RaiseCollision(Fixture objOwn, Fixture objOther, Contact objContact)
        {
            return OnCollision == null || OnCollision(objOwn, objOther, objContact);
        }
    }

    class World
    {
        internal List<Body> m_objBodies = new List<Body>();
        internal int m_nFixtureCount = 0;
        Vector2 m_objGravity;

        public World(Vector2 gravity)
        {
            m_objGravity = gravity;
        }

        internal Fixture AddFixture(Body objBody)
        {
            Fixture objFixture = new Fixture();
            objFixture.m_objBody = objBody;
            objFixture.m_nId = m_nFixtureCount++;
            objBody.m_objFixtures.Add(objFixture);
            objBody.m_objWorld = this;
            m_objBodies.Add(objBody);
            return objFixture;
        }

        public void Step(float dt)
        {
            foreach (Body objBody in m_objBodies.ToArray())
            {
                if (objBody.BodyType == BodyType.Dynamic && objBody.m_objWorld == this)
                {
                    Advance(objBody, dt);
                }
            }
        }

        /// <summary>
        /// Moves a dynamic circle in sub-steps of at most half its radius, so that it cannot pass
        /// through a thin edge, and bounces it off each static fixture that it overlaps.
        /// </summary>
        void Advance(Body objBody, float dt)
        {
            if (!objBody.IgnoreGravity)
            {
                objBody.m_objVelocity += m_objGravity * dt;
            }
            Fixture objCircle = objBody.m_objFixtures[0];
            int nSteps = 1 + (int)(objBody.m_objVelocity.Length() * dt / (objCircle.m_fRadius * 0.5f));
            Dictionary<Fixture, bool> objTouching = new Dictionary<Fixture, bool>();
            for (int nStep = 0; nStep < nSteps; nStep++)
            {
                objBody.Position += objBody.m_objVelocity * (dt / nSteps);
                foreach (Body objOther in m_objBodies.ToArray())
                {
                    if (objOther.BodyType != BodyType.Static)
                    {
                        continue;
                    }
                    foreach (Fixture objFixture in objOther.m_objFixtures)
                    {
                        Vector2 normal;
                        float fDepth = objCircle.m_fRadius - objFixture.Distance(objBody.Position, out normal);
                        if (fDepth <= 0 || objBody.m_objWorld != this)
                        {
                            continue;
                        }
                        bool bEnabled;
                        if (!objTouching.TryGetValue(objFixture, out bEnabled) &&
                            !objBody.m_objContacts.TryGetValue(objFixture, out bEnabled))
                        {
                            Contact objContact = new Contact();
                            objContact.FixtureA = objFixture.m_nId < objCircle.m_nId ? objFixture : objCircle;
                            objContact.FixtureB = objContact.FixtureA == objFixture ? objCircle : objFixture;
                            bEnabled = objBody.RaiseCollision(objCircle, objFixture, objContact);
                        }
                        objTouching[objFixture] = bEnabled;
                        if (!bEnabled)
                        {
                            continue;
                        }
                        objBody.Position += normal * fDepth;
                        float fSpeed = Vector2.Dot(objBody.m_objVelocity, normal);
                        if (fSpeed < 0)
                        {
                            objBody.m_objVelocity -= (1 + Math.Max(objBody.Restitution, objOther.Restitution)) * fSpeed * normal;
                        }
                    }
                }
            }
            objBody.m_objContacts = objTouching;
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    class Contact
    {
        /// <summary>
        /// FixtureA is the one of the two that was created first.
        /// </summary>
        public FarseerPhysics.Dynamics.Fixture FixtureA;
        public FarseerPhysics.Dynamics.Fixture FixtureB;
    }
}

namespace FarseerPhysics.Factories
{
    using FarseerPhysics.Dynamics;

    static class BodyFactory
    {
        public static Body CreateCircle(World world, float radius, float density, Vector2 position)
        {
            Body objBody = new Body();
            objBody.Position = position;
            objBody.m_fMass = density * MathHelper.Pi * radius * radius;
            world.AddFixture(objBody).m_fRadius = radius;
            return objBody;
        }

        public static Body CreateEdge(World world, Vector2 start, Vector2 end)
        {
            Body objBody = new Body();
            Fixture objFixture = world.AddFixture(objBody);
            objFixture.m_bEdge = true;
            objFixture.m_objStart = start;
            objFixture.m_objEnd = end;
            return objBody;
        }
    }
}
