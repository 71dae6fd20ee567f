/*
 * Describes one component of a combo product: which product, under which parent product, in what
 * quantity and at what combo price. It also holds an optional preselected product and quantity,
 * print and quantity-lock flags, and per-channel stock flags for delivery, take-away and in-house.
 * IsValid checks the fields, collects every failure into one dictionary and throws a single
 * validation exception, or returns the same instance so calls can chain.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System.ComponentModel;
namespace Dralaza.Pos.Entities
{
    public class ProductItem : IEntity
    {
        #region Properties

        public Guid Id { get; set; }

        public Guid? ProductId { get; set; }
        public Product Product { get; set; }

        public double Quantity { get; set; }

        public double ComboPrice { get; set; }

        public bool IsDynamicCombo { get; set; }

        public Guid? ParentProductId { get; set; }
        public Product ParentProduct { get; set; }

        public int? Order { get; set; }

        public Guid? PreselectedProductId { get; set; }

        public Product PreselectedProduct { get; set; }

        public double? PreselectedQuantity { get; set; }

        public bool LockQuantity { get; set; }
        public bool DoNotPrint { get; set; }

        /// <summary>
        /// DefaultValue is metadata that serializers and designers can read; it does not assign the
        /// property, so a plain new instance still starts at false.
        /// </summary>
        [DefaultValue(true)]
        public bool StockDelivery { get; set; }

        [DefaultValue(true)]
        public bool StockTakeAway { get; set; }

        [DefaultValue(true)]
        public bool StockInHouse { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Id, ProductId and ParentProductId must all be present. Quantity fails only when
        /// negative, so zero passes. All failures are reported together, for example a missing Id
        /// plus a Quantity of -2 gives two entries in one exception.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
                errors.Add("id", ValidationMessage.Required());

            if (ProductId.IsNullOrEmpty())
                errors.Add("productId", ValidationMessage.Required());

            if (Quantity < 0)
                errors.Add("quantity", ValidationMessage.LessThan(1));

            if (ParentProductId.IsNullOrEmpty())
                errors.Add("parentProductId", ValidationMessage.Required());

            if (errors.Any())
                throw new DralazaPosValidationException(errors);

            return this;
        }
        #endregion
    }
}
