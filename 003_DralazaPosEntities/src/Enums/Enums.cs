namespace Dralaza.Pos.Entities
{
    // The stored numbers follow the raw SQL in the repositories: a sales order that is open is 0,
    // paid 1, cancelled 3, closed 4, issued 5 and amended 6; a closed purchase or stock change is 1
    // (Completed); names that spell one state twice share its number.
    public enum DocumentStatus
    {
        Draft = 0,
        New = Draft,
        Open = Draft,
        Opened = Draft,
        Paid = 1,
        Payed = Paid,
        Completed = Paid,
        Printed = 2,
        Cancelled = 3,
        Cancel = Cancelled,
        Closed = 4,
        Issued = 5,
        Ammended = 6,
        None = 7,
        Clockout = 8,
        Served = 9,
        Returned = 10,
        Processing = 11,
        Pending = 12,
        Confirmed = 13,
        Authorized = 14,
        WaitingPayment = 15,
        WaitingConfirmation = 16,
        Void = 17,
        Preorder = 18,
        Ordered = 19,
        Paused = 20,
        Invoiced = 21,
        InProgress = 22,
        Held = 23,
        Finalized = 24,
        Comment = 26,
        Annulled = 27,
        OK_CREDIT = 28
    }

    // 0 is served here, 1 delivered, 2 taken away (the delivery report names them so).
    public enum DeliveryType
    {
        None = 0,
        DineIn = None,
        Table = None,
        Inhouse = None,
        Local = None,
        Delivery = 1,
        DELIVERY = Delivery,
        Takeaway = 2,
        TAKEAWAY = Takeaway,
        Drive = Takeaway,
        Wolt = 3,
        COD = 4,
        FastDelivery = 5
    }

    // The numbers follow the report SQL: 0 fiscal, 1 not fiscal, 2 card (shown with its bank),
    // 3 no payment, 4 invoice, 5 bank, 7 debt.
    public enum PaymentMethod
    {
        Cash = 0,
        Fiscal = Cash,
        NonCash = 1,
        OSTALO_BEZGOTOVINSKO = NonCash,
        Card = 2,
        BankAccount = Card,
        PaymentCard = Card,
        Free = 3,
        Staff = Free,
        CashInvoice = 4,
        Bank = 5,
        Virman = Bank,
        Pending = 6,
        Unpaid = 7,
        Account = Unpaid,
        CardInvoice = 8,
        CashFiscal = 9,
        Promocion = 10
    }

    public enum PaymentType
    {
        Payment = 0,
        Refund = 1
    }

    public enum PaymentTypeModel
    {
        Paysera = 0,
        SWINTO = 1
    }

    // Timed products are type 2 in the table totals query.
    public enum ProductType
    {
        Simple = 0,
        Normal = Simple,
        Compound = 1,
        Service = 2,
        Fluid = 3,
        ComboItem = 4,
        Initial = 5
    }

    // 1 charges in proportion to the time, 2 by whole time slices.
    public enum PriceType
    {
        Fixed = 0,
        Proportional = 1,
        Slices = 2,
        Price = 3,
        Barter = 4,
        OnlyWhenItemIsActive = 5,
        OnlyWhenItemIsLastInCombo = 6
    }

    public enum TimeType
    {
        Minutes = 0,
        Hours = 1
    }

    // A free table is 0 and a busy one 1 in the table queries.
    public enum TableStatus
    {
        Free = 0,
        Available = Free,
        Te_Lira = Free,
        Busy = 1,
        Occupied = Busy
    }

    // A regular shift is 0; closing the day sets 1.
    public enum ClockTimeType
    {
        Regular = 0,
        Daily = 1
    }

    // The codes follow the transactions SQL (DocumentRepository): 0 sales orders (payments in the
    // totals), 1 purchases, 2 expense purchases, 3 waiter expenses.
    public enum TransactionType
    {
        Sales = 0,
        Cash = Sales,
        Purchase = 1,
        Card = Purchase,
        Wastage = 2,
        Voucher = Wastage,
        Return = 3,
        Bill = Return,
        Adjust = 4,
        Recover = 5,
        Complimentary = 6,
        Normal = 7,
        Bank = 8
    }

    // Every status before Done counts as still to prepare.
    public enum DisplayScreenOrderItemStatus
    {
        None = 0,
        Pending = 1,
        Done = 2
    }

    public enum PrinterType
    {
        Regular = 0,
        Fiscal = 1
    }

    // A service ticket (text and QR code) is drawn as the fiscal-printer layout, a kitchen label
    // as the QR-code-printer layout.
    public enum ServiceType
    {
        FiscalPrinter = 0,
        SERVICE = FiscalPrinter,
        QrCodePrinter = 1,
        KDS = QrCodePrinter,
        Tripod = 2
    }

    public enum AuditEventAction
    {
        Create = 0,
        Update = 1,
        Delete = 2
    }

    public enum CategoryType
    {
        Kuzhine = 0,
        Shank = 1
    }

    // Order matters: a grouping at or below Day gives raw rows.
    public enum GroupBy
    {
        None = 0,
        Day = 1,
        DAY = Day,
        Week = 2,
        Month = 3,
        Quarter = 4,
        Year = 5,
        Millennium = 6,
        RollingDay = 7,
        RollingMonth = 8,
        RollingQuarter = 9,
        RollingYear = 10
    }

    public enum Comparison
    {
        None = 0,
        Solo = 1,
        Compare = 2,
        Daily = 3,
        Monthly = 4,
        ExportMonthly = 5
    }

    public enum SeatStatusFilter
    {
        Confirmed = 0,
        Paid = 1,
        Annulled = 2
    }
}
