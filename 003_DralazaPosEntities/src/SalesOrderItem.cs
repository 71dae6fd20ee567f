/*
 * Represents one line of a sales order, stored through the shared document item base, with
 * SalesOrderId mapped onto DocumentId. Validation gathers its own description check and the errors
 * the base reports into one dictionary. It then either throws once with all of them or returns the
 * item.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderItem : DocumentItem, IEntity
    {
        public string Description { get; set; }
        /// <summary>
        /// Aliases the inherited DocumentId, so reading or writing either name touches the same
        /// value.
        /// </summary>
        public Guid SalesOrderId { get => DocumentId; set => DocumentId = value; }
        public SalesOrder SalesOrder { get; set; }
        public bool IsComboItem { get; set; }
        public Guid? ComboParentId { get; set; }
        public SalesOrderItem ComboParent { get; set; }
        [DefaultValue(false)]
        public bool IsPrinted { get; set; } = false;
        [DefaultValue(0)]
        public double IndexNumber { get; set; } = 0;
        public double? VoucherValue { get; set; }
        public bool? ReturnFlag { get; set; }
        public bool? Damaged { get; set; }
        public bool? HappyHourFlag { get; set; }
        [DefaultValue(0)]
        public double ScreenLastQuantity { get; set; } = 0;
        public bool? ServiceFee { get; set; }
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            if (this.Description.IsLongerThan(255))
            {
                dictionary.Add("description", ValidationMessage.LongerThan(255));
            }

            // Catches the base exception so that its errors join the description error instead of
            // ending validation early. Exceptions of any other type pass through.
            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException exc)
            {
                foreach (KeyValuePair<string, string> error in exc.Errors)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, for example if
                    // the base also reports an error under "description".
                    dictionary.Add(error.Key, error.Value);
                }
            }

            if (dictionary.Any()) throw new DralazaPosValidationException(dictionary);

            return this;
        }
    }
}
