/*
 * Extension methods that send a DbContext's EF Core log messages to a string callback. Each
 * overload takes the logger factory from the context's internal service provider. It passes that
 * factory, the context's type, the callback and a filter to
 * LogProvider.CreateOrModifyLoggerForDbContext. The first overload takes the filter from the
 * caller; the second builds one from a LoggingCategories choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Logging;

namespace Dralaza.Pos.Data.Extensions
{
    /// <summary>
    /// Presets for the second overload: All lets every message through, and Sql lets through only
    /// EF Core's command, query and update categories.
    /// </summary>
    public enum LoggingCategories
    {
        All,
        Sql
    }

    public static class DbContextLoggingExtensions
    {
        /// <summary>
        /// The filter gets a string and a LogLevel for each message and returns whether to pass it;
        /// the Sql preset treats the string as the category name.
        /// </summary>
        public static void ConfigureLogging(this DbContext db, Action<string> logger, Func<string, LogLevel, bool> filter)
        {
            // GetInfrastructure exposes the context's internal service provider, where EF Core
            // registers its logger factory.
            var serviceProvider = db.GetInfrastructure();
            var loggerFactory = (ILoggerFactory)serviceProvider.GetService(typeof(ILoggerFactory));

            LogProvider.CreateOrModifyLoggerForDbContext(db.GetType(), loggerFactory, logger, filter);
        }

        public static void ConfigureLogging(this DbContext db, Action<string> logger, LoggingCategories categories = LoggingCategories.All)
        {
            var serviceProvider = db.GetInfrastructure();
            // This cast is to the concrete LoggerFactory class, so the registered factory has to
            // be one.
            var loggerFactory = (LoggerFactory)serviceProvider.GetService(typeof(ILoggerFactory));

            // A LoggingCategories value other than Sql or All matches neither branch, and nothing
            // is configured.
            if (categories == LoggingCategories.Sql)
            {
                var SqlCategories = new List<string>
                {
                    DbLoggerCategory.Database.Command.Name,
                    DbLoggerCategory.Query.Name,
                    DbLoggerCategory.Update.Name
                };
                // Only the category is tested, so messages in these three categories pass at every
                // level.
                LogProvider.CreateOrModifyLoggerForDbContext(db.GetType(), loggerFactory, logger,
                    (c, l) => SqlCategories.Contains(c));
            }
            else if (categories == LoggingCategories.All)
            {
                LogProvider.CreateOrModifyLoggerForDbContext(db.GetType(), loggerFactory, logger,
                    (c, l) => true);
            }
        }
    }
}
