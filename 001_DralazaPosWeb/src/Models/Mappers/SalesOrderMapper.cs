/*
 * Converts sales orders between the persistence entity and the web model in both directions.
 * Entity-to-model copies the scalar fields. It then fills each navigation property that is
 * present: employees, table and delivery client go through the injected AutoMapper instance, while
 * items and payment go through SalesOrderItemMapper and PaymentMapper. Model-to-entity copies
 * scalars only, rejects a null model with a bad-request exception, and sets four foreign keys only
 * when the model carries a value. The list overloads apply the single-item overloads to each
 * element.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class SalesOrderMapper
    {
        /// <summary>
        /// ToList materializes the result, so each order is mapped once here rather than each time
        /// the caller enumerates. A null sequence makes Select throw ArgumentNullException, and a
        /// null element throws NullReferenceException at the first property read.
        /// </summary>
        public static IEnumerable<SalesOrderModel> Map(IEnumerable<SalesOrder> salesOrders, IMapper mapper) =>
            salesOrders.Select(e => Map(e, mapper)).ToList();

        /// <summary>
        /// The method group binds to the single-model overload, so one null entry raises the
        /// bad-request exception and stops the whole conversion.
        /// </summary>
        public static IEnumerable<SalesOrder> Map(IEnumerable<SalesOrderModel> models) => models.Select(Map).ToList();

        /// <summary>
        /// A navigation property that is null on the entity is skipped, and the model's matching
        /// property keeps whatever SalesOrderModel starts it with; the matching foreign key is
        /// still copied in the initializer.
        /// </summary>
        public static SalesOrderModel Map(SalesOrder salesOrder, IMapper mapper)
        {
            var model = new SalesOrderModel
            {
                Id = salesOrder.Id,
                Date = salesOrder.Date,
                Number = salesOrder.Number,
                Code = salesOrder.Code,
                Description = salesOrder.Description,
                Status = salesOrder.Status,
                SubTotal = salesOrder.SubTotal,
                VatAmount = salesOrder.VatAmount,
                Total = salesOrder.Total,
                DeliveryLocation = salesOrder.DeliveryLocation,
                DeliveryType = salesOrder.DeliveryType,
                NrPeople = salesOrder.NrPeople,
                TableId = salesOrder.TableId,
                EmployeeId = salesOrder.EmployeeId,
                DeliveryClientId = salesOrder.DeliveryClientId,
                IssuedFiscal = salesOrder.IssuedFiscal,
                LastUpdated = salesOrder.LastUpdated,
                DeliveryCompleted = salesOrder.DeliveryCompleted,
                DeliveryEmployeeId = salesOrder.DeliveryEmployeeId,
                ReturnFlag = salesOrder.ReturnFlag,
                ClientId = salesOrder.ClientId,
                DamagedFlag = salesOrder.DamagedFlag,
                StaffFlag = salesOrder.StaffFlag,
                ApprovedBy = salesOrder.ApprovedBy,
                InvoiceClientId = salesOrder.InvoiceClientId,
                OrdersRelationId = salesOrder.OrdersRelationId,
                IssuedTotalOrdersInvoice = salesOrder.IssuedTotalOrdersInvoice
            };
            
            if (salesOrder.Employee != null) model.Employee = mapper.Map<EmployeeModel>(salesOrder.Employee);
            
            if (salesOrder.DeliveryEmployee != null) model.DeliveryEmployee = mapper.Map<EmployeeModel>(salesOrder.DeliveryEmployee);

            if (salesOrder.Table != null) model.Table = mapper.Map<TableModel>(salesOrder.Table);

            // Items are handed to SalesOrderItemMapper together with the IMapper so their nested
            // objects can also be mapped; Payment's mapper below is called without it.
            if (salesOrder.SalesOrderItems != null) model.SalesOrderItems = SalesOrderItemMapper.Map(salesOrder.SalesOrderItems, mapper);

            if (salesOrder.DeliveryClient != null) model.DeliveryClient = mapper.Map<DeliveryClientModel>(salesOrder.DeliveryClient);

            if (salesOrder.Payment != null) model.Payment = PaymentMapper.Map(salesOrder.Payment);
            
            return model;
        }

        /// <summary>
        /// Total is read from the entity in the other direction but is not set here, and no
        /// navigation object is rebuilt, so the entity leaves this method with identifiers and
        /// scalar values only.
        /// </summary>
        public static SalesOrder Map(SalesOrderModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var salesOrder = new SalesOrder
            {
                Id = model.Id,
                Date = model.Date,
                Number = model.Number,
                Code = model.Code,
                Description = model.Description,
                Status = model.Status,
                DeliveryLocation = model.DeliveryLocation,
                DeliveryType = model.DeliveryType,
                NrPeople = model.NrPeople,
                SubTotal = model.SubTotal,
                VatAmount = model.VatAmount,
                IssuedFiscal = model.IssuedFiscal,
                LastUpdated = model.LastUpdated,
                DeliveryCompleted = model.DeliveryCompleted,
                DeliveryEmployeeId = model.DeliveryEmployeeId,
                ReturnFlag = model.ReturnFlag,
                ClientId = model.ClientId,
                DamagedFlag = model.DamagedFlag,
                StaffFlag = model.StaffFlag,
                ApprovedBy = model.ApprovedBy,
                InvoiceClientId = model.InvoiceClientId,
                OrdersRelationId = model.OrdersRelationId,
                IssuedTotalOrdersInvoice = model.IssuedTotalOrdersInvoice
            };
            
            // TableId, EmployeeId, DeliveryEmployeeId and DeliveryClientId are unwrapped with
            // .Value only after the IsNotNull check, because .Value on an empty nullable throws
            // InvalidOperationException; when the check fails, the entity field keeps the value it
            // was constructed with.
            if (model.TableId.IsNotNull()) salesOrder.TableId = model.TableId.Value;
            if (model.EmployeeId.IsNotNull()) salesOrder.EmployeeId = model.EmployeeId.Value;
            if (model.DeliveryEmployeeId.IsNotNull()) salesOrder.DeliveryEmployeeId = model.DeliveryEmployeeId.Value;
            if (model.DeliveryClientId.IsNotNull()) salesOrder.DeliveryClientId = model.DeliveryClientId.Value;

            return salesOrder;
        }
    }
}
