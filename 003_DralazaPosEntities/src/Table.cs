/*
 * Defines a table with its position, size, status and seating, an optional plan, and an assigned
 * employee and product. It also defines a lighter TableFetchMobile shape that nests an
 * EmployeeMobile. Validation requires an Id, caps Name at 255 characters and rejects a negative
 * Number or People. It collects every failure before throwing one DralazaPosValidationException.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class Table : IActivatableEntity, IEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public int People { get; set; }
        public int TableX { get; set; }
        public int TableY { get; set; }
        /// <summary>
        /// NotMapped keeps these totals out of the persistence mapping. They start at 0 and must be
        /// filled in at run time.
        /// </summary>
        [NotMapped]
        public double LastDayTotal { get; set; }
        [NotMapped]
        public double ActiveTotal { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public TableStatus Status { get; set; }
        public bool Active { get; set; }
        public Guid? TablePlanId { get; set; }
        public TablePlan TablePlan { get; set; }
        public Guid? EmployeeId { get; set; }
        public Employee Employee { get; set; }
        public bool Deleted { get; set; }
        public string Letter { get; set; }
        public Guid? ProductId { get; set; }
        public string Icon { get; set; }
        public string IdentifierCode { get; set; }
        public string SpotId { get; set; }
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            if (this.Id.IsNullOrEmpty())
            {
                dictionary.Add("Id", ValidationMessage.Required());
            }

            if (this.Name.IsLongerThan(255))
            {
                dictionary.Add("Name", ValidationMessage.LongerThan(255));
            }

            // Zero is allowed for Number and People; only values below 0 add an error. For
            // example, People = -1 fails while 0 passes.
            if (this.Number < 0)
            {
                dictionary.Add("Number", ValidationMessage.LessThan(0));
            }

            if (this.People < 0)
            {
                dictionary.Add("People", ValidationMessage.LessThan(0));
            }

            // All four checks run before this line, so a table with an overlong name and a
            // negative number reports both keys. The keys here are capitalized, unlike those of
            // the stock entities.
            if (dictionary.Any()) throw new DralazaPosValidationException(dictionary);

            return this;
        }
    }

    public class TableFetchMobile
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public double LastDayTotal { get; set; }
        public double ActiveTotal { get; set; }
        public string Letter { get; set; }
        public TableStatus Status { get; set; }
        public EmployeeMobile Employee { get; set; }
        public Guid? TablePlanId { get; set; }
    }
}
