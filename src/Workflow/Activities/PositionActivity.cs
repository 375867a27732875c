/*
 * Records a hand-off whose assignee is the Position text itself, with no email and AllowEditOnForm
 * passed through, then closes at once.
 */
namespace MIBERA.Workflow.Activities
{
    using System.Workflow.ComponentModel;

    // Hands the document to whoever holds the position.
    public class PositionActivity : Activity
    {
        public string Position { get; set; }

        public bool AllowEditOnForm { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            SquentialWF.DocumentOf(this).HandTo(this.Position, null, this.AllowEditOnForm);
            return ActivityExecutionStatus.Closed;
        }
    }
}
