/*
 * Extends the document item model with sales-order details: a description, print and combo flags,
 * an index number and optional voucher, return, damage and happy-hour values. IsValid checks the
 * description length, then runs the base item checks and merges their errors, throwing one
 * exception for all of them.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class SalesOrderItemModel : DocumentItemModel
    {
        public string Description { get; set; }
        /// <summary>
        /// SalesOrderId has no storage of its own: it reads and writes the inherited DocumentId, so
        /// setting either one changes both.
        /// </summary>
        public Guid SalesOrderId { get => DocumentId; set => DocumentId = value; }
        public SalesOrderModel SalesOrder { get; set; }
        public bool IsComboItem { get; set; }
        public bool IsPrinted { get; set; }
        public double IndexNumber { get; set; }
        public double? VoucherValue { get; set; }
        public bool? ReturnFlag { get; set; }
        public bool? Damaged { get; set; }
        public bool? HappyHourFlag { get; set; }
        public double ScreenLastQuantity { get; set; }

        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();
            if (Description.IsLongerThan(255)) errors.Add("description", ValidationMessage.LongerThan(255));

            // Base errors are caught and merged so that one exception lists every failure; a
            // repeated key would make Dictionary.Add throw ArgumentException.
            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException spe)
            {

                foreach (var e in spe.Errors)
                {
                    errors.Add(e.Key, e.Value);
                }
            }
            


            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
