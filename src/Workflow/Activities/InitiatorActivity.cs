namespace MIBERA.Workflow.Activities
{
    using System.Workflow.ComponentModel;
    using System.Xml.Linq;

    // Hands the document back to the employee who started the workflow.
    public class InitiatorActivity : Activity
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            string initiator = (string)SquentialWF.WorkflowProperty(this, "Initiator");
            XElement employee = EmployeeDirectory.Find(initiator);
            SquentialWF.DocumentOf(this).HandTo(initiator, employee == null ? null : (string)employee.Attribute("Email"), false);
            return ActivityExecutionStatus.Closed;
        }
    }
}
