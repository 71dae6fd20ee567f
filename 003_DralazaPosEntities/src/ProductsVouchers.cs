/*
 * Links a voucher to a product or a product category, with a default flag and an optional date
 * window that may repeat.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
namespace Dralaza.Pos.Entities
{
    public class ProductsVouchers : IEntity
    {
        #region Properties
        public Guid Id { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductCategoryId { get; set; }
        public Guid VoucherId { get; set; }
        public Voucher Voucher { get; set; }
        public bool Default { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public bool Repeats { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Nothing is ever added to the dictionary, so this always returns this and never throws.
        /// Checks placed before the Any test would be reported the same way as in the other
        /// entities.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (errors.Any())
                throw new DralazaPosValidationException(errors);

            return this;
        }
        #endregion
    }
}
