/*
 * Typed publish-subscribe bus for events deriving from TBase. Handlers are stored by the exact
 * type they were registered for. Dispatch first calls handlers added through AddAbstractHandler
 * for each class the event's runtime type inherits from, then calls the handlers for that runtime
 * type itself. A plain AddHandler for a base type therefore receives only events whose runtime
 * type is exactly that type. Handling and Dispatching expose this same instance through its two
 * interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.CoreLib.Utils.UnityBased;

namespace PrinoNo.CoreLib.Patterns.EventBus {
    /// <summary>
    /// Send to the EventBus Action of abstract event witch would be called when all subclasses send
    /// </summary>
    public class EventBus<TBase> : IEventBusHandling<TBase>, IEventBusDispatching<TBase> {
        private readonly Dictionary<Type, List<HandlerWrapper>> _handlersByType =
                new Dictionary<Type, List<HandlerWrapper>>();

        /// <summary>
        /// Holds one entry per AddAbstractHandler call, so duplicates are kept; a removal takes out
        /// one entry, and the type stays dispatched while another entry remains.
        /// </summary>
        private readonly List<Type> _abstractTypes = new List<Type>();

        public IEventBusHandling<TBase> Handling => this;
        public IEventBusDispatching<TBase> Dispatching => this;
        void IEventBusHandling<TBase>.AddHandler<T>(Action<T> handler) => AddHandlerImpl(handler);
        void IEventBusHandling<TBase>.RemoveHandler<T>(Action<T> handler) => RemoveHandlerImpl(handler);

        void IEventBusHandling<TBase>.AddAbstractHandler<TAbstract>(Action<TAbstract> handler) {
            _abstractTypes.Add(typeof(TAbstract));
            AddHandlerImpl(handler);
        }

        void IEventBusHandling<TBase>.RemoveAbstractHandler<TAbstract>(Action<TAbstract> handler) {
            _abstractTypes.Remove(typeof(TAbstract));
            RemoveHandlerImpl(handler);
        }

        void IEventBusDispatching<TBase>.Dispatch<T>(T t) {
            DispatchAbstract(t);
            DispatchImpl(t, t.GetType());
        }

        /// <summary>
        /// Stores the handler's target and method so that RemoveHandlerImpl can match it by value
        /// rather than by delegate instance.
        /// </summary>
        private void AddHandlerImpl<T>(Action<T> handler) where T : TBase =>
                GetHandlers(typeof(T)).Add(new HandlerWrapper {
                        OriginalTarget = handler.Target,
                        OriginalMethod = handler.Method,
                        Wrapper = d => handler.TryInvoke((T) d)
                });

        /// <summary>
        /// Removes every wrapper with the same target and method, so one call undoes all duplicate
        /// registrations.
        /// </summary>
        private void RemoveHandlerImpl<T>(Action<T> handler) where T : TBase =>
                GetHandlers(typeof(T))
                        .RemoveAll(w => w.OriginalTarget == handler.Target
                                && w.OriginalMethod == handler.Method);

        private List<HandlerWrapper> GetHandlers(Type type) => CollectionsUtil.GetOrAddNew(type, _handlersByType);

        private void DispatchAbstract<T>(T t) where T : TBase {
            var type = t.GetType();

            foreach ( var abstractType in _abstractTypes.Distinct().ToList() ) {
                // IsSubclassOf is false for the type itself and for interfaces, so only classes
                // strictly above the runtime type match.
                if ( type.IsSubclassOf(abstractType) ) {
                    DispatchImpl(t, abstractType);
                }
            }
        }

        private void DispatchImpl<T>(T t, Type type) where T : TBase {
            var list = GetHandlers(type);

            // Loops over a snapshot so handlers can add or remove handlers during dispatch. The
            // Contains check skips any handler removed mid-dispatch, and handlers added
            // mid-dispatch wait for the next Dispatch.
            foreach ( var handler in list.ToArray() ) {
                if ( list.Contains(handler) ) {
                    handler.Wrapper(t);
                }
            }
        }

        private class HandlerWrapper {
            public object OriginalTarget { get; set; }
            public MethodInfo OriginalMethod { get; set; }
            public Action<TBase> Wrapper { get; set; }
        }
    }
}
