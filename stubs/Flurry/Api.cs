// Stand-in for the Flurry analytics SDK for Windows Phone (FlurryWP7SDK.Api): every call succeeds and nothing
// is sent; the session under way and the ids of the events logged are kept where the host can read them.
using System;
using System.Collections.Generic;
using FlurryWP7SDK.Models;

namespace FlurryWP7SDK
{
    public static class Api
    {
        static Api()
        {
            Events = new List<string>();
        }

        /// <summary>
        /// Stand-in hook: true from StartSession until EndSession.
        /// </summary>
        public static bool IsSessionActive { get; private set; }

        /// <summary>
        /// Stand-in hook: the ids of the events logged, oldest first.
        /// </summary>
        public static IList<string> Events { get; private set; }

        public static void SetVersion(string version)
        {
        }

        public static void SetUserId(string userId)
        {
        }

        public static void StartSession(string apiKey)
        {
            IsSessionActive = true;
        }

        public static void EndSession()
        {
            IsSessionActive = false;
        }

        public static void LogError(string message, Exception exception)
        {
        }

        public static void LogEvent(string eventId)
        {
            lock (Events)
            {
                Events.Add(eventId);
            }
        }

        public static void LogEvent(string eventId, List<Parameter> parameters)
        {
            LogEvent(eventId);
        }
    }
}
