/*
 * Event signature for step changes, in sender-and-arguments form with StepChangedEventArgs.
 */
namespace Mobile.Android.Manager
{
    public delegate void StepChanged(object sender, StepChangedEventArgs args);
}
