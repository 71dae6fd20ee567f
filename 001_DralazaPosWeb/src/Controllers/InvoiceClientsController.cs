/*
 * Exposes invoice clients over REST under api/invoiceClients, and the class-level Authorize
 * attribute means every action needs an authenticated caller. Each action hands the request
 * straight to the injected service. Most actions return entity types exactly as the service gives
 * them, but the fiscal-number lookup passes its result through AutoMapper into InvoiceClientModel,
 * so its response shape follows that model's mapping.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/invoiceClients")]
    [Authorize]
    public class InvoiceClientsController : Controller
    {
        private readonly IInvoiceClientService _service;
        private readonly IMapper _mapper;

        public InvoiceClientsController(IMapper mapper,IInvoiceClientService service)
        {
            _mapper = mapper;
            _service = service;
        }


        [HttpGet]
        public IEnumerable<Entities.InvoiceClient> Search()
        {
            return _service.Search();
        }

        [HttpGet("{id}")]
        public Entities.InvoiceClient Details([FromRoute]Guid id)
        {
            return _service.Details(id);
        }

        /// <summary>
        /// The fiscal number is bound from a single route segment, so a value that contains a slash
        /// will not match this template.
        /// </summary>
        [HttpGet("searchByFiscal/{fiscalNumber}")]
        public InvoiceClientModel SearchByFiscalNumber([FromRoute]string fiscalNumber)
        {
            return _mapper.Map<InvoiceClientModel>(_service.SearchByFiscalNumber(fiscalNumber));
        }

        [HttpPost]
        public Entities.InvoiceClient Create([FromBody]Entities.InvoiceClient entity)
        {
            return _service.Create(entity);
        }

        [HttpPut("{id}")]
        public Entities.InvoiceClient Update([FromRoute]Guid id, [FromBody]Entities.InvoiceClient entity)
        {
            return _service.Update(id,entity);
        }

        /// <summary>
        /// Because the action is void, a successful delete answers with an empty 200 response and
        /// no body.
        /// </summary>
        [HttpDelete("{id}")]
        public void Delete([FromRoute]Guid id)
        {
            _service.Delete(id);
        }
    }
}
