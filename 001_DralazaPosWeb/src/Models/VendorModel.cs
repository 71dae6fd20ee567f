/*
 * Holds a vendor's identity, tax numbers, contact details and status flags. IsValid requires a
 * name and a fiscal number and caps the name and each optional text field at 255 characters. It
 * gathers all failures into one dictionary before throwing a single DralazaPosValidationException,
 * so every field's error comes back at once. The close argument plays no part.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class VendorModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string BusinessNumber { get; set; }

        public string FiscalNumber { get; set; }

        public string VatNumber { get; set; }

        public string Email { get; set; }

        public string Website { get; set; }

        public string Address { get; set; }

        public string ContactPerson { get; set; }

        public string Telephone { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Error keys are the strings below exactly as written, with Name capitalised and the
        /// others in camel case, so clients must match them exactly.
        /// </summary>
        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // Name and fiscalNumber are the only required fields; business number, telephone,
            // address, website, email and contact person are checked for length only.
            if (Name.IsNullOrEmpty())
            {
                errors.Add("Name", ValidationMessage.Required());
            }

            if (Name.IsLongerThan(255))
            {
                errors.Add("Name", ValidationMessage.LongerThan(255));
            }

            if (FiscalNumber.IsLongerThan(255))
            {
                errors.Add("fiscalNumber", ValidationMessage.LongerThan(255));
            }

            if (FiscalNumber.IsNullOrEmpty())
            {
                errors.Add("fiscalNumber", ValidationMessage.Required());
            }

            if (BusinessNumber.IsLongerThan(255))
            {
                errors.Add("businessNumber", ValidationMessage.LongerThan(255));
            }

            if (Telephone.IsLongerThan(255))
            {
                errors.Add("telephone", ValidationMessage.LongerThan(255));
            }

            if (Address.IsLongerThan(255))
            {
                errors.Add("address", ValidationMessage.LongerThan(255));
            }

            if (Website.IsLongerThan(255))
            {
                errors.Add("website", ValidationMessage.LongerThan(255));
            }

            if (Email.IsLongerThan(255))
            {
                errors.Add("email", ValidationMessage.LongerThan(255));
            }

            if (ContactPerson.IsLongerThan(255))
            {
                errors.Add("contactPerson", ValidationMessage.LongerThan(255));
            }

            // Because the exception is thrown only after all checks, a vendor with no name and a
            // 300-character email reports both problems together.
            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
