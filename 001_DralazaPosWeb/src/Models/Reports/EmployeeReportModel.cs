/*
 * Carries the employee report as an identifier plus its list of per-employee rows.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class EmployeeReportModel
    {
        public Guid Id { get; set; }

        public List<EmployeeReportItemModel> Items { get; set; }
    }
}
