/*
 * Describes one printer: name, port, type, letter dimensions, a dynamic path and an optional link
 * to a fiscal printer type. IsValid requires an Id and a Name, caps Name and Port at 255
 * characters, and throws once with all failures collected.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class Printer : IEntity
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
        public string Port { get; set; }

        public PrinterType PrinterType { get; set; }

        public double LetterDimensionType { get; set; }
        //dopolnitelno za 58mm
        public double LetterDimensionValue { get; set; }

        public string DynamicPath { get; set; }

        /// <summary>
        /// Optional link: the id and the navigation property are both nullable.
        /// </summary>
        public Guid? FiscalPrinterTypeId { get; set; }
        public FiscalPrinterType FiscalPrinterType { get; set; }

        /// <summary>
        /// Port is optional; only its length is checked. Keys are "Id", "Name" and "Port" in this
        /// casing. Example: an empty Name plus a 300-character Port yields two entries and one
        /// throw.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
            {
                errors.Add("Id", ValidationMessage.Required());
            }

            if (Name.IsNullOrEmpty())
            {
                errors.Add("Name", ValidationMessage.Required());
            }

            if (Name.IsLongerThan(255))
            {
                errors.Add("Name", ValidationMessage.LongerThan(255));
            }

            if (Port.IsLongerThan(255))
            {
                errors.Add("Port", ValidationMessage.LongerThan(255));
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }
            return this;
        }
    }
}
