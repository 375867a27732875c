namespace MIBERA.Workflow.DocumentBase
{
    using System.Collections.Generic;

    // Keeps, in order, whom the workflow handed the document to, and the last page it imported.
    public class Document : IDocument
    {
        public Document()
        {
            this.HandOffs = new List<HandOff>();
        }

        public List<HandOff> HandOffs { get; private set; }

        public ImportedPage Page { get; private set; }

        public void HandTo(string assignee, string email, bool allowEditOnForm)
        {
            this.HandOffs.Add(new HandOff(assignee, email, allowEditOnForm));
        }

        public void ImportPage(string filePath, string actionButton, IDictionary<string, object> values)
        {
            this.Page = new ImportedPage(filePath, actionButton, values);
        }
    }
}
