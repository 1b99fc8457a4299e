/*
 * Loads each depot row as a Depot holding only its id, in whatever order PostgreSQL returns
 * because the query has no ORDER BY; its disk list stays empty until something fills it, such as
 * DepotDiskOps.ReadByDepotId.
 */
using System.Collections.Generic;

using Npgsql;

namespace PELDEBEX.ServerCluster.Database
{
   public static class DepotOps
   {
      /// <summary>
      /// Reads every depot of the cluster.
      /// </summary>
      public static IList<Depot.Depot> ReadAll(Access access)
      {
         IList<Depot.Depot> list = new List<Depot.Depot>();
         using NpgsqlCommand command = new NpgsqlCommand("SELECT id FROM depot", access.Connection);
         using NpgsqlDataReader reader = command.ExecuteReader();
         while (reader.Read())
         {
            list.Add(new Depot.Depot { Id = reader.GetGuid(0) });
         }

         return list;
      }
   }
}
