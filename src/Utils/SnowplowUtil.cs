/*
 * Wraps the Snowplow tracker in a process-wide singleton that sends page-view events to an HTTP
 * collector. The static constructor builds the only instance, and its constructor runs Init. Init
 * sets up a LiteDB-backed persistent event queue and a client-session file, starts the shared
 * tracker with them, and tags it with the stored user id. Event then tracks one page view and
 * flushes the emitter right away, and Stop shuts the shared tracker down.
 */
using System;
using System.IO;
using Snowplow.Tracker;
using Snowplow.Tracker.Emitters;
using Snowplow.Tracker.Endpoints;
using Snowplow.Tracker.Models;
using Snowplow.Tracker.Models.Adapters;
using Snowplow.Tracker.Models.Events;
using Snowplow.Tracker.Queues;
using Snowplow.Tracker.Storage;

namespace daltelor.Utils
{
    class SnowplowUtil
    {
        private static readonly SnowplowUtil instance;
        static SnowplowUtil(){instance = new SnowplowUtil();}

        /// <summary>
        /// Kept after Init so that Event can flush queued payloads immediately after each track
        /// call.
        /// </summary>
        private AsyncEmitter emitter;
        private SnowplowUtil()
        {
            Init();
        }
        
        public static  SnowplowUtil Instance{
            get { return instance; }
        }

        public void Init()
        {
            SnowplowHttpCollectorEndpoint endpoint = new SnowplowHttpCollectorEndpoint(
                "https://trackers.collector.example",
                HttpProtocol.HTTP);
            LiteDBStorage storage = new LiteDBStorage(GetLocalFilePath("events.db"));
            PersistentBlockingQueue queue =
                new PersistentBlockingQueue(storage, new PayloadToJsonString());
            emitter = new AsyncEmitter(endpoint, queue);
            ClientSession clientSession = new ClientSession(
                GetLocalFilePath("client_session.dict"),
                foregroundTimeout: 600,
                backgroundTimeout: 300,
                checkInterval: 15
            );
            
            string appId= Api.Param.GetBaseString();
            Snowplow.Tracker.Tracker.Instance.Start(emitter,
                null,
                clientSession,
                null,
                appId,
                false,
                true);
            // The user id comes through UserInfo, which decrypts the stored setting; a missing
            // value gives "" and a failed read gives null.
            Snowplow.Tracker.Tracker.Instance.SetUserId(UserInfo.GetSettingString("userid"));
            
        }


        public  string GetLocalFilePath(string filename)
        {
            // The event database and the session file both go in the per-user local application
            // data folder, for example ...\AppData\Local\events.db on Windows.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(folder, filename);
        }

        public void Event(string pageUrl, string pageTitle)
        {

            PageView pageView = new PageView();
            pageView.SetPageUrl(pageUrl);
            pageView.SetPageTitle(pageTitle);
            Snowplow.Tracker.Tracker.Instance.Track(pageView);
            // Flushing here sends the page view now instead of waiting for the emitter's own
            // schedule.
            emitter.Flush();
        }
        
        public void Stop()
        {
            Snowplow.Tracker.Tracker.Instance.Stop();
        }
        
        
    }
}
