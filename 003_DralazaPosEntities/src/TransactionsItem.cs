  /*
   * Holds transaction amounts and an average price per name, grouped by date and type.
   */
  using System.ComponentModel.DataAnnotations.Schema;
    
    namespace Dralaza.Pos.Entities;
    
    public class TransactionsItem
    {
        /// <summary>
        /// The null! initializer silences the nullable warning; Name must be assigned by whoever
        /// fills the record.
        /// </summary>
        public string Name {get; set;} = null!;
    
        public double VatAmount { get; set; }
    
        public double SubTotal { get; set; }

        public double AveragePrice { get; set; }
    
        /// <summary>
        /// Computed on read and not mapped; e.g. VAT 2 plus subtotal 8 gives 10.
        /// </summary>
        [NotMapped]
        public double Total => VatAmount + SubTotal;
    
        public TransactionType? Type {get; set;}

        public DateTime GroupedDate { get; set; }

    }
