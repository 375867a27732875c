/*
 * Records a hand-off of the workflow's Document to UserName at UserEmail, without form-edit
 * rights, and closes at once so the next activity runs.
 */
namespace MIBERA.Workflow.Activities
{
    using System.Workflow.ComponentModel;

    // Hands the document to the named employee.
    public class EmployeeActivity : Activity
    {
        public string EmployeeName { get; set; }

        public string UserName { get; set; }

        public string UserEmail { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            SquentialWF.DocumentOf(this).HandTo(this.UserName, this.UserEmail, false);
            return ActivityExecutionStatus.Closed;
        }
    }
}
