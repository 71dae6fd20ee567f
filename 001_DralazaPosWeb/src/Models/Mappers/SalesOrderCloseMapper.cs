/*
 * Converts sales-order close data between entity and model. From entity to model, only the
 * attached payment is carried over, and PaymentMapper does that work. The collection overloads map
 * element by element and return lists built at call time.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class SalesOrderCloseMapper
    {
        public static IEnumerable<SalesOrderCloseModel> Map(IEnumerable<SalesOrderClose> salesOrders, IMapper mapper)
        {
            return salesOrders.Select(e => Map(e, mapper)).ToList();
        }

        public static IEnumerable<SalesOrderClose> Map(IEnumerable<SalesOrderCloseModel> models)
        {
            return models.Select(Map).ToList();
        }

        public static SalesOrderCloseModel Map(SalesOrderClose salesOrderClose, IMapper mapper)
        {
            var model = new SalesOrderCloseModel();

            // A close without a payment leaves model.Payment at its default rather than passing
            // null to PaymentMapper, whose entity overload has no null check.
            if (salesOrderClose.Payment != null)
            {
                model.Payment = PaymentMapper.Map(salesOrderClose.Payment);
            }
            return model;
        }

        public static SalesOrderClose Map(SalesOrderCloseModel model)
        {
            // Null input is rejected as a bad request before a new SalesOrderClose is created and
            // returned.
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var salesOrderClose = new SalesOrderClose();
            return salesOrderClose;
        }

    }
}
