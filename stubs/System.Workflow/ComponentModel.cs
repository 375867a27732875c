// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel), which no registry here serves:
// only the members that the workflow and its activities call. Activities run synchronously, as a chain of
// callbacks: each one calls "closed" when it is done, or leaves it to a later event (see ListenActivity).
namespace System.Workflow.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Workflow.Runtime;

    public sealed class DependencyProperty
    {
        private DependencyProperty(Type propertyType)
        {
            this.PropertyType = propertyType;
        }

        public Type PropertyType { get; private set; }

        /// <summary>
        /// The name and ownerType are dropped here; WF's DependencyProperty keeps them as Name and
        /// OwnerType.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new DependencyProperty(propertyType);
        }
    }

    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dependencyProperty)
        {
            object value;
            if (!this.values.TryGetValue(dependencyProperty, out value))
            {
                return dependencyProperty.PropertyType.IsValueType ? Activator.CreateInstance(dependencyProperty.PropertyType) : null;
            }
            ActivityBind bind = value as ActivityBind;
            return bind != null ? bind.GetRuntimeValue((Activity)this) : value;
        }

        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            this.values[dependencyProperty] = value;
        }

        public void SetBinding(DependencyProperty dependencyProperty, ActivityBind bind)
        {
            this.values[dependencyProperty] = bind;
        }
    }

    // Reads the property Path of the activity called Name in the same workflow.
    public sealed class ActivityBind
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public object GetRuntimeValue(Activity activity)
        {
            Activity target = Find(activity.Root, this.Name);
            return target.GetType().GetProperty(this.Path).GetValue(target);
        }

        private static Activity Find(Activity activity, string name)
        {
            if (activity.Name == name)
            {
                return activity;
            }
            CompositeActivity composite = activity as CompositeActivity;
            if (composite != null)
            {
                foreach (Activity child in composite.Activities)
                {
                    Activity found = Find(child, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public enum ActivityExecutionStatus
    {
        /// <summary>
        /// Closed is the only status here; WF also has Initialized, Executing, Canceling, Faulting
        /// and Compensating.
        /// </summary>
        Closed
    }

    public sealed class ActivityExecutionContext
    {
        internal ActivityExecutionContext()
        {
        }
    }

    public class Activity : DependencyObject
    {
        public string Name { get; set; }

        public CompositeActivity Parent { get; internal set; }

        // The workflow that the activity belongs to.
        internal Activity Root
        {
            get { return this.Parent == null ? this : this.Parent.Root; }
        }

        protected virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }

        internal virtual void Run(WorkflowInstance instance, Action closed)
        {
            // The returned status is ignored and the activity counts as done; in WF, returning
            // Executing keeps an activity open until it closes itself.
            this.Execute(new ActivityExecutionContext());
            closed();
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = this.owner;
            base.InsertItem(index, item);
        }
    }

    // Runs its children in order.
    public class CompositeActivity : Activity
    {
        public CompositeActivity()
        {
            this.Activities = new ActivityCollection(this);
        }

        public ActivityCollection Activities { get; private set; }

        /// <summary>
        /// Only stored here, since ActivityCollection never checks it; WF throws when activities
        /// change while it is false.
        /// </summary>
        public bool CanModifyActivities { get; set; }

        internal override void Run(WorkflowInstance instance, Action closed)
        {
            this.RunFrom(0, instance, closed);
        }

        internal void RunFrom(int index, WorkflowInstance instance, Action closed)
        {
            if (index == this.Activities.Count)
            {
                closed();
            }
            else
            {
                this.Activities[index].Run(instance, () => this.RunFrom(index + 1, instance, closed));
            }
        }
    }

    // Ends the workflow instance: it is reported terminated.
    public sealed class TerminateActivity : Activity
    {
        internal override void Run(WorkflowInstance instance, Action closed)
        {
            throw new InvalidOperationException(this.Name + " terminated the workflow.");
        }
    }
}

namespace System.Workflow.ComponentModel.Compiler
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WorkflowMarkupSourceAttribute : Attribute
    {
        /// <summary>
        /// Both arguments are dropped here; WF's attribute keeps them as FileName and MD5Digest.
        /// </summary>
        public WorkflowMarkupSourceAttribute(string fileName, string md5Digest)
        {
        }
    }
}

// Named by the workflow's using lines only.
namespace System.Workflow.ComponentModel.Serialization
{
}

namespace System.Workflow.ComponentModel.Design
{
}
