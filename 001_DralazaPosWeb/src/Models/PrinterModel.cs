/*
 * Describes a printer with its name, port, type, letter dimension values, a path and an optional
 * fiscal printer type; IsValid requires a name and caps the name and port at 255 characters.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class PrinterModel : BaseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Port { get; set; }        
        public PrinterType PrinterType { get; set; }
        public double LetterDimensionType { get; set; }
        public double LetterDimensionValue { get; set; }
        public string DynamicPath { get; set; }
        public Guid? FiscalPrinterTypeId { get; set; }
        public FiscalPrinterType FiscalPrinterType { get; set; }

        /// <summary>
        /// All three checks run before anything is thrown, so one exception can report both a name
        /// and a port problem; close is not consulted.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Name.IsNullOrEmpty()) errors.Add("Name", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
            if (Port.IsLongerThan(255)) errors.Add("Port", ValidationMessage.LongerThan(255));

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
