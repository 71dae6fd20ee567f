/*
 * Serves the product catalogue over HTTP: searches by filter text, category and maker, happy hour
 * and ingredient lists, barcode and combo lookups, create, update, delete, activation, and image
 * upload into the web root. Most actions map between ProductModel and the Product entity around a
 * service call, but barcode, combo, stock and course splitter lookups return service types
 * directly. The read, write and delete policies guard actions up to Deactivate; the later ones
 * need only authentication, and one allows anonymous callers.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Utils;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using System;
using System.Collections.Generic;
using System.IO;


namespace Dralaza.Pos.Web.Controllers;

[Route("api/products")]
[Authorize]
public class ProductsController : Controller
{
    private readonly IProductService _service;
    private readonly IMapper _mapper;
    /// <summary>
    /// Supplies WebRootPath, the base directory under which uploaded product images are stored.
    /// </summary>
    private readonly IWebHostEnvironment _appEnvironment;

    public ProductsController(IMapper mapper, IProductService service, IWebHostEnvironment appEnvironment)
    {
        _mapper = mapper;
        _service = service;
        _appEnvironment = appEnvironment;
    }

    [HttpGet("filter/{filter}")]
    [Authorize(Policy = "products.read")]
    public IEnumerable<ProductModel> Search([FromRoute] string filter)
    {
        return _mapper.Map<IEnumerable<ProductModel>>(_service.Search(filter));
    }

    /// <summary>
    /// Literal segments such as happyHour, ingredients and barcode take precedence over the {id}
    /// template during route matching, so they are never read as an id.
    /// </summary>
    [HttpGet("happyHour")]
    [Authorize(Policy = "products.read")]
    public IEnumerable<ProductModel> SearchWithHappyHour()
    {
        return _mapper.Map<IEnumerable<ProductModel>>(_service.SearchWithHappyHour());
    }

    [HttpGet("ingredients")]
    [Authorize(Policy = "products.read")]
    public IEnumerable<ProductModel> SearchIngredients()
    {
        return _mapper.Map<IEnumerable<ProductModel>>(_service.SearchIngredients());
    }

    [HttpGet("barcode")]
    [Authorize(Policy = "products.read")]
    public List<ProductsBarcode> GetProductsBarcode()
    {
        return _service.GetProductsBarcode();
    }

    [HttpGet("getByCategory/{categoryId}")]
    [Authorize(Policy = "products.read")]
    public IEnumerable<ProductModel> SearchProductsByCategory([FromRoute] Guid categoryId)
    {
        return _mapper.Map<IEnumerable<ProductModel>>(_service.SearchProductsByCategory(categoryId));
    }

    [HttpGet("getDynamicCombo/{parentId}")]
    [Authorize(Policy = "products.read")]
    public List<ComboFetchModel> GetDynamicCombo([FromRoute] Guid parentId)
    {
        return _service.GetDynamicCombo(parentId);
    }

    [HttpGet("{id}")]
    [Authorize(Policy = "products.read")]
    public ProductModel Details([FromRoute] Guid id)
    {
        return _mapper.Map<ProductModel>(_service.Details(id));
    }

    [HttpPost]
    [Authorize(Policy = "products.write")]
    public ProductModel Create([FromBody] ProductModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductModel>(_service.Create(_mapper.Map<Product>(model)));
    }

    [HttpPost("upload")]
    [Authorize(Policy = "products.write")]
    public string Upload()
    {
        Dictionary<string, string> errors = new();
        var files = HttpContext.Request.Form.Files;

        // Only the first non-empty file is written: the return inside the loop ends the request,
        // so later files are never read.
        foreach (IFormFile file in files)
        {
            if (file != null && file.Length > 0)
            {
                IFormFile uploadedFile = file;

                // Resolves to static/images/uploads/products below the web root; the folder is
                // created on first use.
                string path = Path.Combine(_appEnvironment.WebRootPath, $"static/images/uploads/products");

                bool exists = System.IO.Directory.Exists(path);

                if (!exists)
                {
                    Directory.CreateDirectory(path);
                }

                // The image check runs before the FileStream is created, so the target file does
                // not exist yet when it runs.
                ImageUtil.Validate(uploadedFile);

                // A new Guid without hyphens gives 32 hex characters, and the original extension
                // is kept, so menu.jpg is stored as those 32 characters followed by .jpg;
                // FileMode.Create would overwrite a clash, which the random name makes unlikely.
                string fileName = Guid.NewGuid().ToString().Replace("-", "") + Path.GetExtension(uploadedFile.FileName);

                using (var fileStream = new FileStream(Path.Combine(path, fileName), FileMode.Create))
                {
                    uploadedFile.CopyTo(fileStream);
                    // Only the generated file name goes back to the caller, not the full path; the
                    // using block still disposes the stream on return.
                    return fileName;
                }
            }
        }

        // Reached when the form holds no files or every file is null or empty; the message is
        // keyed as image.
        errors.Add("image", $"Ju lutem zgjedheni nje imazh!");
        throw new DralazaPosValidationException(errors);
    }
 
    [HttpPut("{id}")]
    [Authorize(Policy = "products.write")]
    public ProductModel Update([FromRoute] Guid id, [FromBody] ProductModel model)
    {
        model.IsValid(false);
        return _mapper.Map<ProductModel>(_service.Update(id, _mapper.Map<Product>(model)));
    }

    /// <summary>
    /// Unlike the other deletes, this returns the string the service produces.
    /// </summary>
    [HttpDelete("{id}")]
    [Authorize(Policy = "products.delete")]
    public string Delete([FromRoute] Guid id)
    {
        return _service.Delete(id);
    }
    
    [HttpPut("{id}/activate")]
    [Authorize(Policy = "products.write")]
    public ProductModel Activate([FromRoute] Guid id)
    {
        return _mapper.Map<ProductModel>(_service.Activate(id));
    }

    [HttpPut("{id}/deactivate")]
    [Authorize(Policy = "products.write")]
    public ProductModel Deactivate([FromRoute] Guid id)
    {
        return _mapper.Map<ProductModel>(_service.Deactivate(id));
    } 

    /// <summary>
    /// No policy is set from here on, so any authenticated user may call these actions.
    /// </summary>
    [HttpGet("stock/{productId}")]
    public ProductStock SearchProductBarcode([FromRoute] Guid productId)
    {
        return _service.SearchProductBarcode(productId);
    }

    [HttpGet("getByMaker/{makerId}")]
    public IEnumerable<ProductModel> SearchProductsByMaker([FromRoute] Guid makerId)
    {
        return _mapper.Map<IEnumerable<ProductModel>>(_service.SearchProductsByMaker(makerId));
    }

    [HttpPut("updateTables/{id}")]
    public bool UpdateTablesWithProduct([FromRoute] Guid id)
    {
        return _service.UpdateTablesWithProduct(id);
    }

    /// <summary>
    /// AllowAnonymous overrides the class-level Authorize, so this is the one action reachable
    /// without signing in, and it returns the Product entity as the service gives it.
    /// </summary>
    [HttpGet("courseSpliterProduct")]
    [AllowAnonymous]
    public Product GetCourseSpliterProduct()
    {
        return _service.GetCourseSpliterProduct();
    }
}
