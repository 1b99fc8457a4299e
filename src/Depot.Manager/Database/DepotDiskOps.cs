/*
 * Loads a depot's disk rows, volume and root only, sorted by ascending priority so that index 0
 * becomes the depot's PrimaryDisk and index 1 its SecondaryDisk; an unknown id yields an empty
 * list.
 */
using System;
using System.Collections.Generic;

using Npgsql;

using PELDEBEX.ServerCluster.Depot;

namespace PELDEBEX.ServerCluster.Database
{
   public static class DepotDiskOps
   {
      /// <summary>
      /// Reads the disks of the given depot, primary first.
      /// </summary>
      public static IList<DepotDisk> ReadByDepotId(Access access, Guid depotId)
      {
         IList<DepotDisk> list = new List<DepotDisk>();
         using NpgsqlCommand command = new NpgsqlCommand("SELECT volume, root FROM depot_disk WHERE depot_id = @depotId ORDER BY priority", access.Connection);
         command.Parameters.AddWithValue("depotId", depotId);
         using NpgsqlDataReader reader = command.ExecuteReader();
         while (reader.Read())
         {
            // Drive letter, serial and sizes stay unset here, and a NULL volume or root makes
            // GetString throw.
            list.Add(new DepotDisk { Volume = reader.GetString(0), Root = reader.GetString(1) });
         }

         return list;
      }
   }
}
