// Stand-in for the Fabric SDK's io.fabric.sdk.android.Fabric, which starts crash-reporting kits
// such as Crashlytics: With() starts the kits its builder was given, once per app process (a
// later call returns the running instance, as Fabric does), and writes a line on standard error
// for each; nothing is sent anywhere.
using System;
using Android.Content;

namespace IO.Fabric.Sdk.Android
{
    public class Fabric : Java.Lang.Object
    {
        private static readonly object Gate = new object();
        private static Fabric singleton;
        private readonly Kit[] kits;
        private readonly bool debuggable;

        private Fabric(Kit[] kits, bool debuggable)
        {
            this.kits = kits;
            this.debuggable = debuggable;
        }

        public static Fabric With(Fabric fabric)
        {
            lock (Gate)
            {
                if (singleton == null)
                {
                    singleton = fabric;
                    foreach (Kit kit in fabric.kits)
                        Console.Error.WriteLine("fabric: started kit " + kit.Identifier + (fabric.debuggable ? " (debuggable)" : ""));
                }
                return singleton;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private Kit[] kits;
            private bool debuggable;

            public Builder(Context context)
            {
                if (context == null)
                    throw new ArgumentException("Context must not be null.");
            }

            public Builder Kits(params Kit[] kits)
            {
                if (this.kits != null)
                    throw new Java.Lang.IllegalStateException("Kits already set.");
                this.kits = kits;
                return this;
            }

            public Builder Debuggable(bool enabled)
            {
                debuggable = enabled;
                return this;
            }

            public Fabric Build()
            {
                return new Fabric(kits ?? new Kit[0], debuggable);
            }
        }
    }
}
