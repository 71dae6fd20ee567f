/*
 * Boots the point-of-sale web host inside an Electron desktop shell. ConfigureServices builds the
 * database connection string, validates the licence, binds a PosConfig singleton and registers the
 * data, messaging and web services. Configure then wires the HTTP pipeline, migrates the database,
 * seeds reference data through the injected services and opens the Electron window. The posConfig,
 * ActiveCnn and _posConfigurationService fields carry values from the first call into the second
 * and into later timer callbacks, so ConfigureServices must run before Configure. Three timers
 * drive background work: an hourly update check, a 20-second restart armed once an update has
 * downloaded, and a five-minute licence check that stops itself once a licence is saved.
 */
using AutoMapper;
using ElectronNET.API;
using ElectronNET.API.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting; 
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration; 
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Dralaza.Pos.Data;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Localization;
using Dralaza.Pos.Security;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Extensions;
using Dralaza.Pos.Web.Helpers;
using Dralaza.Pos.Web.Middlewares;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using Dralaza.Pos.Web.SqlBroker;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;

namespace Dralaza.Pos.Web
{
    public class Startup
    {
        #region Fields

        /// <summary>
        /// Signing key for JWTs, built once from Jwt:SigningKey and passed to the authentication
        /// setup. Encoding.UTF8.GetBytes throws on a null string, so Startup cannot be built if
        /// that setting is absent.
        /// </summary>
        private readonly SymmetricSecurityKey _signingKey;
        private PosConfig posConfig;
        private IPosConfiguationService _posConfigurationService;
        /// <summary>
        /// Set when ConfigureServices or Configure catches an exception. When it is true, the
        /// window is neither pinned on top nor hidden from the taskbar, so the operator can still
        /// reach other windows.
        /// </summary>
        private bool Exception;
        /// <summary>
        /// Handle of the external program started after the main window opens. It is kept so the
        /// program is started at most once and can be killed in App_BeforeQuit.
        /// </summary>
        private Process process;
        /// <summary>
        /// Configured in Configure but started only by AutoUpdater_OnUpdateDownloaded; 20 seconds
        /// later it quits the app and installs the update.
        /// </summary>
        System.Timers.Timer restartedTimer = new System.Timers.Timer();

        /// <summary>
        /// Polls for updates every hour, starting in Configure.
        /// </summary>
        System.Timers.Timer checkForUpdateTimer = new System.Timers.Timer();
        /// <summary>
        /// Polls for a licence every five minutes. It starts only when no licence loads or the
        /// licence expires within 15 days, and CheckForNewLic stops and disposes it once a valid
        /// licence is saved.
        /// </summary>
        System.Timers.Timer checkForNewLic = new System.Timers.Timer();
        #endregion Fields

        #region Constructors

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
            _signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:SigningKey"]));
        }

        #endregion Constructors

        #region Properties

        public IConfiguration Configuration { get; }

        #endregion Properties
        /// <summary>
        /// Npgsql connection string built in ConfigureServices; Configure passes it to the
        /// PostgreSQL broker, so the broker and the DbContext use the same database.
        /// </summary>
        private string ActiveCnn { get; set; }

