using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.ApplicationModel;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace ReflectionIT.Windows8.Helpers
{
    public static class Extensions
    {
        /// <summary>
        /// One shared generator, so picks made close together still differ.
        /// </summary>
        public static readonly Random Random = new Random();

        /// <summary>
        /// Puts the items in random order in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        public static T RandomPick<T>(this IList<T> list)
        {
            return list[Random.Next(list.Count)];
        }

        /// <summary>
        /// Index of the first item that matches, or -1.
        /// </summary>
        public static int FirstIndex<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Index of the last item that matches, or -1.
        /// </summary>
        public static int LastIndex<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (predicate(list[i]))
                    return i;
            }
            return -1;
        }

        public static int IndexOf<T>(this IList<T> list, T item, IEqualityComparer<T> comparer)
        {
            return list.FirstIndex(x => comparer.Equals(x, item));
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Moves the item at oldIndex so that it ends up at newIndex.
        /// </summary>
        public static void Move<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            var item = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, item);
        }

        /// <summary>
        /// True when value lies between from and to, both included.
        /// </summary>
        public static bool Between<T>(this T value, T from, T to) where T : IComparable<T>
        {
            return value.CompareTo(from) >= 0 && value.CompareTo(to) <= 0;
        }

        /// <summary>
        /// The color of "#AARRGGBB" or "#RRGGBB" (opaque).
        /// </summary>
        public static Color ToColor(this string hex)
        {
            var digits = hex.TrimStart('#');
            var argb = Convert.ToUInt32(digits, 16);
            if (digits.Length == 6)
                argb |= 0xFF000000;
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// The last length characters, or the whole text when it is shorter.
        /// </summary>
        public static string Right(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            (command as IRelayCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The first descendant of type T, depth first, or null.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? child.FindVisualChild<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Begins the storyboard; the task completes when it raises Completed.
        /// </summary>
        public static Task BeginAsync(this Storyboard storyboard)
        {
            var tcs = new TaskCompletionSource<object>();
            EventHandler<object> completed = null;
            completed = (s, e) =>
            {
                storyboard.Completed -= completed;
                tcs.TrySetResult(null);
            };
            storyboard.Completed += completed;
            storyboard.Begin();
            return tcs.Task;
        }

        /// <summary>
        /// Opens the popup; the task completes when it is closed.
        /// </summary>
        public static Task ShowAsync(this Popup popup)
        {
            var tcs = new TaskCompletionSource<object>();
            EventHandler<object> closed = null;
            closed = (s, e) =>
            {
                popup.Closed -= closed;
                tcs.TrySetResult(null);
            };
            popup.Closed += closed;
            popup.IsOpen = true;
            return tcs.Task;
        }

        /// <summary>
        /// The version as Major.Minor.Build.Revision, e.g. 1.2.0.5.
        /// </summary>
        public static string GetVersion(this PackageId id)
        {
            var v = id.Version;
            return string.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.Revision);
        }
    }
}
