namespace Dralaza.Pos.Web.Controllers;

using AutoMapper;
using IO = System.IO;

using ElectronNET.API;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Utils;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Helpers;
using Dralaza.Pos.Web.Models;

[Route("api/pos/configuration")]
public class PosConfiguationController : Controller
{
    readonly IMapper _mapper;
    readonly IPosConfiguationService _service;
    readonly PosConfig _posConfig;
    readonly IGeneralPrinterService _generalPrinterService;

    public PosConfiguationController(IMapper mapper, IPosConfiguationService service, IWebHostEnvironment appEnvironment, IGeneralPrinterService generalPrinterService, PosConfig posConfig)
    {
        _mapper = mapper;
        _service = service;
        _posConfig = posConfig;
        _generalPrinterService = generalPrinterService;
    }

    [HttpGet]
    public PosConfigurationModel Details()
    {
        var pos = _service.Details();
        if (pos.CloseSalesDayAutomatically.HasValue)
        {
            _posConfig.AutomaticallyCloseOrder = pos.CloseSalesDayAutomatically;
        }
        else
        {
            _posConfig.AutomaticallyCloseOrder = true;
        }
        if(pos.ClosedTime.HasValue)
        {
            _posConfig.ClosedTime = pos.ClosedTime.Value;
        }
        if (pos?.Language != null)
        {
            _posConfig.LanguageCode = pos.Language.Code;
        }
        if (pos?.Country != null)
        {
            _posConfig.CountryCode = pos.Country.Code.ToLower();
        }
        if (pos?.MacId != null)
        {
            _posConfig.pKey = pos.MacId;
        }
        if (pos?.MacKey != null)
        {
            _posConfig.pSec = pos.MacKey;
        }
        if (pos?.BaseUrl != null)
        {
            _posConfig.pURL = pos.BaseUrl;
        }
        if (pos?.GenericIdentifier != null)
        {
            _posConfig.pSpotIdentifier = pos.GenericIdentifier;
        }
        if (pos?.SwintoBaseUrl != null)
        {
            _posConfig.sURL = pos.SwintoBaseUrl;
        }
        if (pos?.SwintoAuthBaseUrl != null)
        {
            _posConfig.sAuthUrl = pos.SwintoAuthBaseUrl;
        }
        if (pos?.SwintoClientId != null)
        {
            _posConfig.sClientId = pos.SwintoClientId;
        }
        if (pos?.SwintoSecret != null)
        {
            _posConfig.sClientSecret = pos.SwintoSecret;
        }
        if (pos?.SwintoGenericId != null)
        {
            _posConfig.sGenericId = pos.SwintoGenericId;
        }
        if (pos?.Name != null)
        {
            _posConfig.Name = pos.Name;
        }
        var model = _mapper.Map<PosConfigurationModel>(pos);
        model.DeviceId = ConfigHelper.DeviceId;
        model.IntegrationDelivery = !String.IsNullOrWhiteSpace(ConfigHelper.IntegrationId);
        try
        {
            model.AutoStart = System.IO.File.Exists(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk"));
        }
        catch { }
        model.ERPIntegrated = ConfigHelper.OrganizationalUnitId.HasValue && ConfigHelper.TenantId.HasValue;
        return model;
    }

    [HttpGet("ping")]
    public bool Ping() => true;

    [HttpGet("logo")]
    public string Logo()
    {
        var path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        try
        {
            string directoryPath = IO.Path.Combine(path, "DralazaLogo");
            var file = IO.Directory.GetFiles(directoryPath)?.FirstOrDefault();
            if (file != null)
            {
                byte[] fileContent = System.IO.File.ReadAllBytes(IO.Directory.GetFiles(directoryPath)?.FirstOrDefault());
                return Convert.ToBase64String(fileContent);
            }
        }
        catch { }

        return null;
    }

    [HttpGet("logo/delete")]
    [Authorize]
    public void DeleteLogo()
    {
        var path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        try
        {
            string directoryPath = IO.Path.Combine(path, "DralazaLogo");
            try
            {
                System.IO.Directory.Delete(directoryPath, true);
            }
            catch { }
        }
        catch (Exception ex)
        {
        }
    }

    [HttpPut]
    [Authorize]
    public PosConfigurationModel Update([FromBody] PosConfigurationModel model)
    {
        PosConfiguration pos = _service.Update(_mapper.Map<PosConfiguration>(model.IsValid(false)));
        if (pos?.Language != null)
        {
            _posConfig.LanguageCode = pos.Language.Code;
        }
        if (pos?.Country != null)
        {
            _posConfig.CountryCode = pos.Country.Code;
        }
        if (pos?.MacId != null)
        {
            _posConfig.pKey = pos.MacId;
        }
        if (pos?.MacKey != null)
        {
            _posConfig.pSec = pos.MacKey;
        }
        if (pos?.BaseUrl != null)
        {
            _posConfig.pURL = pos.BaseUrl;
        }
        if (pos?.GenericIdentifier != null)
        {
            _posConfig.pSpotIdentifier = pos.GenericIdentifier;
        }
        if (pos?.SwintoBaseUrl != null)
        {
            _posConfig.sURL = pos.SwintoBaseUrl;
        }
        if (pos?.SwintoAuthBaseUrl != null)
        {
            _posConfig.sAuthUrl = pos.SwintoAuthBaseUrl;
        }
        if (pos?.SwintoClientId != null)
        {
            _posConfig.sClientId = pos.SwintoClientId;
        }
        if (pos?.SwintoSecret != null)
        {
            _posConfig.sClientSecret = pos.SwintoSecret;
        }
        if (pos?.SwintoGenericId != null)
        {
            _posConfig.sGenericId = pos.SwintoGenericId;
        }

        if (model.AutoStart && !System.IO.File.Exists(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk")))
        {
            AddApplicationToCurrentUserStartup();
        }
        else if (!model.AutoStart && System.IO.File.Exists(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk")))
        {
            System.IO.File.Delete(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk"));
        }
        var mapped = _mapper.Map<PosConfigurationModel>(pos);
        mapped.AutoStart = System.IO.File.Exists(IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk"));
        return mapped;
    }

    [HttpGet("config")]
    public PosConfigModel GetConfig()
    {
        var configs = _service.GetPOSConfigValues();

        return _mapper.Map<PosConfigModel>(new PosConfigModel { IP = configs["IP"].Split(";").ToList(), PosId = configs["POSID"], Port = IsDebug ? "5000" : BridgeSettings.WebPort });
    }

    public bool IsDebug
    {
        get
        {
#if DEBUG
            return true;
#endif
            return false;
        }
    }

    public void AddApplicationToCurrentUserStartup()
    {
        if (!IsDebug)
        {
            try
            {
                var appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var targetPath = appDataPath.Replace("Roaming", "Local\\Programs\\postom");
                var executable = IO.Path.Combine(targetPath, "PODralaza.exe");
                var shortuctPath = IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "PODralaza.lnk");
                Shortcut.Create(shortuctPath, executable, null, null, "Open PODralaza", "Ctrl+Shift+N", null);
            }
            catch { }
        }
    }

    [HttpPost("upload")]
    [Authorize]
    public string Upload()
    {
        var uploadedFiles = new Dictionary<string, string>();
        var httpFiles = HttpContext.Request.Form.Files;

        foreach (var file in httpFiles)
        {
            if (file != null && file.Length > 0)
            {
                var uploadedFile = file;
                var appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string directoryPath = IO.Path.Combine(appDataPath, "DralazaLogo");

                try
                {
                    IO.Directory.Delete(directoryPath, true);
                }
                catch { }

                IO.Directory.CreateDirectory(directoryPath);
                
                ImageUtil.Validate(uploadedFile);
                var fileName = "dralaza_logo" + IO.Path.GetExtension(uploadedFile.FileName);
                using (var fileStream = new IO.FileStream(IO.Path.Combine(directoryPath, fileName), IO.FileMode.Create))
                {
                    uploadedFile.CopyTo(fileStream);
                }
                byte[] fileContent = System.IO.File.ReadAllBytes(IO.Directory.GetFiles(directoryPath)?.FirstOrDefault());
                return Convert.ToBase64String(fileContent);
            }
        }
        
        uploadedFiles.Add("image", "Ju lutem zgjedheni nje imazh!");

        throw new DralazaPosValidationException(uploadedFiles);
    }

    [HttpGet("generalPrinter")]
    [Authorize]
    public IEnumerable<GeneralPrinter> SearchGeneralPrinter() => _generalPrinterService.Search();

    [HttpPost("generalPrinter")]
    [Authorize]
    public void CreateGeneralPrinter([FromBody] ReplicatePrinters printers) => _generalPrinterService.Create(printers);

    [HttpDelete("generalPrinter/{id}")]
    [Authorize]
    public void DeleteGeneralPrinter([FromRoute] Guid id) => _generalPrinterService.Delete(id);

    [HttpGet("languages")]
    public IEnumerable<Language> GetLanguages() => _service.GetLanguages();

    [HttpGet("subscriptions")]
    public IEnumerable<LicenceInfo> GetSubscriptions() => _service.GetSubscriptions();
}
