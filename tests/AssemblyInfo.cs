using Xunit;

// One test at a time: the device host and the app's settings (ServiceConfiguration, the
// Application's statics) are process-wide, as they are in the app's process on a phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
