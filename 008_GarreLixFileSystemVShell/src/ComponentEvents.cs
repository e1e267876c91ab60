using System.Windows;
using GarreLix.FileSystem.VShell.Interfaces;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// Routed events that the viewer plug-ins raise and their hosts handle (see Interfaces). They bubble from the
    /// plug-in's content up to the host that holds it.
    /// </summary>
    public static class ComponentEvents
    {
        public static readonly RoutedEvent TransCompSelectFolderEvent = EventManager.RegisterRoutedEvent(
            "TransCompSelectFolder", RoutingStrategy.Bubble, typeof(TransCompSelectFolderEventHandler), typeof(ComponentEvents));
        public static readonly RoutedEvent NextItemEvent = EventManager.RegisterRoutedEvent(
            "NextItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComponentEvents));
        public static readonly RoutedEvent PrevItemEvent = EventManager.RegisterRoutedEvent(
            "PrevItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComponentEvents));
        public static readonly RoutedEvent MediaFinishedEvent = EventManager.RegisterRoutedEvent(
            "MediaFinished", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComponentEvents));
    }
}
