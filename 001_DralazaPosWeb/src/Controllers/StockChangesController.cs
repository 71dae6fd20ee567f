/*
 * Handles stock change documents: list, details, create, update, close and delete through the
 * stock change service, with models mapped to entities by the static stock change mapper and
 * AutoMapper. A second group of endpoints drives stock resets: creating one, checking for an open
 * one, bulk saving, closing, and saving draft items then closing in one call. Two endpoints relay
 * create and close to another host whose IP comes from a stock record, forwarding the caller's
 * bearer token to port 5000 and returning the remote body. Product-with-stock listings and a
 * quantity sum come straight from the service, unmapped.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

using Mappers = Dralaza.Pos.Web.Models.Mappers;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/stock/changes")]
	[Authorize]
	public class StockChangesController : Controller
	{
		private readonly IStockChangeService _service;
		private readonly IStockChangeItemService _serviceItem;
		private readonly IStockService _stockService;
		private readonly IMapper _mapper;
		private readonly HttpClient _httpClient;

        public StockChangesController(IMapper mapper, IStockChangeService service, IStockChangeItemService serviceItem, IStockService stockService
			, HttpClient httpClient)
		{
			_mapper = mapper;
			_service = service;
			_serviceItem = serviceItem;
			_stockService = stockService;
			_httpClient = httpClient;
			_serviceItem = serviceItem;
		}

		[HttpGet]
		[Authorize(Policy = "stockchanges.read")]
		public IEnumerable<StockChangeModel> Search()
		{
			return Mappers.StockChangeMapper.Map(_service.Search(), _mapper);
		}

		/// <summary>
		/// The reset endpoints bind entity or data types directly and return service results
		/// unmapped; they rely only on the class-level Authorize, with no named policy.
		/// </summary>
		[HttpPost("createStockReset")]
		public object CreateStockReset([FromBody] StockChange model)
		{
			return _service.CreateStockReset(model);
		}

		[HttpGet("checkOpenStockReset")]
		public int CheckOpenStockReset()
        {
			return _service.CheckOpenStockReset();
        }

		[HttpPost("saveStockResetBulk")]
		public bool saveStockResetBulk([FromBody] StockResetDataModel model)
        {
			return _service.saveStockResetBulk(model);
        }

		[HttpGet("stockReset")]
		public IEnumerable<StockChangeModel> SearchStockReset()
		{
			return Mappers.StockChangeMapper.Map(_service.SearchStockReset(), _mapper);
		}


		[HttpGet("{id}")]
		[Authorize(Policy = "stockchanges.read")]
		public StockChangeModel Details([FromRoute] Guid id)
		{
			return Mappers.StockChangeMapper.Map(_service.Details(id), _mapper);
		}

		[HttpPost]
		[Authorize(Policy = "stockchanges.write")]
		public StockChangeModel Create([FromBody] StockChangeModel model)
		{
			model.IsValid(false);

			return Mappers.StockChangeMapper.Map(_service.Create(Mappers.StockChangeMapper.Map(model)), _mapper);
		}

		/// <summary>
		/// Same relay as the item proxy but to the changes route: the route id picks the stock
		/// record whose IP is the target host, 404 if none, 401 if no Authorization header was
		/// sent.
		/// </summary>
		[HttpPost("ip/{id}")]
		[Authorize(Policy = "stockchanges.write")]
		public async Task<IActionResult> CreateProxyAsync([FromBody] StockChangeModel model, [FromRoute] Guid id)
		{
			// Look up the target server
			model.IsValid(false);

			var details = _stockService.Details(id);
			if (details == null) return NotFound("Record not found");

			// Forward to remote server
			var token = HttpContext.Request.Headers["Authorization"].ToString();
			if (string.IsNullOrWhiteSpace(token)) return Unauthorized();

			// Removing "Bearer " avoids a doubled scheme, so "Bearer abc" is forwarded as Bearer
			// abc.
			_httpClient.DefaultRequestHeaders.Authorization =
				new AuthenticationHeaderValue("Bearer", token.Replace("Bearer ", ""));


			// Forward POST request
			var response = await _httpClient.PostAsync(
				$"http://" + details.IP + $":5000/api/stock/changes",
				new StringContent(JsonSerializer.Serialize(model), Encoding.UTF8, "application/json")
			);

			// Non-success remote statuses throw HttpRequestException instead of being relayed; on
			// success the remote JSON text is returned unparsed.
			response.EnsureSuccessStatusCode();

			var content = await response.Content.ReadAsStringAsync();
			return Content(content, "application/json");
		}




		[HttpPut("{id}")]
		[Authorize(Policy = "stockchanges.write")]
		public StockChangeModel Update([FromRoute] Guid id, [FromBody] StockChangeModel model)
		{
			model.IsValid(false);

			return Mappers.StockChangeMapper.Map(_service.Update(id, Mappers.StockChangeMapper.Map(model)), _mapper);
		}


		[HttpPut("{id}/close")]  // Route for closing the stock change
		[Authorize(Policy = "stockchanges.write")]
		public StockChangeModel Close([FromRoute] Guid id)
		{
			// Call the service method to close the stock change
			return Mappers.StockChangeMapper.Map(_service.Close(id), _mapper);
		}

		/// <summary>
		/// Overloads the local Close by route shape: id is the stock change to close on the remote
		/// host, ipId the stock record that supplies that host's IP. The PUT carries no body,
		/// matching the local close route it targets.
		/// </summary>
		[HttpPut("{id}/close/ip/{ipId}")]  // Route for closing the stock change
		[Authorize(Policy = "stockchanges.write")]
		public async Task<IActionResult> Close([FromRoute] Guid id, [FromRoute] Guid ipId)
		{

			// Look up the target server
			var details = _stockService.Details(ipId);
			if (details == null) return NotFound("Record not found");

			// Forward to remote server
			var token = HttpContext.Request.Headers["Authorization"].ToString();
			if (string.IsNullOrWhiteSpace(token)) return Unauthorized();

			_httpClient.DefaultRequestHeaders.Authorization =
				new AuthenticationHeaderValue("Bearer", token.Replace("Bearer ", ""));


			// Forward PUT request
			var response = await _httpClient.PutAsync(
				$"http://{details.IP}:5000/api/stock/changes/{id}/close", null);

			response.EnsureSuccessStatusCode();

			var content = await response.Content.ReadAsStringAsync();
			return Content(content, "application/json");
		}



		[HttpDelete("{id}")]
		[Authorize(Policy = "stockchanges.delete")]
		public void Delete([FromRoute] Guid id)
		{
			_service.Delete(id);
		}

		[HttpGet("productsAndStock/{documentId}")]
		public List<ProductWithStockModel> GetProductsAndStock([FromRoute] Guid? documentId)
		{
			return _service.GetProductsAndStock(documentId);
		}

		/// <summary>
		/// employeeId and onlyReset are bound from the route segments of the same names.
		/// </summary>
		[HttpGet("productsAndStockList/{id}/{employeeId}/{onlyReset}")]
		public List<ProductWithStockModel> GetProductsAndStockDetailsList([FromRoute] Guid id, Guid? employeeId,  bool onlyReset = false)
		{
			return _service.GetProductsAndStockDetailsList(id, employeeId, onlyReset);
		}
		[HttpPut("stockReset/close")]  // Route for closing the stock change
		public bool StockResetClose([FromBody] StockResetDataModel stockReset)
		{
			return _service.stockResetClose(stockReset);
		}
		/// <summary>
		/// Shares the StockResetClose name with the plain close, told apart by route and body type.
		/// Draft items are stored through the item service before the close runs, and only when the
		/// list is non-empty; a null or empty draft list goes straight to closing itemsClose.
		/// </summary>
		[HttpPut("stockReset/saveandclose")]  // Route for closing the stock change
		public bool StockResetClose([FromBody] StockResetDataModelCose stockReset)
		{
			if (stockReset.itemsDraft != null && stockReset.itemsDraft.Any())
			{
				_serviceItem.CreateStockResetItem(stockReset.itemsDraft);
			}
			return _service.stockResetClose(stockReset.itemsClose);
		}

		/// <summary>
		/// Open to anonymous callers despite the class-level Authorize. Wrapping the sum in an
		/// object makes the response JSON of the form {"value": ...} rather than a bare number.
		/// </summary>
		[HttpGet("quantity/{DocumentId}/{ProductId}/{stockChangeItemId}")]
        [AllowAnonymous]
		public object CheckSumQuantity(Guid DocumentId, Guid ProductId, Guid? stockChangeItemId)
		{
			var value = _service.CheckSumQuantity(DocumentId, ProductId, stockChangeItemId);

			return new
			{
				value = value
			};
		}

	}
}
