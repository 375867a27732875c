namespace MIBERA.Workflow.Activities
{
    using System;
    using System.Workflow.Activities;
    using MIBERA.Workflow.DocumentBase;

    // Waits for an approver's decision on the document (an IDocumentService event) and takes the document it carries.
    public class DocumentActionActivity : HandleExternalEventActivity
    {
        public string ActionTitle { get; set; }

        public IDocument Document { get; set; }

        protected override void OnInvoked(EventArgs e)
        {
            this.Document = ((DocumentEventArgs)e).Document;
        }
    }
}
