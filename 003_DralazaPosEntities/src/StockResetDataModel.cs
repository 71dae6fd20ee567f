/*
 * Shapes the data for a stock reset. A header holds the document, employee, date and per-product
 * lines with new and earlier quantities. A wrapper pairs draft StockChangeItem entities with that
 * closing data.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class StockResetDataModel
    {
        public Guid DocumentId { get; set; }
        public Guid EmployeeId { get; set; }
        public DateTime Date { get; set; }
        public List<StockResetModel> Items { get; set; }
    }

    public class StockResetModel
    {
        public Guid ProductId { get; set; }
        public double Quantity { get; set; }
        public double LastQuantity { get; set; }
        public Guid? EmployeeId { get; set; }
        public string ProductName { get; set; }
    }

    public class StockResetDataModelCose
    {
        public List<StockChangeItem> itemsDraft { get; set; }
        public StockResetDataModel itemsClose { get; set; }
    }
}
