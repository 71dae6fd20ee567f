/*
 * Maps stock change documents between entity and web model. Entity-to-model copies header, amount
 * and flag fields and attaches a minimal employee built by hand rather than through AutoMapper.
 * Model-to-entity copies identity, header and flag fields only and rejects a null model.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class StockChangeMapper
    {
        public static IEnumerable<StockChangeModel> Map(IEnumerable<StockChange> stockChange, IMapper mapper) =>
            stockChange.Select(e => Map(e, mapper)).ToList();

        /// <summary>
        /// Each element goes through the single-model overload, so a null entry throws the
        /// bad-request exception for the whole list.
        /// </summary>
        public static IEnumerable<StockChange> Map(IEnumerable<StockChangeModel> models) => models.Select(Map).ToList();

        public static StockChangeModel Map(StockChange stockChange, IMapper mapper)
        {
            // Employee is always a new EmployeeModel carrying only Name. When the entity has no
            // employee, the model still gets an EmployeeModel whose Name is null, so a null check
            // on Employee cannot detect a missing employee.
            var model = new StockChangeModel
            {
                Id = stockChange.Id,
                Date = stockChange.Date,
                Number = stockChange.Number,
                Code = stockChange.Code,
                Description = stockChange.Description,
                Status = stockChange.Status,
                SubTotal = stockChange.SubTotal,
                VatAmount = stockChange.VatAmount,
                Total = stockChange.Total,
                EmployeeId = stockChange.EmployeeId,
                PointEmployeeName = stockChange.PointEmployeeName,
                IsStockReset = stockChange.IsStockReset,
                Employee = new EmployeeModel
                {
                    Name = stockChange.Employee?.Name
                }
            };
            
            return model;
        }

        /// <summary>
        /// SubTotal, VatAmount, Total and Employee are not taken from the model; the entity
        /// receives only EmployeeId and PointEmployeeName for the person involved.
        /// </summary>
        public static StockChange Map(StockChangeModel model)
        {
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var stockChange = new StockChange
            {
                Id = model.Id,
                Date = model.Date,
                Number = model.Number,
                Code = model.Code,
                Description = model.Description,
                Status = model.Status,
                EmployeeId = model.EmployeeId,
                PointEmployeeName = model.PointEmployeeName,
                IsStockReset = model.IsStockReset,
            };

            return stockChange;
        }
    }
}
