namespace MIBERA.Workflow.Activities
{
    // A field of an imported page.
    public class Parameter
    {
        public string Name { get; set; }

        public ParameterType Type { get; set; }

        public object Value { get; set; }
    }
}
