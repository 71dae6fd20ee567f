/*
 * Maps vendor purchase documents between entity and web model. Entity-to-model copies header,
 * amount and invoice fields, builds a minimal employee by hand, and attaches the vendor through
 * the injected AutoMapper instance when present. Model-to-entity rejects a null model, copies
 * header and invoice fields, and sets VendorId only when the model has a value; it rebuilds
 * neither vendor nor employee.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class VendorPurchaseMapper
    {
        /// <summary>
        /// ToList maps eagerly. A null sequence throws ArgumentNullException from Select, and a
        /// null element throws NullReferenceException in the single-item overload.
        /// </summary>
        public static IEnumerable<VendorPurchaseModel> Map(IEnumerable<VendorPurchase> vendorPurchase, IMapper mapper) =>
            vendorPurchase.Select(e => Map(e, mapper)).ToList();

        public static IEnumerable<VendorPurchase> Map(IEnumerable<VendorPurchaseModel> models) => models.Select(Map).ToList();

        public static VendorPurchaseModel Map(VendorPurchase vendorPurchase, IMapper mapper)
        {
            // Employee is always created with only Name, so a purchase without an employee still
            // yields a non-null EmployeeModel with a null Name.
            var model = new VendorPurchaseModel
            {
                Id = vendorPurchase.Id,
                Date = vendorPurchase.Date,
                Number = vendorPurchase.Number,
                Code = vendorPurchase.Code,
                Description = vendorPurchase.Description,
                Status = vendorPurchase.Status,
                SubTotal = vendorPurchase.SubTotal,
                VatAmount = vendorPurchase.VatAmount,
                Total = vendorPurchase.Total,
                VendorId = vendorPurchase.VendorId,
                InvoiceNumber = vendorPurchase.InvoiceNumber,
                EmployeeId = vendorPurchase.EmployeeId,
                InvoiceDate = vendorPurchase.InvoiceDate,
                Employee = new EmployeeModel
                {
                    Name = vendorPurchase.Employee?.Name
                },
                PurchaseInvoicePayment = vendorPurchase.PurchaseInvoicePayment,
                Expense = vendorPurchase.Expense
            };
            
            if (vendorPurchase.Vendor != null) model.Vendor = mapper.Map<VendorModel>(vendorPurchase.Vendor);

            return model;
        }

        /// <summary>
        /// SubTotal and VatAmount are copied back, but Total is not set here.
        /// </summary>
        public static VendorPurchase Map(VendorPurchaseModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var vendorPurchase = new VendorPurchase
            {
                Id = model.Id,
                Date = model.Date,
                Number = model.Number,
                Code = model.Code,
                Description = model.Description,
                Status = model.Status,
                SubTotal = model.SubTotal,
                VatAmount = model.VatAmount,
                InvoiceNumber = model.InvoiceNumber,
                EmployeeId = model.EmployeeId,
                InvoiceDate = model.InvoiceDate,
                PurchaseInvoicePayment = model.PurchaseInvoicePayment,
                Expense = model.Expense
            };

            // VendorId is unwrapped only after the IsNotNull check, since .Value on an empty
            // nullable throws InvalidOperationException; otherwise the entity keeps its
            // constructed VendorId.
            if (model.VendorId.IsNotNull()) vendorPurchase.VendorId = model.VendorId.Value;

            return vendorPurchase;
        }
    }
}
