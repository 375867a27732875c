namespace MIBERA.Workflow.DocumentBase
{
    using System.Collections.Generic;

    // A form page filled with the workflow's values.
    public record ImportedPage(string FilePath, string ActionButton, IDictionary<string, object> Values);
}
