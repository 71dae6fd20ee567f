using Google.Protobuf.Collections;

namespace Dralaza.Pos.Fiscalization
{
    /// <summary>
    /// A printed fiscal coupon as it is reported to the fiscalization service: amounts in minor
    /// units (cents), times as Unix milliseconds, and the printed lines.
    /// </summary>
    public class PosCoupon
    {
        public long CouponId { get; set; }
        public long Time { get; set; }
        public long Total { get; set; }
        public long TotalNoTax { get; set; }
        public long TotalTax { get; set; }
        public int ReferenceNo { get; set; }
        public string OperatorId { get; set; }
        public string VerificationNo { get; set; }
        public RepeatedField<CouponItem> Items { get; } = new RepeatedField<CouponItem>();
    }

    /// <summary>One printed line of a coupon; prices in minor units.</summary>
    public class CouponItem
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public string TaxRate { get; set; }
        public string Type { get; set; }
        public long Price { get; set; }
        public long Total { get; set; }
        public float Quantity { get; set; }
    }
}
