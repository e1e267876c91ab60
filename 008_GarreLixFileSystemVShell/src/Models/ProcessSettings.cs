/*
 * Holds the editable settings of one process step as WPF dependency properties, so they can be
 * bound, and their defaults come from the registration metadata. IsCurrent is tied to a host
 * DispatchedOperation: turning it on, either through the CLR setter or straight through the
 * dependency property, makes this object the host's CurrentProcess. The host is held through a
 * weak reference. CreateInstruction copies the run settings into a new ProcessInstruction at a
 * position the caller chooses.
 */
using System;
using System.Windows;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Models
{
    public class ProcessSettings : DependencyObjectBase
    {
        /// <summary>
        /// Defaults: Order 0 and Iterations 1.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register("Order", typeof(Int32), typeof(ProcessSettings),
            new UIPropertyMetadata(0, null));
        public static readonly DependencyProperty IterationsProperty =
            DependencyProperty.Register("Iterations", typeof(Int32), typeof(ProcessSettings),
            new UIPropertyMetadata(1, null));
        /// <summary>
        /// Of the four event flags, post-batch is the only one that starts false; pre-batch,
        /// preprocess and postprocess start true.
        /// </summary>
        public static readonly DependencyProperty SendPreBatchEventsProperty =
            DependencyProperty.Register("SendPreBatchEvents", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(true, null));
        public static readonly DependencyProperty SendPostBatchEventsProperty =
            DependencyProperty.Register("SendPostBatchEvents", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(false, null));
        public static readonly DependencyProperty SendPreprocessEventsProperty =
            DependencyProperty.Register("SendPreprocessEvents", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(true, null));
        public static readonly DependencyProperty SendPostprocessEventsProperty =
            DependencyProperty.Register("SendPostprocessEvents", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(true, null));
        /// <summary>
        /// The change callback forwards every new value to the CLR setter, including one set by a
        /// binding or by SetValue, so the host update also runs when the setter is bypassed.
        /// </summary>
        public static readonly DependencyProperty IsCurrentProperty =
            DependencyProperty.Register("IsCurrent", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(false, delegate(DependencyObject target, DependencyPropertyChangedEventArgs e)
            {
                (target as ProcessSettings).IsCurrent = (Boolean)e.NewValue;
            }));
        public static readonly DependencyProperty IsContextPersistableProperty =
            DependencyProperty.Register("IsContextPersistable", typeof(Boolean), typeof(ProcessSettings),
            new UIPropertyMetadata(false, null));
        /// <summary>
        /// ContextExpr starts as an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty ContextExprProperty =
            DependencyProperty.Register("ContextExpr", typeof(String), typeof(ProcessSettings),
            new UIPropertyMetadata("", null));

        /// <summary>
        /// These wrappers only get and set the registered values; IsCurrent is the one property
        /// with extra logic.
        /// </summary>
        public Int32 Order { get { return (Int32)GetValue(OrderProperty); } set { SetValue(OrderProperty, value); } }
        public Int32 Iterations { get { return (Int32)GetValue(IterationsProperty); } set { SetValue(IterationsProperty, value); } }
        public Boolean SendPreBatchEvents { get { return (Boolean)GetValue(SendPreBatchEventsProperty); } set { SetValue(SendPreBatchEventsProperty, value); } }
        public Boolean SendPostBatchEvents { get { return (Boolean)GetValue(SendPostBatchEventsProperty); } set { SetValue(SendPostBatchEventsProperty, value); } }
        public Boolean SendPreprocessEvents { get { return (Boolean)GetValue(SendPreprocessEventsProperty); } set { SetValue(SendPreprocessEventsProperty, value); } }
        public Boolean SendPostprocessEvents { get { return (Boolean)GetValue(SendPostprocessEventsProperty); } set { SetValue(SendPostprocessEventsProperty, value); } }
        public Boolean IsCurrent
        {
            get { return (Boolean)GetValue(IsCurrentProperty); }
            set
            {
                // Stops recursion: SetValue triggers the callback, which calls this setter again
                // with the value already stored, so the inner call skips SetValue. Setting true
                // from false therefore assigns Host.CurrentProcess twice, once in the inner call
                // and once in the outer call.
                if (IsCurrent != value)
                    SetValue(IsCurrentProperty, value);
                // This runs only when the value is true, so clearing IsCurrent does not make this
                // step the host's current process. It throws if Host was never set or has been
                // collected.
                if (value)
                    Host.CurrentProcess = this;
            }
        }
        public Boolean IsContextPersistable { get { return (Boolean)GetValue(IsContextPersistableProperty); } set { SetValue(IsContextPersistableProperty, value); } }
        public String ContextExpr { get { return (String)GetValue(ContextExprProperty); } set { SetValue(ContextExprProperty, value); } }
        /// <summary>
        /// A weak reference, so a settings object does not keep its host alive.
        /// </summary>
        private WeakReference hostReference = null;
        /// <summary>
        /// The getter returns null when Host was never set, when its target has been collected, or
        /// when the target is not a DispatchedOperation. Setting null stores a reference to nothing
        /// and gives the same result.
        /// </summary>
        public DispatchedOperation Host { get { return (hostReference == null ? null : hostReference.Target as DispatchedOperation); } set { hostReference = new WeakReference(value); } }
        /// <summary>
        /// The order argument, not the Order property, goes into the instruction. IsCurrent,
        /// IsContextPersistable and Host are not copied. ID and SequentialMandatory are not
        /// declared in this class, so they are inherited.
        /// </summary>
        public ProcessInstruction CreateInstruction(Int32 order)
        {
            return
                new ProcessInstruction
                {
                    ProcID = ID,
                    Order = order,
                    Iterations = Iterations,
                    SendPreBatchEvents = SendPreBatchEvents,
                    SendPostBatchEvents = SendPostBatchEvents,
                    SendPreprocessEvents = SendPreprocessEvents,
                    SendPostprocessEvents = SendPostprocessEvents,
                    ContextExpr = ContextExpr,
                    SequentialMandatory = SequentialMandatory
                };
        }
    }
}
