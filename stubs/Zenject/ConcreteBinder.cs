// Stand-in for Zenject (outside library): the fluent chain after Container.Bind<T>().
namespace Zenject
{
    public class ConcreteBinder<TContract>
    {
        private readonly Binding _binding;

        internal ConcreteBinder(Binding binding)
        {
            _binding = binding;
        }

        public ConcreteBinder<TContract> To<TConcrete>() where TConcrete : TContract
        {
            _binding.Concrete = typeof(TConcrete);
            return this;
        }

        /// <summary>Finds the component in the hierarchy of the container's scene when first resolved (inactive ones too, unless told otherwise, as Zenject's default is).</summary>
        public ConcreteBinder<TContract> FromComponentInHierarchy(bool includeInactive = true)
        {
            _binding.Source = BindingSource.ComponentInHierarchy;
            _binding.IncludeInactive = includeInactive;
            return this;
        }

        public ConcreteBinder<TContract> FromNew()
        {
            _binding.Source = BindingSource.New;
            return this;
        }

        public ConcreteBinder<TContract> FromInstance(TContract instance)
        {
            _binding.Source = BindingSource.Instance;
            _binding.Instance = instance;
            _binding.HasInstance = true;
            return this;
        }

        public ConcreteBinder<TContract> AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        /// <summary>Creates the object once installing ends, even if nothing injects it.</summary>
        public ConcreteBinder<TContract> NonLazy()
        {
            _binding.NonLazy = true;
            return this;
        }
    }
}
