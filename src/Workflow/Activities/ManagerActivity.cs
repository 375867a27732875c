/*
 * Looks the employee up in Employees.xml and climbs the manager chain, never testing the
 * employee's own position. The match's user name and email are stored on the activity and recorded
 * as a hand-off without form-edit rights. With no match it throws InvalidOperationException, which
 * ends the instance terminated with that message before this step records any hand-off.
 */
namespace MIBERA.Workflow.Activities
{
    using System;
    using System.Workflow.ComponentModel;
    using System.Xml.Linq;

    // Hands the document to the first of the employee's managers, going up, who holds the position.
    public class ManagerActivity : Activity
    {
        /// <summary>
        /// Only EmployeeUserName is a dependency property, so it can hold an ActivityBind that
        /// GetValue resolves when Execute reads it.
        /// </summary>
        public static DependencyProperty EmployeeUserNameProperty = DependencyProperty.Register("EmployeeUserName", typeof(string), typeof(MIBERA.Workflow.Activities.ManagerActivity));

        public string EmployeeUserName
        {
            get
            {
                return ((string)(base.GetValue(MIBERA.Workflow.Activities.ManagerActivity.EmployeeUserNameProperty)));
            }
            set
            {
                base.SetValue(MIBERA.Workflow.Activities.ManagerActivity.EmployeeUserNameProperty, value);
            }
        }

        public string Position { get; set; }

        public string ManagerUserName { get; set; }

        public string ManagerEmail { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            XElement manager = EmployeeDirectory.FindManager(this.EmployeeUserName, this.Position);
            if (manager == null)
            {
                throw new InvalidOperationException("No manager of employee '" + this.EmployeeUserName + "' holds the position '" + this.Position + "'.");
            }
            this.ManagerUserName = (string)manager.Attribute("UserName");
            this.ManagerEmail = (string)manager.Attribute("Email");
            SquentialWF.DocumentOf(this).HandTo(this.ManagerUserName, this.ManagerEmail, false);
            return ActivityExecutionStatus.Closed;
        }
    }
}
