/*
 * Publishing side of an event bus for events derived from TBase.
 */
namespace PrinoNo.CoreLib.Patterns.EventBus
{
    public interface IEventBusDispatching<in TBase>
    {
        void Dispatch<T>(T t) where T : TBase;
    }
}
