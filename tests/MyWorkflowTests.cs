/*
 * Each test starts MyWorkflow on a new runtime with a new Document, since xUnit builds a new
 * fixture per test. It drives the instance with approve or reject events and checks the Document's
 * hand-offs, its current page and the end text left by the completed or terminated handler. The
 * instance runs on the test thread, so every assertion sees the state after the workflow has
 * reached its next wait or has ended. Expected assignees and emails follow the workflow's routing
 * and Employees.xml.
 */
namespace MIBERA.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Workflow.Activities;
    using System.Workflow.Runtime;
    using MIBERA.Workflow.DocumentBase;
    using Xunit;

    // Runs MyWorkflow as the host does: a runtime, the DocumentService behind an ExternalDataExchangeService,
    // a Document, and the approver's decisions raised through the DocumentService.
    public class MyWorkflowTests
    {
        private readonly Document document = new Document();
        private readonly DocumentService documentService = new DocumentService();
        private WorkflowInstance instance;
        private string end;

        /// <summary>
        /// radioButtValue and dropDownValue default to "2"; R-1001 is checked back on the imported
        /// page.
        /// </summary>
        private void Start(string initiator, string radioButtValue = "2", string dropDownValue = "2")
        {
            WorkflowRuntime runtime = new WorkflowRuntime();
            ExternalDataExchangeService dataExchangeService = new ExternalDataExchangeService();
            runtime.AddService(dataExchangeService);
            dataExchangeService.AddService(this.documentService);
            runtime.WorkflowCompleted += (sender, e) => this.end = "completed";
            // Keeps the bare message, which tests match against TerminateActivity's or
            // ManagerActivity's text.
            runtime.WorkflowTerminated += (sender, e) => this.end = e.Exception.Message;
            this.instance = runtime.CreateWorkflow(typeof(MyWorkflow), new Dictionary<string, object>
            {
                { "Initiator", initiator },
                { "Document", this.document },
                { "ctrlwfRadioButtValue", radioButtValue },
                { "wfDropDownList12526Value", dropDownValue },
                { "ctrlReceiptnumberText", "R-1001" },
            });
            this.instance.Start();
        }

        private void Approve(int times)
        {
            for (int i = 0; i < times; i++)
            {
                this.documentService.Approve(this.instance.InstanceId, this.document);
            }
        }

        private string[] Assignees()
        {
            return this.document.HandOffs.Select(handOff => handOff.Assignee).ToArray();
        }

        [Theory]
        [InlineData("RSALEH")]
        [InlineData("NAZIZ")]
        public void Submit_ImportsTheFormAndSendsItToTheDepartmentManager(string initiator)
        {
            this.Start(initiator);

            Assert.EndsWith("NonStockMaterialRecivingByRequester.aspx", this.document.Page.FilePath);
            Assert.Equal("R-1001", this.document.Page.Values["ctrlReceiptnumberText"]);
            // Submitting leaves exactly one hand-off, to MKHOURY for both initiators, and no end
            // text while the workflow waits.
            Assert.Equal(new[] { new HandOff("MKHOURY", "m.khoury@company.example", false) }, this.document.HandOffs);
            Assert.Null(this.end);
        }

        [Theory]
        [InlineData("1", new[] { "MKHOURY", "221-Procurement Section Head", "SNASSER", "262-accountant1" })]
        [InlineData("2", new[] { "MKHOURY", "OHADDAD", "262-accountant1" })]
        public void Condition4_RoutesTheManagersApprovalThenToTheAccountant(string radioButtValue, string[] assignees)
        {
            this.Start("RSALEH", radioButtValue);
            // Radio value "1" passes through four hand-offs in two approvals and "2" through
            // three; the last hand-off, to the accountant position, allows form edits.
            this.Approve(2);

            Assert.Equal(assignees, this.Assignees());
            Assert.True(this.document.HandOffs.Last().AllowEditOnForm);
        }

        [Theory]
        [InlineData("1", new[] { "KYOUNES" })]
        [InlineData("2", new[] { "LFARAH", "262-accountant1", "KYOUNES" })]
        public void Condition5_RoutesTheAccountantsApproval_AndTheLastApprovalImportsTheReceipt(string dropDownValue, string[] assignees)
        {
            this.Start("RSALEH", "2", dropDownValue);
            // With radio "2", two approvals reach the accountant, the third hand-off. One more
            // approval per listed assignee leaves the last of them holding the document, so
            // dropdown "2" needs 2 + 3 = 5 approvals.
            this.Approve(2 + assignees.Length);

            // Skip(3) drops MKHOURY, OHADDAD and the accountant, the hand-offs that radio "2"
            // always starts with.
            Assert.Equal(assignees, this.Assignees().Skip(3));
            Assert.EndsWith("NonStockMaterialRecivingByRequester.aspx", this.document.Page.FilePath);
            this.Approve(1);

            // After KYOUNES approves, the workflow ends completed with the receipt page imported.
            Assert.Equal("completed", this.end);
            Assert.EndsWith("Nonstockpurchasereceiptnew.aspx", this.document.Page.FilePath);
            Assert.Equal(dropDownValue, this.document.Page.Values["wfDropDownList12526Value"]);
        }

        [Theory]
        [InlineData(0, "RSALEH", "r.saleh@company.example")]
        [InlineData(2, "RSALEH", "r.saleh@company.example")]
        [InlineData(3, "KYOUNES", "k.younes@company.example")]
        public void Reject_EndsTerminated_BackToTheInitiatorFromTheManagerOrAccountant(int approvals, string lastAssignee, string email)
        {
            this.Start("RSALEH", "2", "1");
            // After 0 or 2 approvals the last hand-off is back to RSALEH. After 3 it is still
            // KYOUNES's, so that rejection hands nothing back.
            this.Approve(approvals);
            this.documentService.Reject(this.instance.InstanceId, this.document);

            Assert.EndsWith("terminated the workflow.", this.end);
            Assert.Equal(new HandOff(lastAssignee, email, false), this.document.HandOffs.Last());
        }

        [Theory]
        [InlineData("NOBODY")]
        [InlineData("MKHOURY")]
        public void NoDepartmentManager_EndsTerminated_AndTakesNoDecision(string initiator)
        {
            this.Start(initiator);

            // Neither initiator has a '241-Department Manager' above them, so ManagerActivity
            // throws inside Start before any hand-off.
            Assert.Equal("No manager of employee '" + initiator + "' holds the position '241-Department Manager'.", this.end);
            Assert.Empty(this.document.HandOffs);
            // The ended instance is unregistered, so GetWorkflow throws before any event is
            // delivered.
            Assert.Throws<InvalidOperationException>(() => this.Approve(1));
        }
    }
}
