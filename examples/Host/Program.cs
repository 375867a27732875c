/*
 * Runs MyWorkflow from the console. Each name=value argument becomes a workflow property, and the
 * shared Document is added to them. DocumentService is wired through ExternalDataExchangeService
 * so that its events reach the instance. Each pass of the loop prints the document's page if it is
 * a new one, prints any hand-offs not printed yet, and stops once a completed or terminated
 * handler has set the end text; otherwise it reads a command. Instances run on this thread, so
 * each Approve or Reject returns after the workflow has moved on, and the next pass shows its
 * effect.
 */
namespace MIBERA.Host
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Workflow.Activities;
    using System.Workflow.Runtime;
    using MIBERA.Workflow.DocumentBase;

    // Does the host's part: what the web application does when a requester submits the form (start MyWorkflow with
    // the form's values) and when an approver presses a button (approve or reject), one command a line.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The split is at the first '=' only, so Note=a=b sets Note to "a=b"; an argument
            // without '=' or a repeated name throws here.
            Dictionary<string, object> properties = args.Select(argument => argument.Split('=', 2)).ToDictionary(pair => pair[0], pair => (object)pair[1]);
            Document document = new Document();
            // This is set after parsing, so it replaces any argument named Document.
            properties["Document"] = document;

            WorkflowRuntime runtime = new WorkflowRuntime();
            ExternalDataExchangeService dataExchangeService = new ExternalDataExchangeService();
            runtime.AddService(dataExchangeService);
            DocumentService documentService = new DocumentService();
            dataExchangeService.AddService(documentService);
            string end = null;
            // Attached before Start, since the instance can already end inside Start, as when no
            // manager is found.
            runtime.WorkflowCompleted += (sender, e) => end = "completed";
            runtime.WorkflowTerminated += (sender, e) => end = "terminated: " + e.Exception.Message;
            runtime.StartRuntime();

            WorkflowInstance instance = runtime.CreateWorkflow(typeof(MyWorkflow), properties);
            instance.Start();
            int handOffsShown = 0;
            ImportedPage pageShown = null;
            while (true)
            {
                if (document.Page != pageShown)
                {
                    pageShown = document.Page;
                    Console.WriteLine("page: " + pageShown.FilePath + " [" + pageShown.ActionButton + "] " + string.Join(", ", pageShown.Values.Select(value => value.Key + "=" + value.Value)));
                }
                for (; handOffsShown < document.HandOffs.Count; handOffsShown++)
                {
                    HandOff handOff = document.HandOffs[handOffsShown];
                    Console.WriteLine("to: " + handOff.Assignee + (handOff.Email == null ? "" : " <" + handOff.Email + ">") + (handOff.AllowEditOnForm ? ", may edit the form" : ""));
                }
                if (end != null)
                {
                    Console.WriteLine(end);
                    return;
                }
                string line = Console.ReadLine();
                if (line == null)
                {
                    return;
                }
                // Approve and Reject throw InvalidOperationException when the instance has ended
                // or is not waiting for that event; the message is printed and the loop reads on.
                try
                {
                    if (line == "approve")
                    {
                        documentService.Approve(instance.InstanceId, document);
                    }
                    else if (line == "reject")
                    {
                        documentService.Reject(instance.InstanceId, document);
                    }
                    else
                    {
                        Console.WriteLine("commands: approve, reject");
                    }
                }
                catch (InvalidOperationException exception)
                {
                    Console.WriteLine(exception.Message);
                }
            }
        }
    }
}
