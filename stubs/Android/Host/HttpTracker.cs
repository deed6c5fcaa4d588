// Part of the Android stand-in's host (the phone): counts the HTTP requests in flight in this
// process, so that waiting for the UI thread to settle also waits for a background call whose
// reply will be posted back to it. .NET's HTTP stack reports each request's start and end to a
// DiagnosticListener.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Host
{
    internal sealed class HttpTracker : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private const string RequestEvent = "System.Net.Http.Request";
        private const string ResponseEvent = "System.Net.Http.Response";
        private static int inFlight;
        private static int started;

        internal static int InFlight => Volatile.Read(ref inFlight);

        internal static void Start()
        {
            if (Interlocked.Exchange(ref started, 1) == 0)
                DiagnosticListener.AllListeners.Subscribe(new HttpTracker());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, name => name == RequestEvent || name == ResponseEvent);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == RequestEvent)
                Interlocked.Increment(ref inFlight);
            else if (e.Key == ResponseEvent)
                Interlocked.Decrement(ref inFlight);
        }

        public void OnError(System.Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
