namespace MIBERA.Workflow.Activities
{
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;
    using MIBERA.Workflow.DocumentBase;

    public class SquentialWF : SequentialWorkflowActivity
    {
        public Category Category { get; set; }

        // The property of that name (its Document, Initiator, a form's field) of the workflow that runs the activity.
        internal static object WorkflowProperty(Activity activity, string propertyName)
        {
            while (activity.Parent != null)
            {
                activity = activity.Parent;
            }
            return activity.GetType().GetProperty(propertyName).GetValue(activity);
        }

        internal static IDocument DocumentOf(Activity activity)
        {
            return (IDocument)WorkflowProperty(activity, "Document");
        }
    }
}
