namespace MIBERA.Workflow.DocumentBase
{
    // One step of the document's route: who it went to, their email, and whether they may edit the form.
    public record HandOff(string Assignee, string Email, bool AllowEditOnForm);
}
