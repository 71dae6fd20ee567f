/*
 * Exposes authenticated HTTP endpoints under api/stocks, most of which hand straight off to
 * IStockService: stock queries, create, read, update and delete of IpTable records, and PDF
 * reports built by PDFHelper. ForwardRequest joins the two halves by looking up an IpTable record
 * and relaying the caller's bearer token to a products endpoint on that host. Upload creates the
 * DralazaEmails folder under the user's application-data directory, and Emails reads a file back
 * from that same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using Dralaza.Pos.Web.Helpers;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/stocks")]
	[Authorize]
	public class StocksController : Controller
	{
		private readonly IStockService _service;
		private readonly IMapper _mapper;
		private readonly PosConfig _posConfig;
		/// <summary>
		/// Shared by every call to ForwardRequest, which sets the Authorization header on the
		/// client's default headers rather than on a single request.
		/// </summary>
		private readonly HttpClient _httpClient;

		public StocksController(IMapper mapper, IStockService service, PosConfig posConfig, HttpClient httpClient)
		{
			_mapper = mapper;
			_service = service;
			_posConfig = posConfig;
			_httpClient = httpClient;
		}

		[HttpGet]
		[Authorize(Policy = "stocks.read")]
		public IEnumerable<StockModel> Search()
		{
			return _mapper.Map<IEnumerable<StockModel>>(_service.Search());
		}


		[HttpGet("{productId}")]
		[Authorize(Policy = "stocks.read")]
		public double ProductStock(Guid productId)
		{
			return _service.ProductStock(productId);
		}

		[HttpGet("by/product")]
		// url/api/stocks/by/product?productId=123e4567-e89b-12d3-a456-426614174000&productId=123e4567-e89b-12d3-a456-426614174001
		public dynamic ProductsStock([FromQuery] List<Guid> productId)
		{
			return _service.ProductsStock(productId);
		}


		[HttpGet("ip")]
		public IEnumerable<IpTable> SearchIpTables()
		{
			return _service.SearchIpTables();
		}

		[HttpGet("ip/{id}")]
		public IpTable Details([FromRoute] Guid id)
		{
			return _service.Details(id);
		}

		[HttpPost("ip")]
		[Authorize(Policy = "stocks.write")]
		public IpTable Create([FromBody] IpTable model)
		{

			return _service.Create(model);
		}

		[HttpPut("ip/{id}")]
		[Authorize(Policy = "stocks.write")]
		public IpTable Update([FromRoute] Guid id, [FromBody] IpTable model)
		{
			return _service.Update(id, model);
		}


		[HttpDelete("ip/{id}")]
		public void Delete([FromRoute] Guid id)
		{
			_service.Delete(id);
		}

		[HttpPost("report")]
		public bool SendReport([FromBody] StockResetEmailModel model)
		{
			var pdfHelper = new PDFHelper();
			// The true flag picks a different generatePDF mode from DownloadReport's false. The
			// result is ignored, so true is returned whenever no exception is thrown.
			pdfHelper.generatePDF(model, true, _posConfig);
			return true;

		}

		[HttpGet("ip/{id}/products")]
		[Authorize(Policy = "stocks.read")]
		public async Task<IActionResult> ForwardRequest([FromRoute] Guid id)
		{
			// Look up the target server
			var details = _service.Details(id);
			if (details == null) return NotFound("Record not found");

			// Forward to remote server
			var token = HttpContext.Request.Headers["Authorization"].ToString();
			if (string.IsNullOrWhiteSpace(token)) return Unauthorized();

			// The incoming header value still carries its "Bearer " prefix, so the prefix is
			// stripped before the token is wrapped again. For example, "Bearer abc" goes out as
			// Bearer abc.
			_httpClient.DefaultRequestHeaders.Authorization =
				new AuthenticationHeaderValue("Bearer", token.Replace("Bearer ", ""));


            // Forward GET request
            var response = await _httpClient.GetAsync(
				"http://" + details.IP + ":5000/api/products/filter/Simple");

			// A non-2xx reply from the remote host throws HttpRequestException instead of being
			// passed back to the caller.
			response.EnsureSuccessStatusCode();

			var content = await response.Content.ReadAsStringAsync();
			// The remote body is relayed verbatim as JSON and is never deserialized.
			return Content(content, "application/json");
		}

		[HttpPost("report/download")]
		public string DownloadReport([FromBody] StockResetEmailModel model)
        {
			var pdfHelper = new PDFHelper();
			// ToArray copies the generated output into bytes, which are then returned as a base64
			// string.
			var file = pdfHelper.generatePDF(model, false, _posConfig).ToArray();

			if (file == null || file.Length == 0)
				throw new DralazaGeneralException("File not found");

			var base64 = Convert.ToBase64String(file);
			return base64;
		}

		[HttpGet("emails")]
		public string Emails()
		{
			var assemblyPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

			try
			{
				var targetDir = Path.Combine(assemblyPath, "DralazaEmails");
				// Reads whichever file the folder lists first, not necessarily emails.txt. A
				// missing folder makes GetFiles throw, and the catch below turns that into the
				// localized error.
				var filePath = Directory.GetFiles(targetDir).FirstOrDefault();
				if(filePath != null) {
					using (StreamReader sr = new StreamReader(filePath))
					{
						return sr.ReadToEnd();
					}
				}
					
			} catch
			{
				throw new DralazaGeneralException(_posConfig.Localizator.Get("No file exists", _posConfig.LanguageCode));
			}

			// Reached only when the folder exists but holds no files.
			return null;
		}

		[HttpPost("saveEmails")]
		public void Upload([FromBody] dynamic emails)
		{
			var assemblyPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);


			var targetDir = Path.Combine(assemblyPath, "DralazaEmails");

			// Does nothing if the folder already exists.
			Directory.CreateDirectory(targetDir);

			// Opening the StreamWriter on this path replaces any earlier emails.txt instead of
			// appending to it.
			using (StreamWriter sr = new StreamWriter(Path.Combine(targetDir, "emails.txt")))
			{
				// The emails member is resolved at run time on the dynamically bound request body.
				sr.Write(emails.emails);
			}
		}
	}
}
