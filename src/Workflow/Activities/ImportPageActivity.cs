namespace MIBERA.Workflow.Activities
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Workflow.ComponentModel;

    // Fills the page's fields with the workflow's values of the same names and hands the page to the document.
    public class ImportPageActivity : Activity
    {
        public string FilePath { get; set; }

        public string ActionButton { get; set; }

        public List<Parameter> DynamicProperties { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (Parameter parameter in this.DynamicProperties)
            {
                parameter.Value = SquentialWF.WorkflowProperty(this, parameter.Name);
            }
            SquentialWF.DocumentOf(this).ImportPage(this.FilePath, this.ActionButton, this.DynamicProperties.ToDictionary(parameter => parameter.Name, parameter => parameter.Value));
            return ActivityExecutionStatus.Closed;
        }
    }
}
