// Stand-in for the Snowplow analytics tracker (an analytics service): the members that
// daltelor's Utils/SnowplowUtil calls, so the program runs. It records nothing and sends nothing.
using Snowplow.Tracker.Emitters;
using Snowplow.Tracker.Models;
using Snowplow.Tracker.Models.Events;

namespace Snowplow.Tracker
{
    public class Tracker
    {
        public static Tracker Instance { get; } = new Tracker();

        public void Start(AsyncEmitter emitter, object subject, ClientSession session, object trackerNamespace,
            string appId, bool flag1, bool flag2) { }

        public void SetUserId(string userId) { }

        /// <summary>
        /// Drops the page view here; the real tracker hands it to its emitter to be sent.
        /// </summary>
        public void Track(PageView pageView) { }

        public void Stop() { }
    }
}

namespace Snowplow.Tracker.Endpoints
{
    public enum HttpProtocol { HTTP }

    public class SnowplowHttpCollectorEndpoint
    {
        public SnowplowHttpCollectorEndpoint(string host, HttpProtocol protocol) { }
    }
}

namespace Snowplow.Tracker.Storage
{
    public class LiteDBStorage
    {
        public LiteDBStorage(string path) { }
    }
}

namespace Snowplow.Tracker.Models.Adapters
{
    public class PayloadToJsonString { }
}

namespace Snowplow.Tracker.Queues
{
    public class PersistentBlockingQueue
    {
        public PersistentBlockingQueue(Snowplow.Tracker.Storage.LiteDBStorage storage, Snowplow.Tracker.Models.Adapters.PayloadToJsonString adapter) { }
    }
}

namespace Snowplow.Tracker.Emitters
{
    public class AsyncEmitter
    {
        public AsyncEmitter(Snowplow.Tracker.Endpoints.SnowplowHttpCollectorEndpoint endpoint, Snowplow.Tracker.Queues.PersistentBlockingQueue queue) { }

        public void Flush() { }
    }
}

namespace Snowplow.Tracker.Models
{
    public class ClientSession
    {
        public ClientSession(string path, long foregroundTimeout, long backgroundTimeout, long checkInterval) { }
    }
}

namespace Snowplow.Tracker.Models.Events
{
    public class PageView
    {
        public PageView SetPageUrl(string url) { return this; }
        public PageView SetPageTitle(string title) { return this; }
    }
}
