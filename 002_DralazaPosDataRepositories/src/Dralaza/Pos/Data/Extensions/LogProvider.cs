/*
 * Sends the log lines of a DbContext type to an action the caller gives. The first call for a
 * context type creates a provider and adds it to the given factory. Later calls for that type only
 * swap the action and the filter on the same provider. Loggers read the provider's current action
 * and filter at each log call, so a swap also affects loggers already created.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace Dralaza.Pos.Data.Extensions
{
    /// <summary>
    /// Sends a DbContext type's log lines to a caller's action. The provider is added to the
    /// logger factory once per context type; calling again replaces the action and the filter.
    /// </summary>
    public static class LogProvider
    {
        /// <summary>
        /// Keyed by context type. The factory argument is used only when a type is first seen, so a
        /// later call with another factory adds nothing to it.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ActionLoggerProvider> Providers = new ConcurrentDictionary<Type, ActionLoggerProvider>();

        public static void CreateOrModifyLoggerForDbContext(Type dbContextType, ILoggerFactory loggerFactory,
            Action<string> logger, Func<string, LogLevel, bool> filter)
        {
            var provider = Providers.GetOrAdd(dbContextType, _ =>
            {
                var created = new ActionLoggerProvider();
                loggerFactory.AddProvider(created);
                return created;
            });
            provider.Logger = logger;
            provider.Filter = filter;
        }

        private class ActionLoggerProvider : ILoggerProvider
        {
            public Action<string> Logger { get; set; }
            public Func<string, LogLevel, bool> Filter { get; set; }

            public ILogger CreateLogger(string categoryName) => new ActionLogger(this, categoryName);

            public void Dispose() { }
        }

        private class ActionLogger : ILogger
        {
            private readonly ActionLoggerProvider _provider;
            private readonly string _category;

            public ActionLogger(ActionLoggerProvider provider, string category)
            {
                _provider = provider;
                _category = category;
            }

            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// With no filter set, every level counts as disabled and nothing is written.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => _provider.Filter?.Invoke(_category, logLevel) ?? false;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                // The formatter runs only for enabled levels, and a null action drops the line.
                if (IsEnabled(logLevel)) _provider.Logger?.Invoke(formatter(state, exception));
            }
        }
    }
}
