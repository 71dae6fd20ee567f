/*
 * Delivery customer with contact details and an optional AdditionalRequest note. IsValid requires
 * Id, Name and Address, caps Name and Address at 255 characters, and throws all failures together
 * in one DralazaPosValidationException. Otherwise it returns the instance.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities
{
    public class DeliveryClient : IEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Telephone and AdditionalRequest have no presence or length check.
        /// </summary>
        public string Telephone { get; set; }
        public string AdditionalRequest { get; set; }

        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty()) errors.Add("Id", ValidationMessage.Required());
            if (Name.IsNullOrEmpty()) errors.Add("Name", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
            if (Address.IsNullOrEmpty()) errors.Add("Address", ValidationMessage.Required());
            if (Address.IsLongerThan(255)) errors.Add("Address", ValidationMessage.LongerThan(255));

            // Throwing only after every check lets the caller see each failed field at once.
            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
