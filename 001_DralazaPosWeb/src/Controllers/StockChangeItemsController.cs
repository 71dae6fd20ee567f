/*
 * Serves the items of one stock change under a route keyed by the parent change id, converting
 * between web models and entities with the static item mapper plus AutoMapper. Local reads,
 * creates, updates and deletes go to the item service, each guarded by a stockchangeitems policy.
 * The proxy endpoint instead looks up a stock record, uses its IP as the host, and relays the same
 * create request with the caller's bearer token to port 5000. It returns the remote JSON body as
 * it arrived.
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
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;

using Mappers = Dralaza.Pos.Web.Models.Mappers;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/stock/change/{stockChangeId}/items")]
	[Authorize]


	public class StockChangeItemsController : Controller
	{
		private readonly IStockChangeItemService _service;
		private readonly IStockService _stockService;
		private readonly IMapper _mapper;
		private readonly HttpClient _httpClient;

		public StockChangeItemsController(IMapper mapper, IStockChangeItemService service, IStockService stockService, HttpClient httpClient)
		{
			_mapper = mapper;
			_service = service;
			_stockService = stockService;
			_httpClient = httpClient;

		}

		[HttpGet]
		[Authorize(Policy = "stockchangeitems.read")]
		public IEnumerable<StockChangeItemModel> Search([FromRoute] Guid stockChangeId)
		{
			// Only the route's stockChangeId filters this list; Details, Update and Delete address
			// an item by its own id alone.
			return Mappers.StockChangeItemMapper.Map(_service.Search(stockChangeId), _mapper);
		}


		[HttpGet("{id}")]
		[Authorize(Policy = "stockchangeitems.read")]
		public StockChangeItemModel Details([FromRoute] Guid id)
		{
			return Mappers.StockChangeItemMapper.Map(_service.Details(id), _mapper);
		}


		[HttpPost]
		[Authorize(Policy = "stockchangeitems.write")]
		public StockChangeItemModel Create([FromBody] StockChangeItemModel model)
		{
			model.IsValid(false);

			return Mappers.StockChangeItemMapper.Map(_service.Create(Mappers.StockChangeItemMapper.Map(model)), _mapper);
		}

		[HttpPost("ip/{id}")]
		[Authorize(Policy = "stockchangeitems.write")]
		public async Task<IActionResult> CreateProxy([FromBody] StockChangeItemModel model, [FromRoute] Guid stockChangeId, Guid id)
		{
			// Look up the target server
			model.IsValid(false);

			// Here the route id names a stock record, not an item; its IP becomes the host of the
			// forwarded call, and an unknown id ends in 404 before anything is sent.
			var details = _stockService.Details(id);
			if (details == null) return NotFound("Record not found");

			// Forward to remote server
			var token = HttpContext.Request.Headers["Authorization"].ToString();
			if (string.IsNullOrWhiteSpace(token)) return Unauthorized();

			// Stripping the "Bearer " prefix keeps the scheme from doubling: "Bearer abc" becomes
			// "abc" and goes out as Bearer abc.
			_httpClient.DefaultRequestHeaders.Authorization =
				new AuthenticationHeaderValue("Bearer", token.Replace("Bearer ", ""));


			// Forward POST request
			var response = await _httpClient.PostAsync(
				$"http://{details.IP}:5000/api/stock/change/{stockChangeId}/items",
				new StringContent(JsonSerializer.Serialize(model), Encoding.UTF8, "application/json")
			);

			// A non-2xx remote status throws HttpRequestException here rather than being passed
			// back to the caller.
			response.EnsureSuccessStatusCode();

			var content = await response.Content.ReadAsStringAsync();
			return Content(content, "application/json");
		}


		[HttpPut("{id}")]
		[Authorize(Policy = "stockchangeitems.write")]
		public StockChangeItemModel Update([FromRoute] Guid id, [FromBody] StockChangeItemModel model)
		{
			model.IsValid(false);

			return Mappers.StockChangeItemMapper.Map(_service.Update(id, Mappers.StockChangeItemMapper.Map(model)), _mapper);
		}


		[HttpDelete("{id}")]
		[Authorize(Policy = "stockchangeitems.delete")]
		public void Delete([FromRoute] Guid id)
		{
			_service.Delete(id);
		}

		/// <summary>
		/// Binds entities straight from the body, with no model mapping or validation step, and
		/// carries only the class-level authorization.
		/// </summary>
		[HttpPost("createStockResetItem")]
		public object CreateStockResetItem([FromBody] List<StockChangeItem> model)
		{
			return _service.CreateStockResetItem(model);
		}

	}
}
