// Stand-in for Zenject (outside library): delivers fired signals to the subscribers of their type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public class SignalBus
    {
        private class Declaration
        {
            public bool OptionalSubscriber;
            public readonly List<KeyValuePair<Delegate, Action<object>>> Subscribers =
                new List<KeyValuePair<Delegate, Action<object>>>();
        }

        private readonly Dictionary<Type, Declaration> _declarations = new Dictionary<Type, Declaration>();

        /// <summary>A signal declared again (a scene loaded again) keeps its declaration.</summary>
        internal void Declare(Type signalType, bool optionalSubscriber)
        {
            if (!_declarations.TryGetValue(signalType, out Declaration declaration))
            {
                declaration = new Declaration();
                _declarations.Add(signalType, declaration);
            }

            declaration.OptionalSubscriber |= optionalSubscriber;
        }

        public void Subscribe<TSignal>(Action callback)
        {
            Add(typeof(TSignal), callback, _ => callback());
        }

        public void Subscribe<TSignal>(Action<TSignal> callback)
        {
            Add(typeof(TSignal), callback, signal => callback((TSignal)signal));
        }

        public void TryUnsubscribe<TSignal>(Action callback)
        {
            Remove(typeof(TSignal), callback);
        }

        public void TryUnsubscribe<TSignal>(Action<TSignal> callback)
        {
            Remove(typeof(TSignal), callback);
        }

        /// <summary>
        /// Calls each subscriber of the signal's type once. Subscribers whose engine object was
        /// destroyed (their scene unloaded) are dropped.
        /// </summary>
        public void Fire<TSignal>(TSignal signal)
        {
            Declaration declaration = Get(typeof(TSignal));
            // This stub drops subscribers whose target is a destroyed engine object, unlike
            // Zenject's SignalBus, which does no such cleanup and keeps them until they
            // unsubscribe.
            declaration.Subscribers.RemoveAll(s => s.Key.Target is UnityEngine.Object o && o == null);
            if (declaration.Subscribers.Count == 0 && !declaration.OptionalSubscriber)
            {
                throw new InvalidOperationException(
                    $"Zenject: {typeof(TSignal).FullName} was fired with no subscriber and is not declared OptionalSubscriber");
            }

            foreach (KeyValuePair<Delegate, Action<object>> subscriber in declaration.Subscribers.ToList())
            {
                subscriber.Value(signal);
            }
        }

        private void Add(Type signalType, Delegate callback, Action<object> call)
        {
            Declaration declaration = Get(signalType);
            // A second Subscribe with an equal callback is ignored in this stub, unlike Zenject's
            // SignalBus, which rejects it with an error.
            if (declaration.Subscribers.Any(s => s.Key.Equals(callback))) return;
            declaration.Subscribers.Add(new KeyValuePair<Delegate, Action<object>>(callback, call));
        }

        private void Remove(Type signalType, Delegate callback)
        {
            if (_declarations.TryGetValue(signalType, out Declaration declaration))
            {
                declaration.Subscribers.RemoveAll(s => s.Key.Equals(callback));
            }
        }

        private Declaration Get(Type signalType)
        {
            if (_declarations.TryGetValue(signalType, out Declaration declaration)) return declaration;
            throw new InvalidOperationException($"Zenject: signal {signalType.FullName} is not declared");
        }
    }
}
