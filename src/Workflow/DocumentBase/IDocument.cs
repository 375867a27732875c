/*
 * What activities may do to the workflow's document: record a hand-off or replace its page.
 */
namespace MIBERA.Workflow.DocumentBase
{
    using System.Collections.Generic;

    public interface IDocument
    {
        void HandTo(string assignee, string email, bool allowEditOnForm);

        void ImportPage(string filePath, string actionButton, IDictionary<string, object> values);
    }
}
