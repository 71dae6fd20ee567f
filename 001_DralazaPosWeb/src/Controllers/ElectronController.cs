using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Dralaza.Pos.Services.Contracts;
using System.Diagnostics;
using ElectronNET.API.Entities;
using Dralaza.Pos.Entities;
using System.Net.Mail;
using Dralaza.Pos.Web.Helpers;
using Standard.Licensing;
using Tiny.RestClient;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net.Security;
using ElectronNET.API;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/electron")]
    public class ElectronController : Controller
    {
        private readonly IPosConfiguationService _service;
        private readonly PosConfig _posConfig;

        public ElectronController(IPosConfiguationService service, PosConfig posConfig)
        {
            _service = service;
            _posConfig = posConfig;
        }


        #region POS options

        [HttpPost("exit")]
        public void Exit()
        {
            try
            {
                Process[] processlist = Process.GetProcessesByName("POSTOM Display");

                foreach (Process theprocess in processlist)
                {
                    theprocess.CloseMainWindow();
                    theprocess.WaitForExit(1000);
                    if (!theprocess.HasExited) theprocess.Kill();
                    theprocess.Close();

                }
            }
            catch { }

            ElectronNET.API.Electron.App.Exit();


        }

        [HttpPost("minimize/{allow}")]
        public object setMinimize(bool? allow)
        {

            return ConfigHelper.updateMinimizable(allow.HasValue ? allow.Value : false);

        }

        [HttpGet("minimizable")]
        public object Minimizable()
        {
            return new { value = ConfigHelper.Minimizable };
        }


        [HttpGet("version")]
        public async Task<string> Version()
        {
            if (!IsDebug)
            {
                var version = await ElectronNET.API.Electron.App.GetVersionAsync();
                return version;
            }
            return "";
        }

        [HttpGet("check")]
        public bool CheckNew()
        {
            try
            {
                var validator = new LicenceValidator();
                var data = validator.ValidateLicence();
                var resultApi = validator.CheckMyLicenceAsync().Result;
                data = validator.ValidateLicence();

                //NO LICENSE
                if (!data.Item1)
                {
                    throw new Exception(data.Item2);
                }

                var posLicence = License.Load(ConfigHelper.GetLicence());

                LicenceInfo info = new LicenceInfo
                {
                    Type = posLicence.Type.ToString(),
                    From = DateTime.Now,
                    To = posLicence.Expiration,
                    Active = true
                };
                _service.SaveLicense(info);
                return resultApi.Item2;

            }
            catch
            {
                return false;
            }
        }

        [HttpGet("list")]
        public object ListEnvironments()
        {
            return ConfigHelper.ListEnvironments();
        }

        [HttpPost("{env}")]
        public bool SetEnvironment([FromRoute] int env)
        {
            var res = ConfigHelper.setSelectedEnv(env);
            if (res)
            {
                ElectronNET.API.Electron.App.Relaunch();
                ElectronNET.API.Electron.App.Exit();
            }
            return res;
        }

        [HttpPost("info")]
        public async void info([FromBody] Models.Info message)
        {
            await ElectronNET.API.Electron.Dialog.ShowMessageBoxAsync(message.message).ContinueWith((t) =>
            {
                if (message.rank <= 1) Exit();
            });
        }

        [HttpPost("activate")]
        public void Activate([FromBody] Models.EmailModel message)
        {
            Helpers.EmailHelper.SendEmail("info@support.example", message.Body, message.Subject + (string.IsNullOrWhiteSpace(_posConfig.Name) ? "" : $" [{_posConfig.Name}]"));
        }

        [HttpPost("activate/pos")]
        public bool ActivatePOS([FromBody] Models.POSValue value)
        {
            var result = (new LicenceValidator()).ValidateTextLicence(value.Value, false);
            if (result.Equals("VALIDLICENCE"))
            {
                if (ConfigHelper.SetLicence(value.Value))
                {
                    var posLicence = License.Load(ConfigHelper.GetLicence());

                    LicenceInfo info = new LicenceInfo
                    {
                        Type = posLicence.Type.ToString(),
                        From = DateTime.Now,
                        To = posLicence.Expiration,
                        Active = true
                    };
                    _service.SaveLicense(info);
                }
                return true;
            }
            else
                throw new Exception(result);
        }

        [HttpGet("validate")]
        public async Task<object> validatelicence()
        {
            var value = await Task.FromResult(new LicenceValidator().ValidateLicence());
            return value;
        }

        [HttpPost("validate")]
        public async Task<object> validatetextlicence([FromBody] Models.POSValue licence)
        {
            var value = await Task.FromResult(new LicenceValidator().ValidateTextLicence(licence.Value, false));
            return value;
        }

        [HttpPost("locations/{selectedEnvValueChange}")]
        public object ClientLocationPoints([FromRoute] bool selectedEnvValueChange, [FromBody] Models.POSValue value)
        {
            var data = ConfigHelper.updateListAcessPoints(value.Value, selectedEnvValueChange);
            if (data && selectedEnvValueChange)
            {
                ElectronNET.API.Electron.App.Relaunch();
                ElectronNET.API.Electron.App.Exit();
            }
            return data;
        }

        public bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        #endregion
    }
}
