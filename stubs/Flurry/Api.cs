// Stand-in for the Flurry analytics SDK for Windows Phone (FlurryWP7SDK.Api): every call succeeds,
// nothing is recorded and nothing is sent.
using System;
using System.Collections.Generic;
using FlurryWP7SDK.Models;

namespace FlurryWP7SDK
{
    public static class Api
    {
        public static void SetVersion(string version)
        {
        }

        public static void SetUserId(string userId)
        {
        }

        public static void StartSession(string apiKey)
        {
        }

        public static void EndSession()
        {
        }

        public static void LogError(string message, Exception exception)
        {
        }

        public static void LogEvent(string eventId)
        {
        }

        public static void LogEvent(string eventId, List<Parameter> parameters)
        {
        }
    }
}
