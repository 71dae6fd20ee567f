/*
 * Manages employee records and, for Albanian setups whose POS configuration uses a fiscal printer
 * of type "fature.al", registers the employee with ALFiscalAPI and stores the returned API token
 * and code on the record. Create and Update both load the first POS configuration row with its
 * fiscal printer and printer type, call CreateUser, and read the untyped response by reflection.
 * Both reject a user who is already linked to another employee. Delete falls back to a soft delete
 * through Update, and GetByUserId builds the login bundle of employee, role and POS configuration.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;
using Microsoft.EntityFrameworkCore;

namespace Dralaza.Pos.Services;

public class EmployeeService : IEmployeeService
{
    private readonly IEmployeeRepository _repository;
    private readonly IUserRoleRepository _userRoleRepository;
    private readonly IRoleRepository _roleRepository;
    private readonly IPosConfigurationRepository _posConfigurationRepository;
    private readonly PosConfig _posConfig;

    public EmployeeService(IEmployeeRepository repository, IUserRoleRepository userRoleRepository,
        IRoleRepository roleRepository, IPosConfigurationRepository posConfigurationRepository, PosConfig posConfig)
    {
        _repository = repository;
        _userRoleRepository = userRoleRepository;
        _roleRepository = roleRepository;
        _posConfigurationRepository = posConfigurationRepository;
        _posConfig = posConfig;
    }

    /// <summary>
    /// Hides employees flagged Deleted and those whose linked User is flagged Deleted, sorted by
    /// Name; the other methods query the repository directly and do not apply these filters.
    /// </summary>
    public IEnumerable<Employee> Search()
    {
        return _repository.Search()
            .Where(e => !e.Deleted && !e.User.Deleted)
            .OrderBy(e => e.Name);
    }

    public Employee Details(Guid id)
    {
        return _repository.Details(id);
    }

    public Employee Create(Employee employee)
    {
        // The Id is set first because the rollback below deletes by employee.Id; any Id the caller
        // sent is replaced.
        employee.Id = Guid.NewGuid();

        // One employee per user, checked against the repository's Search rather than this class's
        // filtered Search.
        if (_repository.Search().Any(e => e.UserId == employee.UserId))
        {
            throw new DralazaPosConflictException(
                _posConfig.Localizator.Get("This user has an employee.", _posConfig.LanguageCode));
        }

        employee.IsValid(false);
        // The row is saved before the fiscal call so that, if the call reports failure, it can be
        // deleted again before the exception is raised.
        _repository.Create(employee);
        PosConfiguration? posConfiguration = _posConfigurationRepository.Search()
            .Include(e => e.FiscalPrinter)
            .ThenInclude(f => f.FiscalPrinterType)
            .FirstOrDefault();
        // Runs only for country code AL in any letter case ("al" passes through ToUpper) and a
        // printer type whose NormalizedName is exactly "fature.al"; otherwise the employee is
        // returned without ApiToken or ApiCode being set here.
        if (_posConfig.CountryCode != null && _posConfig.CountryCode.ToUpper() == "AL" &&
            posConfiguration.FiscalPrinter != null &&
            posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName == "fature.al")
        {
            // CreateUser gets the employee's Name and the printer's Port and DynamicPath; the
            // result is read by property name, so its runtime type must expose status, message,
            // api_token and api_code.
            var alFiscalAPIResponse = ALFiscalAPI.Instance(_posConfig.version, _posConfig.writeLogs).CreateUser(
                employee.Name,
                posConfiguration.FiscalPrinter.Port,
                posConfiguration.FiscalPrinter.DynamicPath
            );

            var alFiscalAPIStatusResponse = alFiscalAPIResponse.GetType().GetProperty("status")
                .GetValue(alFiscalAPIResponse);
            // When status is false, the new row is deleted and the service's message becomes a
            // plain Exception, not a conflict exception.
            if (!(bool)alFiscalAPIStatusResponse)
            {
                _repository.Delete(employee.Id);
                throw new Exception(alFiscalAPIResponse.GetType().GetProperty("message").GetValue(alFiscalAPIResponse)
                    .ToString());
            }

            employee.ApiToken =
                alFiscalAPIResponse.GetType().GetProperty("api_token").GetValue(alFiscalAPIResponse).ToString();
            employee.ApiCode =
                alFiscalAPIResponse.GetType().GetProperty("api_code").GetValue(alFiscalAPIResponse).ToString();
            _repository.Update(employee);
        }

        return employee;
    }

    public Employee Update(Guid id, Employee employee)
    {
        // Each differing field is copied from the caller onto the stored employee, and the save
        // happens only if at least one changed; ApiCode is copied from the caller but ApiToken
        // never is.
        var boEmployee = Details(id);
        var isModified = false;

        // Changing the linked user repeats the one-employee-per-user check, leaving out this
        // employee's own row by Id.
        if (boEmployee.UserId != employee.UserId)
        {
            if (_repository.Search().Any(e => e.UserId == employee.UserId && e.Id != id))
            {
                throw new DralazaPosConflictException(
                    _posConfig.Localizator.Get("This user has an employee.", _posConfig.LanguageCode));
            }

            boEmployee.UserId = employee.UserId;
            isModified = true;
        }

        if (boEmployee.Name != employee.Name)
        {
            boEmployee.Name = employee.Name;
            isModified = true;
        }

        if (boEmployee.Address != employee.Address)
        {
            boEmployee.Address = employee.Address;
            isModified = true;
        }

        if (boEmployee.PersonalNumber != employee.PersonalNumber)
        {
            boEmployee.PersonalNumber = employee.PersonalNumber;
            isModified = true;
        }

        if (boEmployee.Telephone != employee.Telephone)
        {
            boEmployee.Telephone = employee.Telephone;
            isModified = true;
        }

        if (boEmployee.Email != employee.Email)
        {
            boEmployee.Email = employee.Email;
            isModified = true;
        }

        if (boEmployee.EmployeeImage != employee.EmployeeImage)
        {
            boEmployee.EmployeeImage = employee.EmployeeImage;
            isModified = true;
        }

        if (boEmployee.Active != employee.Active)
        {
            boEmployee.Active = employee.Active;
            isModified = true;
        }

        // Deleted is copied only when the incoming value is true, and without comparing it to the
        // stored value, so Update can set the flag but never clear it, and a true flag always
        // forces a save.
        if (employee.Deleted)
        {
            boEmployee.Deleted = employee.Deleted;
            isModified = true;
        }

        if (boEmployee.FoodLimit != employee.FoodLimit)
        {
            boEmployee.FoodLimit = employee.FoodLimit;
            isModified = true;
        }

        if (boEmployee.CanCashOut != employee.CanCashOut)
        {
            boEmployee.CanCashOut = employee.CanCashOut;
            isModified = true;
        }

        if (boEmployee.FreeTablePermission != employee.FreeTablePermission)
        {
            boEmployee.FreeTablePermission = employee.FreeTablePermission;
            isModified = true;
        }

        if (boEmployee.EmployeeTablePlanId != employee.EmployeeTablePlanId)
        {
            boEmployee.EmployeeTablePlanId = employee.EmployeeTablePlanId;
            isModified = true;
        }

        if (boEmployee.DuePaymentPermission != employee.DuePaymentPermission)
        {
            boEmployee.DuePaymentPermission = employee.DuePaymentPermission;
            isModified = true;
        }

        if (boEmployee.DeleteOrderPermission != employee.DeleteOrderPermission)
        {
            boEmployee.DeleteOrderPermission = employee.DeleteOrderPermission;
            isModified = true;
        }

        if (boEmployee.ReservationsPermission != employee.ReservationsPermission)
        {
            boEmployee.ReservationsPermission = employee.ReservationsPermission;
            isModified = true;
        }

        if (boEmployee.LiveTickerAllOrders != employee.LiveTickerAllOrders)
        {
            boEmployee.LiveTickerAllOrders = employee.LiveTickerAllOrders;
            isModified = true;
        }

        if (boEmployee.ApiCode != employee.ApiCode)
        {
            boEmployee.ApiCode = employee.ApiCode;
            isModified = true;
        }

        // An employee without a token is registered under the same AL and "fature.al" conditions
        // as Create, so a record saved without a token receives one on a later update.
        if (string.IsNullOrWhiteSpace(boEmployee.ApiToken))
        {
            PosConfiguration? posConfiguration = _posConfigurationRepository.Search()
                .Include(e => e.FiscalPrinter)
                .ThenInclude(f => f.FiscalPrinterType)
                .FirstOrDefault();
            if (_posConfig.CountryCode != null && _posConfig.CountryCode.ToUpper() == "AL" &&
                posConfiguration.FiscalPrinter != null &&
                posConfiguration.FiscalPrinter.FiscalPrinterType.NormalizedName == "fature.al")
            {
                var alFiscalAPIResponse = ALFiscalAPI.Instance(_posConfig.version, _posConfig.writeLogs).CreateUser(
                    employee.Name,
                    posConfiguration.FiscalPrinter.Port,
                    posConfiguration.FiscalPrinter.DynamicPath
                );

                var alFiscalAPIStatusResponse = alFiscalAPIResponse.GetType().GetProperty("status")
                    .GetValue(alFiscalAPIResponse);
                // The repository Update below is not reached on failure, so the stored row stays
                // unchanged.
                if (!(bool)alFiscalAPIStatusResponse)
                {
                    throw new Exception(alFiscalAPIResponse.GetType().GetProperty("message")
                        .GetValue(alFiscalAPIResponse).ToString());
                }

                boEmployee.ApiToken =
                    alFiscalAPIResponse.GetType().GetProperty("api_token").GetValue(alFiscalAPIResponse).ToString();
                // The service's api_code overwrites any ApiCode copied from the caller above.
                boEmployee.ApiCode =
                    alFiscalAPIResponse.GetType().GetProperty("api_code").GetValue(alFiscalAPIResponse).ToString();
                isModified = true;
            }
        }

        if (isModified)
        {
            boEmployee.IsValid(false);
            _repository.Update(boEmployee);
        }

        return boEmployee;
    }

    public void Delete(Guid id)
    {
        // Tries a hard delete first; if the repository throws for any reason, the employee is
        // marked Deleted and saved through Update instead, which hides it from Search.
        try
        {
            _repository.Delete(id);
        }
        catch
        {
            var employee = Details(id);
            employee.Deleted = true;
            // Because Update's Deleted branch does not compare values, the save happens even if
            // Details returns the same object both times.
            Update(id, employee);
        }
    }

    public EmployeeLogin GetByUserId(Guid userId)
    {
        // Looks up by UserId without Search's Deleted filters.
        var employee = _repository.Search().FirstOrDefault(e => e.UserId == userId);
        if (employee == null)
        {
            throw new DralazaPosConflictException(
                _posConfig.Localizator.Get("This user isn't linked to an employee!", _posConfig.LanguageCode));
        }

        // The async repository calls are blocked on with .Result; the first UserRole row decides
        // the Role, and First throws if the user has none.
        var userRole = _userRoleRepository.Search(employee.UserId).Result;
        var role = _roleRepository.Details(userRole.First().RoleId).Result;

        var posConfig = _posConfigurationRepository.Search().Include(e => e.DefaultVat).Include(e => e.Bank)
            .FirstOrDefault();

        return new EmployeeLogin { Employee = employee, PosConfiguration = posConfig, Role = role };
    }

    public EmployeeData GetEmployeeData(Guid userId)
    {
        return _repository.GetEmployeeData(userId);
    }

    public List<ClockedinEmployee> GetClockedinEmployees()
    {
        return _repository.GetClockedinEmployees();
    }

    public string PosValue()
    {
        return _repository.PosValue();
    }

    public bool TransferToThisDevice(Guid employeeId, string deviceId)
    {
        return _repository.TransferToThisDevice(employeeId, deviceId);
    }
}
