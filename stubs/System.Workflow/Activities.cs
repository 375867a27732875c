// Stand-in for Windows Workflow Foundation 3 (System.Workflow.Activities), which no registry here serves:
// only the members that the workflow, its activities and its host call.
namespace System.Workflow.Activities
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Workflow.ComponentModel;
    using System.Workflow.Runtime;
    using System.Workflow.Activities.Rules;

    public class SequentialWorkflowActivity : CompositeActivity
    {
    }

    public sealed class EventDrivenActivity : CompositeActivity
    {
    }

    /// <summary>
    /// In WF this property is typed ActivityCondition, so code conditions also fit; here only a
    /// RuleConditionReference can be set.
    /// </summary>
    public sealed class IfElseBranchActivity : CompositeActivity
    {
        public RuleConditionReference Condition { get; set; }
    }

    // Runs the first branch whose condition holds, or that has none.
    public sealed class IfElseActivity : CompositeActivity
    {
        internal override void Run(WorkflowInstance instance, Action closed)
        {
            foreach (IfElseBranchActivity branch in this.Activities)
            {
                if (branch.Condition == null || branch.Condition.Evaluate(branch))
                {
                    branch.Run(instance, closed);
                    return;
                }
            }
            closed();
        }
    }

    // Waits for the event of the first activity of one of its branches; that branch runs, the others are dropped.
    public sealed class ListenActivity : CompositeActivity
    {
        internal override void Run(WorkflowInstance instance, Action closed)
        {
            instance.Wait(this, closed);
        }

        internal EventDrivenActivity BranchFor(Type interfaceType, string eventName)
        {
            return this.Activities.Cast<EventDrivenActivity>().FirstOrDefault(branch =>
            {
                HandleExternalEventActivity handler = (HandleExternalEventActivity)branch.Activities[0];
                return handler.InterfaceType == interfaceType && handler.EventName == eventName;
            });
        }
    }

    /// <summary>
    /// Only EventName and InterfaceType are kept here; WF's activity also has CorrelationToken,
    /// Roles and ParameterBindings, and raises an Invoked event.
    /// </summary>
    public class HandleExternalEventActivity : Activity
    {
        public string EventName { get; set; }

        public Type InterfaceType { get; set; }

        protected virtual void OnInvoked(EventArgs e)
        {
        }

        internal void Invoke(EventArgs e)
        {
            this.OnInvoked(e);
        }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExternalDataExchangeAttribute : Attribute
    {
    }

    public class ExternalDataEventArgs : EventArgs
    {
        public ExternalDataEventArgs(Guid instanceId)
        {
            this.InstanceId = instanceId;
        }

        public Guid InstanceId { get; private set; }
    }

    // Hands each event of a service's [ExternalDataExchange] interfaces to the instance its args name.
    public class ExternalDataExchangeService
    {
        internal WorkflowRuntime Runtime { get; set; }

        public void AddService(object service)
        {
            foreach (Type interfaceType in service.GetType().GetInterfaces().Where(type => type.IsDefined(typeof(ExternalDataExchangeAttribute), false)))
            {
                foreach (EventInfo eventInfo in interfaceType.GetEvents())
                {
                    string eventName = eventInfo.Name;
                    EventHandler<ExternalDataEventArgs> handler = (sender, e) => this.Runtime.GetWorkflow(e.InstanceId).Deliver(interfaceType, eventName, e);
                    eventInfo.AddEventHandler(service, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler.Target, handler.Method));
                }
            }
        }
    }
}

namespace System.Workflow.Activities.Rules
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Workflow.ComponentModel;
    using System.Xml.Linq;

    // Evaluates the named RuleExpressionCondition of the workflow's "<full type name>.rules" resource against the
    // workflow; only the CodeDom expressions that a condition of the form this.Property == "text" is written with.
    public sealed class RuleConditionReference
    {
        public string ConditionName { get; set; }

        internal bool Evaluate(Activity activity)
        {
            Activity workflow = activity.Root;
            XDocument rules;
            using (Stream stream = workflow.GetType().Assembly.GetManifestResourceStream(workflow.GetType().FullName + ".rules"))
            {
                rules = XDocument.Load(stream);
            }
            XElement condition = rules.Descendants(rules.Root.Name.Namespace + "RuleExpressionCondition")
                .Single(element => (string)element.Attribute("Name") == this.ConditionName);
            // An unsupported node throws NotSupportedException here, while WF evaluates any
            // CodeDom expression its rule engine allows.
            return (bool)Evaluate(Operand(condition, "Expression"), workflow);
        }

        private static XElement Operand(XElement expression, string member)
        {
            return expression.Element(expression.Name.Namespace + (expression.Name.LocalName + "." + member)).Elements().Single();
        }

        private static object Evaluate(XElement expression, Activity workflow)
        {
            switch (expression.Name.LocalName)
            {
                case "CodeBinaryOperatorExpression":
                    if ((string)expression.Attribute("Operator") != "ValueEquality")
                    {
                        throw new NotSupportedException((string)expression.Attribute("Operator"));
                    }
                    return object.Equals(Evaluate(Operand(expression, "Left"), workflow), Evaluate(Operand(expression, "Right"), workflow));
                case "CodePropertyReferenceExpression":
                    object target = Evaluate(Operand(expression, "TargetObject"), workflow);
                    return target.GetType().GetProperty((string)expression.Attribute("PropertyName")).GetValue(target);
                case "CodeThisReferenceExpression":
                    return workflow;
                case "CodePrimitiveExpression":
                    return Evaluate(Operand(expression, "Value"), workflow);
                case "String":
                    return expression.Value;
                default:
                    throw new NotSupportedException(expression.Name.LocalName);
            }
        }
    }
}