        #region Methods

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Any exception escaping the steps below is written to the console and sets Exception
            // instead of stopping the host; the registrations after the failing step are then
            // skipped.
            try
            {
                var res = ConfigHelper.Encrypt("localhost-Main;<device-id>;<account>;<access-secret>;true;true;rpc.example");

                // Loads the stored configuration first, because every ConfigHelper value read
                // below (database host, ids, print settings) depends on it.
                ConfigHelper.GetConfig();
                // The host is the selected entry among the environments parsed from DBHost, and
                // the password comes from Database:Password; the user, port and database name are
                // fixed.
                ActiveCnn =  "User ID=posuser;Password=" + Configuration["Database:Password"] + ";Host=" +ConfigHelper.GetSelectedEnvironment(ConfigHelper.allEnvironments(ConfigHelper.DBHost))+ ";Port=5432;Database=dralaza_pos;Pooling=true;";
                new LicenceValidator().ValidateLicence();
                new LicenceValidator().SetIntegrationParams();
                // The pool keeps up to 1024 context instances. Migrations are looked up in the
                // assembly named Web, and Configure applies them with Migrate.
                services.AddDbContextPool<PosDbContext>(options => options.UseNpgsql(ActiveCnn, builder => {
                    builder.MigrationsAssembly("Web");
                }), 1024);
                // Switches Npgsql back to its legacy timestamp handling, which relaxes the
                // DateTime Kind checks on timestamp columns; the switch is process-wide.
                AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

                services.AddAuthenticationAndAuthorization(Configuration, _signingKey);
                services.AddAutoMapper(typeof(AutoMapperSetup));
                services.AddAutoMapper(typeof(PaymentMapper));
                services.AddAutoMapper(typeof(SalesOrderCloseMapper));
                services.AddAutoMapper(typeof(SalesOrderItemMapper));
                services.AddAutoMapper(typeof(SalesOrderMapper));
                services.AddAutoMapper(typeof(StockChangeItemMapper));
                services.AddAutoMapper(typeof(StockChangeMapper));
                services.AddAutoMapper(typeof(TableMapper));
                services.AddAutoMapper(typeof(VendorPurchaseItemMapper));
                services.AddAutoMapper(typeof(VendorPurchaseMapper));
                services.AddControllers().AddNewtonsoftJson(options =>
                {
                    // Dates are written with six fractional-second digits and no time-zone suffix.
                    options.SerializerSettings.DateFormatString = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffff";
                    // Entities loaded with their parents point back at them (a stock's document lists its stocks).
                    options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                });
                
                // PosConfig starts from the PosConfig section, and the assignments below overwrite
                // or add values from ConfigHelper. The finished object is registered as a
                // singleton and also kept in posConfig for Configure and the update handler.
                var conf = new PosConfig();
                Configuration.Bind("PosConfig", conf);
                conf.Localizator = new Localizator();
                // A missing organizational unit or tenant id becomes Guid.Empty rather than null.
                conf.OrganizationalUnitId = ConfigHelper.OrganizationalUnitId.HasValue ? ConfigHelper.OrganizationalUnitId.Value : Guid.Empty;
                conf.TenantId = ConfigHelper.TenantId.HasValue ? ConfigHelper.TenantId.Value : Guid.Empty;

                conf.DeviceId = ConfigHelper.DeviceId;
                conf.RHost = ConfigHelper.RMQServerHost;                
                // The chained assignment sets all four fields to the empty string.
                conf.pURL = conf.pSpotIdentifier = conf.pSec = conf.pKey = "";
                conf.copyCommand = ConfigHelper.copyCommand;
                conf.writeLogs = ConfigHelper.WriteLogs;
                conf.orderMode = ConfigHelper.OrderMode;
                conf.printOneByOne = ConfigHelper.PrintOneByOne;
                conf.printType2 = ConfigHelper.printType2;
                conf.pathImage2 = ConfigHelper.pathImage2;
                conf.configIndex = ConfigHelper.configIndex;
                // Reads the version from the Electron app. .Result blocks until Electron answers,
                // and a failure leaves the marker "exception_mode".
                if (!IsDebug)
                {
                    try
                    {
                        conf.version = ElectronNET.API.Electron.App.GetVersionAsync().Result;
                    }
                    catch
                    {
                        conf.version = "exception_mode";
                    }
                }
                // An empty version, including the case where the Electron query was skipped, falls
                // back to "dev_mode".
                if (string.IsNullOrWhiteSpace(conf.version))
                {
                    conf.version = "dev_mode";
                }
                // Integration counts as enabled whenever a non-blank integration id is configured.
                conf.IntegrationEnabled = !string.IsNullOrWhiteSpace(ConfigHelper.IntegrationId);
                services.AddSingleton(conf);
                posConfig = conf;
                services.AddCors();
                services.AddElectron();
                services.AddSwaggerGen(c =>
                {
                    c.SwaggerDoc("v1", new OpenApiInfo { Title = "DRALAZA POS API", Version = "v1.0.0" });
                });
                // Each registration group is wrapped on its own, so a failure in one group is
                // swallowed and the remaining groups still register. A service whose registration
                // failed surfaces only later, when something tries to resolve it.
                try
                {
                    services.RegisterRepositories();
                }
                catch { }
                try
                {
                    services.RegisterServices();
                }
                catch { }
                try
                {
                    services.RegisterRabbitMQ();
                }
                catch { }
                try
                {
                    services.RegisterPostgreBroker();
                }
                catch { }

                try
                {
                    services.AddSignalR();
                }
                catch { }
                try
                {
                    // Defines the named policy that UseCors applies in Configure; it accepts
                    // requests from any origin, with any method and any header.
                    services.AddCors(options =>
                    {
                        options.AddPolicy("CorsPolicy",
            builder => builder.AllowAnyOrigin()
            .AllowAnyMethod()
            .AllowAnyHeader()
            );
                    });
                }
                catch { }
                services.AddHttpClient();

                // Licence validation and integration parameters run again here, after all services
                // are registered.
                new LicenceValidator().ValidateLicence();
                new LicenceValidator().SetIntegrationParams();
                try
                {
                    // Registers the code-page encodings so that Encoding.GetEncoding can return
                    // legacy code pages beyond the built-in Unicode and ASCII ones.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                }
                catch { }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Exception = true;
            }
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, PosDbContext context, IUserService userService, ITableService tableService, IPosConfiguationService posConfigurationService, IRoleService roleService, IBankService bankService, ICountryService countryService, IProductService productService, ISyncService syncService, IEmployeeClockTimeService employeeClockTimeService, IPrinterService printerService)
        {
            // The injected services come from the container built by ConfigureServices. An
            // exception inside this block is logged and sets Exception, but the Electron setup
            // after the block still runs.
            try
            {
                ConfigHelper.BackEndHost = app.ServerFeatures.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>().Addresses.FirstOrDefault().TrimEnd('/').Replace("*", "localhost").Replace("0.0.0.0", "localhost");
                if (env.IsDevelopment())
                {
                    app.UseDeveloperExceptionPage();
                    app.UseSwagger();
                    app.UseSwaggerUI(c =>
                    {
                        c.SwaggerEndpoint("/swagger/v1/swagger.json", "DRALAZA POS API V1");
                    });
                }
                else
                {
                    // Outside Development, the address is replaced by localhost on the Electron
                    // bridge web port.
                    ConfigHelper.BackEndHost = "http://localhost:" + BridgeSettings.WebPort;
                }

                var edenvselected = ConfigHelper.GetSelectedEnvironment(ConfigHelper.allEnvironments(ConfigHelper.DBHost));

                // UseDefaultFiles must come before UseStaticFiles so that a request for a folder
                // is rewritten to its default page before files are served.
                app.UseDefaultFiles();
                app.UseStaticFiles();
                app.UseMiddleware<ErrorHandlingMiddleware>();
                // Authentication runs before routing and authorization, so the user is already set
                // when endpoint policies are checked.
                app.UseAuthentication();
                app.UseStaticFiles();
                app.UseRouting();
                // CORS runs before authorization, so refused requests also carry its headers.
                app.UseCors("CorsPolicy");
                app.UseAuthorization();

                app.UseEndpoints(endpoints =>
                {
                    endpoints.MapControllers();
                    // SignalR hubs for the order screen and for its mirror.
                    endpoints.MapHub<OrderScreenHub>("/hubs/screen");
                    endpoints.MapHub<OrderScreenMirrorHub>("/hubs/mirror");
                });


                // Applies pending migrations synchronously before the seeding below, which needs
                // the schema in place.
                context.Database.Migrate();

                // Starts the broker with the same connection string the DbContext uses.
                app.UsePostgreSQLBroker(ActiveCnn);

                // These seeding and reset steps run in this order on every start. The bank list is
                // read after MigrateBanks, so posConfig.banks holds the migrated banks keyed by
                // id.
                userService.CreateAdmin();
                posConfigurationService.SetConfigCountryAndPrintersAndLanguage();
                roleService.CreateWarehouseRole();
                roleService.CreateStaffRole();
                countryService.SetCountry();
                bankService.MigrateBanks();
                printerService.SetFiscalPrintersByCountry();
                // ToDictionary throws on a repeated or null id, and the catch below turns that
                // into Exception = true.
                posConfig.banks = bankService.Search(null).Select(item => new KeyValuePair<Guid?, string>(item.Id, item.Name)).ToDictionary(o => o.Key, o => o.Value);
                // Kept so that CheckForNewLic, called from the licence timer, can save licences
                // after startup.
                _posConfigurationService = posConfigurationService;
                tableService.ResetTables();
                employeeClockTimeService.StaffEmployeeClockout();
                posConfigurationService.setConfigToDepencyInjection();
                tableService.SetSalesDayIfNull();
                // The RabbitMQ listener starts only when it is enabled in configuration.
                if (ConfigHelper.RMQEnable)
                {
                    app.UseRabbitListener();
                }
                new LicenceValidator().SetIntegrationParams();

                // On Windows, runs the mw.ps1 script from the TemplateReports folder next to the
                // binaries, with the execution policy bypassed. The PowerShell command goes to
                // cmd.exe through its standard input.
                if ( RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    try
                    {
                        string templatePath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), "TemplateReports");
                        string command = Path.Combine(templatePath, @"mw.ps1");

                        using (Process process = new Process())
                        {
                            process.StartInfo.FileName = "cmd.exe";
                            process.StartInfo.RedirectStandardInput = true;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.UseShellExecute = false;

                            process.Start();

                            process.StandardInput.WriteLine(@"powershell.exe -ExecutionPolicy Bypass -File """ + command + @"""");
                            process.StandardInput.Flush();
                            // Closing standard input ends cmd's input, so cmd exits after running
                            // the script; WaitForExit then returns once it has finished, and
                            // startup blocks until then.
                            process.StandardInput.Close();

                            process.WaitForExit();

                        }
                    }
                    catch { }
                }

                // Decides whether the licence needs renewing: it does when the licence cannot be
                // loaded or expires within 15 days of now.
                if (!IsDebug)
                {
                    Standard.Licensing.License license = null;
                    var dt = DateTime.Now.AddDays(15);

                    try
                    {
                        // A load failure leaves license null, which is treated the same as an
                        // expiring licence.
                        license = Standard.Licensing.License.Load(ConfigHelper.GetLicence());
                    }
                    catch
                    {
                    }
                    // For example, a licence expiring in 10 days falls inside the 15-day window,
                    // so the timer starts; one expiring in 30 days does not.
                    if ((license != null && license.Expiration <= dt) || license == null)
                    {
                        checkForNewLic.Interval = TimeSpan.FromMinutes(5).TotalMilliseconds;
                        checkForNewLic.Elapsed += CheckForNewLicTimer_Elapsed;
                        checkForNewLic.Start();

                        // Runs once right away, so the first check does not wait five minutes.
                        CheckForNewLic();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Exception = true;
            }





            // Electron setup runs even when the block above failed.
            try
            {
                // Updates download automatically and install when the app quits. When a download
                // completes, AutoUpdater_OnUpdateDownloaded arms the restart timer.
                Electron.AutoUpdater.AutoInstallOnAppQuit = true;
                Electron.AutoUpdater.AutoDownload = true;
                Electron.AutoUpdater.OnUpdateDownloaded += AutoUpdater_OnUpdateDownloaded;
                Electron.AutoUpdater.CheckForUpdatesAsync();
                checkForUpdateTimer.Interval = TimeSpan.FromMinutes(60).TotalMilliseconds;
                checkForUpdateTimer.Elapsed += CheckForUpdateTimer_Elapsed;
                checkForUpdateTimer.Start();
                restartedTimer.Interval = TimeSpan.FromSeconds(20).TotalMilliseconds;
                restartedTimer.Elapsed += RestartedTimer_Elapsed;
                // Clears cached data for the windows already open. The async clears are not
                // awaited, so errors they report later are not seen by these catches.
                Electron.WindowManager.BrowserWindows.ToList().ForEach(item =>
                {
                    try
                    {
                        item.WebContents.Session.ClearCacheAsync();
                    }
                    catch
                    {
                    }
                    try
                    {
                        item.WebContents.Session.ClearStorageDataAsync();
                    }
                    catch
                    {
                    }
                    try
                    {
                        item.WebContents.Session.ClearHostResolverCacheAsync();
                    }
                    catch
                    {
                    }
                    try
                    {
                        item.WebContents.Session.FlushStorageData();
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
            }
            if (!IsDebug)
            {
                Task.Run(async () => 
                await Electron.WindowManager.CreateWindowAsync
                        (
                            new BrowserWindowOptions()
                            {
                                Fullscreen = true,
                                AutoHideMenuBar = true,
                                SkipTaskbar = !Exception && !ConfigHelper.Minimizable,
                                WebPreferences = new WebPreferences()
                                {
                                    NodeIntegration = true,
                                    DevTools = false
                                },
                                AlwaysOnTop = !Exception && !ConfigHelper.Minimizable,
                                Fullscreenable = true,
                                Minimizable= ConfigHelper.Minimizable,
                                Focusable =true,
                                Title = "PODralaza"
                            },
                            "http://localhost"
                        )
                ).ContinueWith((item) =>
                {
                    // Once the window exists, this hooks its close events, starts the external
                    // program if it is not already running and moves focus to the window and its
                    // web view.
                    if (item != null && item.Result != null)
                    {
                        item.Result.OnClosed += Startup_OnClosed;
                        item.Result.OnClose += Startup_OnClose;

                        try
                        {
                            // Starts a program at a fixed path, minimized. If the file is missing,
                            // the exception is swallowed and process stays null, so App_BeforeQuit
                            // has nothing to stop.
                            ProcessStartInfo processStartInfoDralaza = new ProcessStartInfo(@"C:\Program Files (x86)\ENTERNET\PGM-KS\FLink.exe");
                            processStartInfoDralaza.WindowStyle = ProcessWindowStyle.Minimized;
                            processStartInfoDralaza.CreateNoWindow = true;
                            if (process == null)
                                process = Process.Start(processStartInfoDralaza);
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.Result.Focus();
                        }
                        catch { }
                        try
                        {
                            item.Result.FocusOnWebView();
                        }
                        catch { }
                    }
                });
                // Hooks the quit event so that the external program is stopped when the app exits.
                ElectronNET.API.Electron.App.BeforeQuit += App_BeforeQuit;
            }
        }

        /// <summary>
        /// Stops the external program when the app quits. Each step is tried on its own, so a
        /// failed Kill, for instance when the program has already exited, still lets Close and
        /// Dispose run. Nothing is awaited, so it returns a completed task.
        /// </summary>
        private System.Threading.Tasks.Task App_BeforeQuit(QuitEventArgs arg)
        {
            try
            {
                if (process != null)
                {
                    // Kill comes before Close: after Close the object no longer holds the process.
                    try
                    {
                        process.Kill();
                    }
                    catch
                    {
                    }
                    try
                    {
                        process.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        process.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fires 20 seconds after an update has downloaded. QuitAndInstall(false, true) installs
        /// without silent mode and relaunches the app afterwards, and Exit then ends the current
        /// app.
        /// </summary>
        private void RestartedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ElectronNET.API.Electron.AutoUpdater.QuitAndInstall(false, true);
            ElectronNET.API.Electron.App.Exit();
        }

        /// <summary>
        /// Only exceptions thrown synchronously are caught, because the returned task is not
        /// awaited.
        /// </summary>
        private void CheckForUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Electron.AutoUpdater.CheckForUpdatesAsync();
            }
            catch
            {
            }
        }
        private void CheckForNewLicTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CheckForNewLic();
        }

        /// <summary>
        /// Starts the 20-second countdown before showing the message, so the restart happens
        /// whether or not the user answers. The text is the "updateText" entry in the configured
        /// language, and .Result blocks this handler until the box is closed.
        /// </summary>
        private void AutoUpdater_OnUpdateDownloaded(UpdateInfo obj)
        {
            restartedTimer.Start();

            var box = Electron.Dialog.ShowMessageBoxAsync(Electron.WindowManager.BrowserWindows.FirstOrDefault(), posConfig.Localizator.Get("updateText", posConfig.LanguageCode)).Result;
        }

        /// <summary>
        /// Runs when the main window starts closing. For every open window, it clears the cache,
        /// storage and host resolver cache and flushes storage data; each call is guarded
        /// separately so one failure does not skip the rest.
        /// </summary>
        private void Startup_OnClose()
        {
            try
            {
                Electron.WindowManager.BrowserWindows.ToList().ForEach(item =>
                {
                    try
                    {
                        try
                        {
                            item.WebContents.Session.ClearCacheAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.ClearStorageDataAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.ClearHostResolverCacheAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.FlushStorageData();
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats the clearing steps of Startup_OnClose after the window has closed, for every
        /// window still listed by the window manager.
        /// </summary>
        private void Startup_OnClosed()
        {
            try
            {
                Electron.WindowManager.BrowserWindows.ToList().ForEach(item =>
                {
                    try
                    {
                        try
                        {
                            item.WebContents.Session.ClearCacheAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.ClearStorageDataAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.ClearHostResolverCacheAsync();
                        }
                        catch
                        {
                        }
                        try
                        {
                            item.WebContents.Session.FlushStorageData();
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Validates the licence, asks for a newer one, then validates again; only when that second
        /// validation passes is the licence recorded and the timer stopped. A failure throws inside
        /// the try and is swallowed, so the timer keeps firing every five minutes.
        /// </summary>
        private void CheckForNewLic()
        {
            try
            {
                var val = new LicenceValidator();
                var res = val.ValidateLicence();
                // .Result blocks the timer thread until the remote check completes. Its value is
                // not used; the decision rests on the ValidateLicence call that follows.
                var result = val.CheckMyLicenceAsync().Result;
                res = val.ValidateLicence();
                if (!res.Item1)
                {
                    throw new Exception(res.Item2);
                }

                var alicense = Standard.Licensing.License.Load(ConfigHelper.GetLicence());

                // From is the time of this check, and To is the expiration read from the stored
                // licence.
                var licenceInfo = new LicenceInfo
                {
                    Type = alicense.Type.ToString(),
                    From = DateTime.Now,
                    To = alicense.Expiration,
                    Active = true
                };
                _posConfigurationService.SaveLicense(licenceInfo);
                // Stopping and disposing the timer ends polling after the first successful save.
                checkForNewLic.Stop();
                checkForNewLic.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Always returns false, so every !IsDebug branch runs: the version query, the licence
        /// polling and the window creation.
        /// </summary>
        public bool IsDebug
        {
            get
            {
                return false;
            }
        }
        #endregion Methods
    }
}
