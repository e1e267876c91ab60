/*
 * Defines two routed event argument types carrying a string payload, selected text or changed
 * content, plus an origin and a target element. Both are plain property bags: constructors only
 * pass the routed event and source to RoutedEventArgs, so callers fill the payload and elements
 * afterwards.
 */
using System.Windows;

namespace GarreLix.FileSystem.VShell
{
   public class SelectionEventArgs : RoutedEventArgs 
   {
       private string text;
       private DependencyObject originElement;
       private DependencyObject targetElement;

       /// <summary>
       /// The parameterless form leaves RoutedEvent unset, so it must be assigned before the args
       /// are raised.
       /// </summary>
       public SelectionEventArgs():base() { }
       public SelectionEventArgs(RoutedEvent ev):base(ev) { }
       public SelectionEventArgs(RoutedEvent ev, object source):base(ev,source) { }

       public string Text
       {
           get { return text; }
           set { text = value; }
       }

       public DependencyObject OriginElement
       {
           get { return originElement; }
           set { originElement = value; }
       }

       public DependencyObject TargetElement
       {
           get { return targetElement; }
           set { targetElement = value; }
       }
   }

   /// <summary>
   /// Mirrors SelectionEventArgs with Content in place of Text; they share only RoutedEventArgs as
   /// a base.
   /// </summary>
   public class ContentChangedEventArgs : RoutedEventArgs
   {
       private string content;
       private DependencyObject originElement;
       private DependencyObject targetElement;

       public ContentChangedEventArgs():base() { }
       public ContentChangedEventArgs(RoutedEvent ev):base(ev) { }
       public ContentChangedEventArgs(RoutedEvent ev, object source):base(ev, source) { }

       public string Content
       {
           get { return content; }
           set { content = value; }
       }

       public DependencyObject OriginElement
       {
           get { return originElement; }
           set { originElement = value; }
       }

       public DependencyObject TargetElement
       {
           get { return targetElement; }
           set { targetElement = value; }
       }
   }
}
