/*
 * Android device stand-in for a local notification scheduled by the activity: its text and the
 * time it fires, in seconds.
 */
namespace AndroidDevice
{
    public class Reminder
    {
        public string Text { get; set; }
        public long FireTimeSecs { get; set; }
    }
}
