using System;

using Npgsql;

namespace PELDEBEX.ServerCluster.Database
{
   /// <summary>
   /// An open connection to the cluster database on PostgreSQL.
   /// </summary>
   public class Access : IDisposable
   {
      private const string DefaultConnectionString = "Host=localhost;Database=peldebex;Username=postgres;Password=postgres";

      internal NpgsqlConnection Connection { get; }

      private Access(NpgsqlConnection connection)
      {
         Connection = connection;
      }

      /// <summary>
      /// Opens the database that the environment variable PELDEBEX_DATABASE names, else the one on localhost.
      /// </summary>
      public static Access NewAccess(IoCouple couple)
      {
         // The default is used only when the variable is unset.
         NpgsqlConnection connection = new NpgsqlConnection(Environment.GetEnvironmentVariable("PELDEBEX_DATABASE") ?? DefaultConnectionString);
         // Opened before the Access exists, so a failed open throws and leaves nothing to dispose.
         connection.Open();
         return new Access(connection);
      }

      /// <summary>
      /// Closes the connection; the Access cannot be reused after this.
      /// </summary>
      public void Dispose()
      {
         Connection.Dispose();
      }
   }
}
