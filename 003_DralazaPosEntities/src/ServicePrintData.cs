/*
 * Carries one print job for a service printer: port, text, order date and optional QR text. Its
 * service type defaults to Tripod and its delivery type defaults to Delivery.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class ServicePrintData
    {
        public string PrinterPort { get; set; }
        public string PrintText { get; set; }
        public DateTime OrderDate { get; set; }
        public ServiceType Type { get; set; } = ServiceType.Tripod;
        public DeliveryType DeliveryType { get; set; } = DeliveryType.Delivery;
        public string QRText { get; set; }
    }
}
