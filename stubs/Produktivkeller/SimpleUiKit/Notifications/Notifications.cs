// Stand-in for Produktivkeller.SimpleUiKit (outside toolkit): the notifications on screen. A notification is
// live until its duration has passed; Shown lists the live ones as "header: description" (host hook for
// `show`). Without force, a notification equal to a live one is not shown twice.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Produktivkeller.SimpleUiKit.Core.Notifications
{
    public class Notifications : MonoBehaviour
    {
        private readonly List<(Notification notification, float until)> _live = new List<(Notification, float)>();

        public IReadOnlyList<string> Shown
        {
            get
            {
                _live.RemoveAll(entry => Time.time >= entry.until);
                return _live.Select(entry => $"{entry.notification.header}: {entry.notification.description}").ToList();
            }
        }

        public void Show(Notification notification, bool force = false)
        {
            if (!force && Shown.Contains($"{notification.header}: {notification.description}")) return;
            _live.Add((notification, Time.time + notification.duration));
        }

        public void Show(string header, string description, float duration)
        {
            Show(new Notification(header, description, duration));
        }

        public void ClearAllNotifications()
        {
            _live.Clear();
        }
    }
}
