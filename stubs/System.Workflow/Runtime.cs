// Stand-in for Windows Workflow Foundation 3 (System.Workflow.Runtime), which no registry here serves:
// only the members that the host calls. Instances run on the caller's thread: Start() and each event
// delivered to an instance return once it waits for its next event or has ended.
namespace System.Workflow.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;

    /// <summary>
    /// Carries nothing here; WF's args also give the WorkflowInstance and the OutputParameters.
    /// </summary>
    public class WorkflowCompletedEventArgs : EventArgs
    {
    }

    public class WorkflowTerminatedEventArgs : EventArgs
    {
        internal WorkflowTerminatedEventArgs(Exception exception)
        {
            this.Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class WorkflowRuntime
    {
        private readonly Dictionary<Guid, WorkflowInstance> instances = new Dictionary<Guid, WorkflowInstance>();

        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;

        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;

        /// <summary>
        /// Services other than ExternalDataExchangeService are dropped here, whereas WF's runtime
        /// keeps every one for GetService.
        /// </summary>
        public void AddService(object service)
        {
            ExternalDataExchangeService dataExchangeService = service as ExternalDataExchangeService;
            if (dataExchangeService != null)
            {
                dataExchangeService.Runtime = this;
            }
        }

        // Nothing to start: instances run on the caller's thread.
        public void StartRuntime()
        {
        }

        // Sets the workflow's public properties by name.
        public WorkflowInstance CreateWorkflow(Type workflowType, Dictionary<string, object> namedArgumentValues)
        {
            Activity workflow = (Activity)Activator.CreateInstance(workflowType);
            foreach (KeyValuePair<string, object> argument in namedArgumentValues)
            {
                PropertyInfo property = workflowType.GetProperty(argument.Key);
                if (property == null)
                {
                    throw new ArgumentException("The workflow has no property " + argument.Key + ".");
                }
                property.SetValue(workflow, argument.Value);
            }
            WorkflowInstance instance = new WorkflowInstance(this, workflow);
            this.instances.Add(instance.InstanceId, instance);
            return instance;
        }

        internal WorkflowInstance GetWorkflow(Guid instanceId)
        {
            WorkflowInstance instance;
            if (!this.instances.TryGetValue(instanceId, out instance))
            {
                throw new InvalidOperationException("No running workflow instance " + instanceId + ".");
            }
            return instance;
        }

        internal void OnEnded(WorkflowInstance instance, Exception exception)
        {
            this.instances.Remove(instance.InstanceId);
            if (exception == null)
            {
                this.WorkflowCompleted?.Invoke(this, new WorkflowCompletedEventArgs());
            }
            else
            {
                this.WorkflowTerminated?.Invoke(this, new WorkflowTerminatedEventArgs(exception));
            }
        }
    }

    public sealed class WorkflowInstance
    {
        private readonly WorkflowRuntime runtime;
        private readonly Activity workflow;
        private ListenActivity waitingIn;
        private Action resume;
        private bool closed;

        internal WorkflowInstance(WorkflowRuntime runtime, Activity workflow)
        {
            this.runtime = runtime;
            this.workflow = workflow;
            this.InstanceId = Guid.NewGuid();
        }

        public Guid InstanceId { get; private set; }

        public void Start()
        {
            this.Run(() => this.workflow.Run(this, () => this.closed = true));
        }

        internal void Wait(ListenActivity listen, Action closed)
        {
            this.waitingIn = listen;
            this.resume = closed;
        }

        internal void Deliver(Type interfaceType, string eventName, ExternalDataEventArgs e)
        {
            EventDrivenActivity branch = this.waitingIn == null ? null : this.waitingIn.BranchFor(interfaceType, eventName);
            if (branch == null)
            {
                throw new InvalidOperationException("Workflow instance " + this.InstanceId + " is not waiting for " + eventName + ".");
            }
            Action closed = this.resume;
            this.waitingIn = null;
            this.Run(() =>
            {
                ((HandleExternalEventActivity)branch.Activities[0]).Invoke(e);
                branch.RunFrom(1, this, closed);
            });
        }

        // Runs a step of the instance; a step that throws ends it terminated, the root's end ends it completed.
        private void Run(Action step)
        {
            try
            {
                step();
            }
            catch (Exception exception)
            {
                this.runtime.OnEnded(this, exception);
                return;
            }
            if (this.closed)
            {
                this.runtime.OnEnded(this, null);
            }
        }
    }
}
