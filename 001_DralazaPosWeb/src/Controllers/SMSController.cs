/*
 * Exposes one authenticated POST endpoint that passes the recipient and text from the request body
 * to the SMS service and returns that service's result unchanged.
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

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/sms")]
	[Authorize]
	public class SMSController : Controller
	{
		private readonly ISMSService _service;

		public SMSController(IMapper mapper, ISMSService service)
		{
			_service = service;
		}

		[HttpPost]
		public object SendSms([FromBody] SMSModel content)
		{
			return _service.SendSMS(content.To, content.Content);
		}
	}
}
