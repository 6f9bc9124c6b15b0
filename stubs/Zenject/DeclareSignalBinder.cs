// Stand-in for Zenject (outside library): the chain after Container.DeclareSignal<T>().
using System;

namespace Zenject
{
    public class DeclareSignalBinder
    {
        internal DeclareSignalBinder(Type signalType)
        {
            SignalType = signalType;
        }

        internal Type SignalType { get; }

        internal bool IsOptional { get; private set; }

        /// <summary>Lets the signal be fired while nobody subscribes to it.</summary>
        public DeclareSignalBinder OptionalSubscriber()
        {
            IsOptional = true;
            return this;
        }
    }
}
