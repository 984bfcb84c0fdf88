// Stand-in for Torque X's GarageGames.Torque.Core: objects, components, the object database, cached
// interfaces, events and the schema attributes. Objects are kept in a plain list; registering an
// object registers its components, and an object marked for delete is unregistered at the end of
// the tick. The schema attributes only mark what the level editor would read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class TorqueXmlSchemaTypeAttribute : Attribute
    {
        public string DefaultValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TorqueXmlSchemaDependencyAttribute : Attribute
    {
        public Type Type { get; set; }
    }

    /// <summary>
    /// A kind of object, for what a projectile may collide with.
    /// </summary>
    public class TorqueObjectType
    {
    }

    public class TorqueObject
    {
        private readonly Dictionary<string, object> _interfaces = new Dictionary<string, object>();

        public TorqueObject()
        {
            Components = new TorqueComponentContainer(this);
        }

        public string Name { get; set; }

        /// <summary>
        /// A template is findable by name once registered, but its components are not registered,
        /// so it does not tick; clones of it are ordinary objects.
        /// </summary>
        public bool IsTemplate { get; set; }

        public bool IsRegistered { get; internal set; }

        public bool MarkForDelete { get; set; }

        public TorqueComponentContainer Components { get; private set; }

        /// <summary>
        /// Order of registration, used to tell a scene's objects from older ones.
        /// </summary>
        internal int _serial;

        public void RegisterCachedInterface(string type, string name, TorqueComponent component, object iface)
        {
            _interfaces[type + "/" + name] = iface;
        }

        internal object _GetInterface(string type, string name)
        {
            object iface;
            _interfaces.TryGetValue(type + "/" + name, out iface);
            return iface;
        }

        /// <summary>
        /// A new, unnamed, unregistered object of the same type, with copies of the components.
        /// </summary>
        public virtual TorqueObject Clone()
        {
            TorqueObject clone = (TorqueObject)Activator.CreateInstance(GetType());
            _CopyTo(clone);
            foreach (TorqueComponent component in Components)
            {
                TorqueComponent copy = (TorqueComponent)Activator.CreateInstance(component.GetType());
                component.CopyTo(copy);
                clone.Components.AddComponent(copy);
            }
            return clone;
        }

        protected virtual void _CopyTo(TorqueObject clone)
        {
        }
    }

    public class TorqueComponent
    {
        public TorqueObject Owner { get; internal set; }

        public virtual void CopyTo(TorqueComponent obj)
        {
        }

        protected internal virtual bool _OnRegister(TorqueObject owner)
        {
            Owner = owner;
            return true;
        }

        protected internal virtual void _OnUnregister()
        {
        }

        protected internal virtual void _RegisterInterfaces(TorqueObject owner)
        {
        }
    }

    public class TorqueComponentContainer : IEnumerable<TorqueComponent>
    {
        private readonly TorqueObject _owner;
        private readonly List<TorqueComponent> _components = new List<TorqueComponent>();

        internal TorqueComponentContainer(TorqueObject owner)
        {
            _owner = owner;
        }

        public void AddComponent(TorqueComponent component)
        {
            component.Owner = _owner;
            _components.Add(component);
        }

        public T FindComponent<T>() where T : class
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The interface a component of the owner registered under that type and name, or null.
        /// </summary>
        public T GetInterface<T>(string type, string name) where T : class
        {
            return _owner._GetInterface(type, name) as T;
        }

        public IEnumerator<TorqueComponent> GetEnumerator()
        {
            return _components.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TorqueObjectDatabase
    {
        private readonly List<TorqueObject> _objects = new List<TorqueObject>();
        private int _serial;

        public static TorqueObjectDatabase Instance { get; internal set; }

        internal int LastSerial
        {
            get { return _serial; }
        }

        internal List<TorqueObject> Objects
        {
            get { return _objects; }
        }

        /// <summary>
        /// Registers the object's components (all _OnRegister calls, then _RegisterInterfaces) and
        /// makes it findable. A component that refuses its owner refuses the object.
        /// </summary>
        public bool Register(TorqueObject obj)
        {
            if (obj.IsRegistered)
            {
                return true;
            }
            if (!obj.IsTemplate)
            {
                foreach (TorqueComponent component in obj.Components.ToList())
                {
                    if (!component._OnRegister(obj))
                    {
                        return false;
                    }
                }
                foreach (TorqueComponent component in obj.Components.ToList())
                {
                    component._RegisterInterfaces(obj);
                }
            }
            obj.IsRegistered = true;
            obj._serial = ++_serial;
            _objects.Add(obj);
            return true;
        }

        public T FindObject<T>(string name) where T : class
        {
            return _objects.Where(o => o.Name == name).OfType<T>().FirstOrDefault();
        }

        internal void Unregister(TorqueObject obj)
        {
            if (!_objects.Remove(obj))
            {
                return;
            }
            obj.IsRegistered = false;
            if (!obj.IsTemplate)
            {
                foreach (TorqueComponent component in obj.Components)
                {
                    component._OnUnregister();
                }
            }
            ProcessList.Instance.RemoveCallbacks(obj);
        }
    }

    public class TorqueEvent<T>
    {
        public TorqueEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public delegate void TorqueEventDelegate<T>(string eventName, T data);

    public class TorqueEventManager
    {
        private readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static TorqueEventManager Instance { get; internal set; }

        public void MgrListenEvents<T>(TorqueEvent<T> torqueEvent, TorqueEventDelegate<T> handler, object userData)
        {
            string name = torqueEvent.Name ?? "";
            if (!_listeners.ContainsKey(name))
            {
                _listeners[name] = new List<Delegate>();
            }
            _listeners[name].Add(handler);
        }

        /// <summary>
        /// Stops that delegate from hearing the event.
        /// </summary>
        public void MgrSilenceEvents<T>(TorqueEvent<T> torqueEvent, TorqueEventDelegate<T> handler)
        {
            List<Delegate> listeners;
            if (_listeners.TryGetValue(torqueEvent.Name ?? "", out listeners))
            {
                listeners.Remove(handler);
            }
        }

        /// <summary>
        /// The engine's side, used by a scene's triggers: calls every listener of that event.
        /// </summary>
        public void MgrPostEvent<T>(string eventName, T data)
        {
            List<Delegate> listeners;
            if (_listeners.TryGetValue(eventName, out listeners))
            {
                foreach (TorqueEventDelegate<T> handler in listeners.OfType<TorqueEventDelegate<T>>().ToList())
                {
                    handler(eventName, data);
                }
            }
        }
    }

    public class ValueInterface<T>
    {
        public virtual T Value { get; set; }
    }

    /// <summary>
    /// A value interface that holds its value itself.
    /// </summary>
    public class ValueInPlaceInterface<T> : ValueInterface<T>
    {
        public ValueInPlaceInterface(T value)
        {
            Value = value;
        }
    }
}
