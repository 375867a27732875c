namespace MIBERA.Workflow.Activities
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    // Employees.xml beside the program: each employee's user name, name, email, position and manager's user name.
    internal static class EmployeeDirectory
    {
        private static readonly XElement Employees = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Employees.xml"));

        internal static XElement Find(string userName)
        {
            return Employees.Elements("Employee").FirstOrDefault(employee => (string)employee.Attribute("UserName") == userName);
        }

        // The first of the employee's managers, going up, who holds the position; null when none does.
        internal static XElement FindManager(string userName, string position)
        {
            XElement employee = Find(userName);
            while (employee != null)
            {
                employee = Find((string)employee.Attribute("Manager"));
                if (employee != null && (string)employee.Attribute("Position") == position)
                {
                    return employee;
                }
            }
            return null;
        }
    }
}
