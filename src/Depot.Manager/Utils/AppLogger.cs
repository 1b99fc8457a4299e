using System;

using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
   /// <summary>
   /// Hands out loggers from one shared factory that writes to the console.
   /// </summary>
   public static class AppLogger
   {
      /// <summary>
      /// One factory for the whole process, so every logger shares the console provider.
      /// </summary>
      private static readonly ILoggerFactory factory = LoggerFactory.Create(builder => builder.AddConsole());

      public static ILogger CreateLogger(Type type)
      {
         return factory.CreateLogger(type);
      }
   }
}
