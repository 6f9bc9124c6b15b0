// Stand-in for Zenject (outside library): what one Bind<T>() chain decided.
using System;

namespace Zenject
{
    internal enum BindingSource
    {
        New,
        Instance,
        ComponentInHierarchy
    }

    internal class Binding
    {
        public Type Contract;
        public Type Concrete;
        public BindingSource Source = BindingSource.New;
        public bool IncludeInactive;
        public bool Single;
        public bool NonLazy;
        public object Instance;
        public bool HasInstance;
    }
}
