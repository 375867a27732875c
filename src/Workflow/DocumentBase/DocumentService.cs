/*
 * Raises the approve or reject event for one instance. The handler that
 * ExternalDataExchangeService.AddService attaches routes it to that instance and runs it before
 * the call returns.
 */
namespace MIBERA.Workflow.DocumentBase
{
    using System;

    // The approver's buttons: approve or reject the document of one workflow instance.
    public class DocumentService : IDocumentService
    {
        public event EventHandler<DocumentEventArgs> RaiseApproveDocumentWorkflowEvent;

        public event EventHandler<DocumentEventArgs> RaiseRejectDocumentWorkflowEvent;

        public void Approve(Guid instanceId, IDocument document)
        {
            // Without that handler the event is null and this call throws NullReferenceException.
            this.RaiseApproveDocumentWorkflowEvent(this, new DocumentEventArgs(instanceId, document));
        }

        public void Reject(Guid instanceId, IDocument document)
        {
            this.RaiseRejectDocumentWorkflowEvent(this, new DocumentEventArgs(instanceId, document));
        }
    }
}
