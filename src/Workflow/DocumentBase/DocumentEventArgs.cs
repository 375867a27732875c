/*
 * Carries the instance id that routes an approve or reject event, plus the document that event
 * concerns.
 */
namespace MIBERA.Workflow.DocumentBase
{
    using System;
    using System.Workflow.Activities;

    public class DocumentEventArgs : ExternalDataEventArgs
    {
        public DocumentEventArgs(Guid instanceId, IDocument document)
            : base(instanceId)
        {
            this.Document = document;
        }

        public IDocument Document { get; private set; }
    }
}
