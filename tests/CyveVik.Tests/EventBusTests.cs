/*
 * Specifies EventBus dispatch. Handlers are registered for an exact type, while abstract handlers
 * receive every subclass of their type. Handlers can be removed, even during a dispatch, and a
 * throwing handler does not stop the rest. xUnit creates a new instance per test, so _bus and _log
 * start empty each time.
 */
using System;
using System.Collections.Generic;
using PrinoNo.CoreLib.Patterns.EventBus;
using Xunit;

namespace CyveVik.Tests
{
    public class EventBusTests
    {
        public class BaseEvent { }
        public class Joined : BaseEvent { }
        public class Left : BaseEvent { }
        public abstract class DataEvent : BaseEvent { }
        public class UserData : DataEvent { }
        public class RoomData : DataEvent { }

        private readonly EventBus<BaseEvent> _bus = new EventBus<BaseEvent>();
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// These are method groups, so the same delegate can be passed later to a Remove call.
        /// </summary>
        private void OnJoined(Joined e) => _log.Add("joined");
        private void OnData(DataEvent e) => _log.Add(e.GetType().Name);

        [Fact]
        public void Dispatch_CallsTheHandlersOfTheEventsOwnType()
        {
            _bus.Handling.AddHandler<Joined>(OnJoined);
            _bus.Handling.AddHandler<Left>(e => _log.Add("left"));

            _bus.Dispatching.Dispatch(new Joined());

            Assert.Equal(new[] { "joined" }, _log);
        }

        [Fact]
        public void AbstractHandler_GetsTheEventsOfEverySubclass()
        {
            // For UserData, the abstract handler runs before the exact-type one, and the log order
            // fixes that. RoomData reaches only the abstract handler, and Joined reaches neither.
            _bus.Handling.AddAbstractHandler<DataEvent>(OnData);
            _bus.Handling.AddHandler<UserData>(e => _log.Add("user"));

            _bus.Dispatching.Dispatch(new UserData());
            _bus.Dispatching.Dispatch(new RoomData());
            _bus.Dispatching.Dispatch(new Joined());

            Assert.Equal(new[] { "UserData", "user", "RoomData" }, _log);
        }

        [Fact]
        public void TwoAbstractHandlersOfOneType_EachRunOncePerEvent()
        {
            _bus.Handling.AddAbstractHandler<DataEvent>(OnData);
            // Two abstract handlers on one base type each log once, so one UserData yields two
            // entries.
            _bus.Handling.AddAbstractHandler<DataEvent>(e => _log.Add("again"));

            _bus.Dispatching.Dispatch(new UserData());

            Assert.Equal(new[] { "UserData", "again" }, _log);
        }

        [Fact]
        public void RemovedHandlers_AreNotCalled_EvenWhenRemovedDuringTheSameDispatch()
        {
            _bus.Handling.AddAbstractHandler<DataEvent>(OnData);
            _bus.Handling.RemoveAbstractHandler<DataEvent>(OnData);
            // The first Joined handler removes OnJoined, which is registered after it. The empty
            // log shows the removal takes effect within the dispatch already running.
            _bus.Handling.AddHandler<Joined>(e => _bus.Handling.RemoveHandler<Joined>(OnJoined));
            _bus.Handling.AddHandler<Joined>(OnJoined);

            _bus.Dispatching.Dispatch(new UserData());
            _bus.Dispatching.Dispatch(new Joined());

            Assert.Empty(_log);
        }

        [Fact]
        public void ThrowingHandler_DoesNotStopTheOthers()
        {
            // The exception does not leave Dispatch, since the test reaches its assertion, and the
            // next handler still logs.
            _bus.Handling.AddHandler<Joined>(e => throw new InvalidOperationException("handler failed"));
            _bus.Handling.AddHandler<Joined>(OnJoined);

            _bus.Dispatching.Dispatch(new Joined());

            Assert.Equal(new[] { "joined" }, _log);
        }
    }
}
