/*
 * A measurement unit that can point to a parent unit, with a RelativeValue and with Active and
 * Deleted flags from IActivatableEntity. IsValid collects failures into one dictionary and throws
 * them together in a single validation exception; otherwise it returns the unit itself.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
namespace Dralaza.Pos.Entities
{
    public class ProductUnit : IActivatableEntity
    {
        #region Properties
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Optional self-reference: a null id means the unit has no parent.
        /// </summary>
        public Guid? ParentUnitId { get; set; }
        public ProductUnit ParentUnit { get; set; }
        public double RelativeValue { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        #endregion

        #region Methods


        /// <summary>
        /// Id and Name are required, and Name may hold at most 255 characters; a 300-character name
        /// adds one "name" entry.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
                errors.Add("id", ValidationMessage.Required());

            if (Name.IsNullOrEmpty())
                errors.Add("name", ValidationMessage.Required());

            if (Name.IsLongerThan(255))
                errors.Add("name", ValidationMessage.LongerThan(255));

            if (errors.Any())
                throw new DralazaPosValidationException(errors);

            return this;
        }
        #endregion
    }
}
