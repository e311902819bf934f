// Stand-in for the engine's GameObject: not the engine, only the members the project calls.
namespace UnityEngine
{
    public class GameObject : Object
    {
        private Transform m_Transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            m_Transform.m_GameObject = this;
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        // Attaches a new component of type T to this object.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_GameObject = this;
            return component;
        }
    }
}
