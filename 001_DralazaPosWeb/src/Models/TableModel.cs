/*
 * Describes a table on a floor plan: its name and number, seat count, position and size, status,
 * and links to a plan, an employee and a product. IsValid checks only the name length and that
 * number and people are not negative. It gathers every error before throwing one
 * DralazaPosValidationException and ignores close. Two totals are marked as not mapped.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class TableModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }

        public int People { get; set; }

        public int TableX { get; set; }

        public int TableY { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// NotMapped keeps this value out of the column mapping of any Entity Framework model that
        /// reads the attribute, so it is not stored as a column.
        /// </summary>
        [NotMapped]
        public double LastDayTotal { get; set; }

        [NotMapped]
        public double ActiveTotal { get; set; }

        public TableStatus Status { get; set; }

        public bool Active { get; set; }

        public Guid? TablePlanId { get; set; }

        public TablePlanModel TablePlan { get; set; }

        public Guid? EmployeeId { get; set; }

        public EmployeeModel Employee { get; set; }

        public bool Deleted { get; set; }

        public string Letter { get; set; }

        public Guid? ProductId { get; set; }

        public string Icon { get; set; }

        public string IdentifierCode { get; set; }

        public string SpotId { get; set; }

        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Name.IsLongerThan(255))
            {
                errors.Add("Name", ValidationMessage.LongerThan(255));
            }

            // Zero passes and only negative values fail, so -1 is rejected while 0 is kept.
            if (Number < 0)
            {
                errors.Add("Number", ValidationMessage.LessThan(0));
            }

            if (People < 0)
            {
                errors.Add("People", ValidationMessage.LessThan(0));
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
