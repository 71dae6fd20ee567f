/*
 * Handles employee records and their photos over HTTP, and every action requires a signed-in user
 * because of the class-level Authorize. Posted models are checked with IsValid(false) and mapped
 * to Employee before the service creates or updates them, and the entities that come back are
 * mapped to EmployeeModel. Upload writes the image under the web root and returns only the
 * generated file name. The lookups by user id and the clocked-in list return the service's own
 * types.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Utils;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using Dralaza.Pos.Web.Models;

namespace Dralaza.Pos.Web.Controllers
{
	[Route("api/employees")]
	[Authorize]
	public class EmployeesController : Controller
	{
		private readonly IMapper _mapper;
		private readonly IEmployeeService _service;
		private readonly IWebHostEnvironment _appEnvironment;

		public EmployeesController(IMapper mapper, IEmployeeService service, IWebHostEnvironment appEnvironment)
		{
			_mapper = mapper;
			_service = service;
			_appEnvironment = appEnvironment;
		}

		[HttpGet]
		public IEnumerable<EmployeeModel> Search()
		{
			return _mapper.Map<IEnumerable<EmployeeModel>>(_service.Search());
		}

        [HttpGet("{id}")]
        public EmployeeModel Details([FromRoute] Guid id)
        {
            return _mapper.Map<EmployeeModel>(_service.Details(id));
        }

        [HttpPost]
        public EmployeeModel Create([FromBody] EmployeeModel model)
        {
            return _mapper.Map<EmployeeModel>(_service.Create(_mapper.Map<Employee>(model.IsValid(false))));
        }

        [HttpPost("upload")]
        public string Upload()
        {
            // This dictionary is filled only when no usable file turns up, and it then carries the
            // error thrown below.
            Dictionary<string, string> errors = new Dictionary<string, string>();
            var files = HttpContext.Request.Form.Files;
            // The method returns from inside this loop, so only the first non-empty file is saved
            // and any files after it are ignored.
            foreach (var uploadedFile in files)
            {
                // Missing or zero-length entries are skipped. If every entry is like this, control
                // falls through to the validation error.
                if (uploadedFile != null && uploadedFile.Length > 0)
                {
                    var file = uploadedFile;
                    var uploads = Path.Combine(_appEnvironment.WebRootPath, "uploads/employees");

                    // Creates the folder on the first upload so that the FileStream below can open
                    // its path.
                    if (!Directory.Exists(uploads))
                    {
                        Directory.CreateDirectory(uploads);
                    }

                    // Runs before the file is created. If it throws, nothing is written to disk.
                    ImageUtil.Validate(file);

                    // The stored name is a new Guid without dashes plus the original extension.
                    // For example, photo.png becomes 32 hex characters followed by .png, so two
                    // uploads with the same original name don't overwrite each other.
                    var fileName = $"{System.Guid.NewGuid().ToString().Replace("-", "")}{Path.GetExtension(file.FileName)}";
                    using (var fileStream = new FileStream(Path.Combine(uploads, fileName), FileMode.Create))
                    {
                        file.CopyTo(fileStream);
                        // Returns the generated name, which the caller must keep to point to the
                        // stored image later.
                        return fileName;
                    }
                }
            }

            // Reached when the form has no files or only empty ones.
            errors.Add("image", "Please select a file for upload.");
            throw new DralazaPosValidationException(errors);
        }


        [HttpPut("{id}")]
        public EmployeeModel Update([FromRoute] Guid id, [FromBody] EmployeeModel model)
        {
            return _mapper.Map<EmployeeModel>(_service.Update(id, _mapper.Map<Employee>(model.IsValid(false))));
        }

        [HttpDelete("{id}")]
        public void Delete([FromRoute]Guid id)
        {
            _service.Delete(id);
        }

        [HttpGet("getByUser/{userId}")]
        public EmployeeLoginModel GetByUser([FromRoute]Guid userId)
        {
            return _mapper.Map<EmployeeLoginModel>(_service.GetByUserId(userId));
        }

        [HttpGet("getEmployeeData/{userId}")]
        public EmployeeData GetEmployeeData([FromRoute] Guid userId)
        {
            return _service.GetEmployeeData(userId);
        }

        [HttpGet("getClockedinEmployees")]
        public List<ClockedinEmployee> GetClockedinEmployees()
        {
            return _service.GetClockedinEmployees();
        }

    }
}
