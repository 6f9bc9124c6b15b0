// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): one notification, shown for duration seconds.
namespace Produktivkeller.SimpleUiKit.Core.Notifications
{
    public class Notification
    {
        public readonly string header;
        public readonly string description;
        public readonly float duration;

        public Notification(string header, string description, float duration = 5f)
        {
            this.header = header;
            this.description = description;
            this.duration = duration;
        }
    }
}
