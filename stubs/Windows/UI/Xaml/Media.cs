// Stand-in for Windows.UI.Xaml.Media (+ .Animation, .Shapes): brushes, transforms and timelines as
// plain property holders. With no renderer to wait for, a Storyboard completes as soon as it begins.
using System;
using System.Collections.Generic;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;

namespace Windows.UI.Xaml.Media
{
    public class Brush : DependencyObject { }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class Transform : DependencyObject { }

    public sealed class CompositeTransform : Transform
    {
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// Only panel children and the content of Border, UserControl or ContentControl count as
        /// children here; on Windows the tree also holds the parts built from control templates.
        /// </summary>
        static IList<UIElement> Children(DependencyObject reference) =>
            reference is Panel p ? p.Children
            : reference is Border b && b.Child != null ? new[] { b.Child }
            : reference is UserControl u && u.Content != null ? new[] { u.Content }
            : reference is ContentControl c && c.Content is UIElement e ? new[] { e }
            : Array.Empty<UIElement>();

        public static int GetChildrenCount(DependencyObject reference) => Children(reference).Count;

        public static DependencyObject GetChild(DependencyObject reference, int childIndex) => Children(reference)[childIndex];
    }
}

namespace Windows.UI.Xaml.Media.Animation
{
    public enum ClockState { Active, Filling, Stopped }

    public enum EasingMode { EaseOut, EaseIn, EaseInOut }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; }
        public static implicit operator Duration(TimeSpan timeSpan) => new Duration(timeSpan);
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static implicit operator KeyTime(TimeSpan timeSpan) => new KeyTime { TimeSpan = timeSpan };
    }

    public class EasingFunctionBase : DependencyObject
    {
        public EasingMode EasingMode { get; set; }
    }

    public sealed class CubicEase : EasingFunctionBase { }

    public sealed class ElasticEase : EasingFunctionBase { }

    public class Transition : DependencyObject { }

    public sealed class TransitionCollection : List<Transition> { }

    public class Timeline : DependencyObject
    {
        /// <summary>
        /// Recorded only: no animation here writes To or a key frame's Value to its target, whereas
        /// the platform animates that property.
        /// </summary>
        internal DependencyObject Target;
        internal string TargetProperty;

        public TimeSpan? BeginTime { get; set; }
        public Duration Duration { get; set; }

        public event EventHandler<object> Completed;

        internal virtual void Complete() => UIElement.Raise(this, "Completed", null);
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
        public EasingFunctionBase EasingFunction { get; set; }
    }

    public class ObjectKeyFrame : DependencyObject
    {
        public object Value { get; set; }
        public KeyTime KeyTime { get; set; }
    }

    public sealed class DiscreteObjectKeyFrame : ObjectKeyFrame { }

    public sealed class ObjectAnimationUsingKeyFrames : Timeline
    {
        public IList<ObjectKeyFrame> KeyFrames { get; } = new List<ObjectKeyFrame>();
    }

    public sealed class FadeInThemeAnimation : Timeline { }

    public sealed class Storyboard : Timeline
    {
        ClockState _state = ClockState.Stopped;

        public IList<Timeline> Children { get; } = new List<Timeline>();

        /// <summary>
        /// Ends at once: every child and then the storyboard raise Completed (posted to the host's
        /// queue when there is one, so handlers added right after Begin still run).
        /// </summary>
        public void Begin()
        {
            // Filling at once, as if the animation had already ended; on Windows the state is
            // Active while it runs.
            _state = ClockState.Filling;
            CoreDispatcher.Post(Complete);
        }

        internal override void Complete()
        {
            foreach (var child in Children)
                child.Complete();
            base.Complete();
        }

        public void Stop() => _state = ClockState.Stopped;

        public ClockState GetCurrentState() => _state;

        public static void SetTarget(Timeline timeline, DependencyObject target) => timeline.Target = target;
        public static void SetTargetProperty(Timeline element, string path) => element.TargetProperty = path;
    }
}

namespace Windows.UI.Xaml.Shapes
{
    public class Shape : FrameworkElement
    {
        public Media.Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape { }
}
