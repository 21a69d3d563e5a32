// Stand-in for the CAD host's API (Teigha.DatabaseServices): the drawing database's objects.
using System;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class DBObject : DisposableWrapper
    {
        protected DBObject() { }
        protected internal DBObject(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }
    }

    public abstract class Entity : DBObject
    {
        protected Entity() { }
        protected internal Entity(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }
    }

    public abstract class Curve : Entity
    {
        protected Curve() { }
        protected internal Curve(IntPtr unmanagedObjPtr, bool autoDelete) : base(unmanagedObjPtr, autoDelete) { }
    }
}
