/*
 * Subscription side of an event bus: concrete-type handlers require new(), while abstract handlers
 * accept any TBase-derived type, abstract ones included.
 */
using System;

namespace PrinoNo.CoreLib.Patterns.EventBus
{
    public interface IEventBusHandling<in TBase>
    {
        void AddHandler<T>(Action<T> handler) where T : TBase, new();
        void RemoveHandler<T>(Action<T> handler) where T : TBase, new();

        void AddAbstractHandler<TAbstract>(Action<TAbstract> handler) where TAbstract : TBase;

        void RemoveAbstractHandler<TAbstract>(Action<TAbstract> handler) where TAbstract : TBase;
    }
}
