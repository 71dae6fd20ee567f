/*
 * Carries a sales order and its entity items, together with payment details and boolean switches
 * named for item creation, status change, printing, fiscal handling and closing. It has no
 * validation.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models;

public class FastConfigModel
{
    public List<SalesOrderItem> Items { get; set; }
    public SalesOrderModel Order { get; set; }
    public string PaymentDescription { get; set; }
    public Guid? BankId { get; set; }
    public bool CreateItems { get; set; }
    public bool ChangeStatus { get; set; }
    public bool Print { get; set; }
    public bool PrintTotal { get; set; }
    public bool Fiscal { get; set; }
    public bool CloseOrder { get; set; }
    public string SpotId { get; set; }
}
