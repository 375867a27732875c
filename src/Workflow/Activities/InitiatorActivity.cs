namespace MIBERA.Workflow.Activities
{
    using System.Workflow.ComponentModel;

    // Hands the document back to the employee who started the workflow.
    public class InitiatorActivity : Activity
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            string initiator = (string)SquentialWF.WorkflowProperty(this, "Initiator");
            SquentialWF.DocumentOf(this).HandTo(initiator, (string)EmployeeDirectory.Find(initiator).Attribute("Email"), false);
            return ActivityExecutionStatus.Closed;
        }
    }
}
