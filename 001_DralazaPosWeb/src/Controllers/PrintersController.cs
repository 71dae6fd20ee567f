/*
 * Serves printers and fiscal printer types to authenticated users. An incoming PrinterModel goes
 * through IsValid(false), is mapped to a Printer entity, handed to the printer service, and the
 * entity that comes back is mapped to PrinterModel again. Fiscal types come from a second service
 * and are returned unmapped.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/printers")]
    [Authorize]
    public class PrintersController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IPrinterService _service;
        private readonly IFiscalPrinterTypeService _fiscalPrinterTypeService;

        public PrintersController(IMapper mapper, IPrinterService service, IFiscalPrinterTypeService fiscalPrinterTypeService)
        {
            _mapper = mapper;
            _service = service;
            _fiscalPrinterTypeService = fiscalPrinterTypeService;
        }

        [HttpGet]
        public IEnumerable<PrinterModel> Search()
        {
            return _mapper.Map<IEnumerable<PrinterModel>>(_service.Search());
        }

        [HttpGet("{id}")]
        public PrinterModel Details([FromRoute] Guid id)
        {
            return _mapper.Map<PrinterModel>(_service.Details(id));
        }

        [HttpPost]
        public PrinterModel Create([FromBody] PrinterModel model)
        {
            // The mapping source is the value IsValid(false) returns, not the model variable, so
            // the check runs before any entity exists or the service is called.
            return _mapper.Map<PrinterModel>(_service.Create(_mapper.Map<Printer>(model.IsValid(false))));
        }

        [HttpPut("{id}")]
        public PrinterModel Update([FromRoute] Guid id, [FromBody] PrinterModel model)
        {
            return _mapper.Map<PrinterModel>(_service.Update(id, _mapper.Map<Printer>(model.IsValid(false))));
        }

        [HttpDelete("{id}")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }

        /// <summary>
        /// Overloads Search under a separate route; countryId is nullable, so a segment that is not
        /// a Guid binds to null and the action still runs, since nothing here checks ModelState.
        /// </summary>
        [HttpGet("fiscalTypes/{countryId}")]
        public IEnumerable<FiscalPrinterType> Search([FromRoute] Guid? countryId)
        {
            return _fiscalPrinterTypeService.Search(countryId);
        }
    }
}
