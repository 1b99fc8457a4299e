using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Depot
{
   /// <summary>
   /// A depot of the cluster and its disks, primary first.
   /// </summary>
   public class Depot
   {
      public Guid Id { get; set; }

      /// <summary>
      /// Starts as an empty list, so disks can be added to a new depot. A setter may still assign
      /// null, which the getters below allow for.
      /// </summary>
      public IList<DepotDisk> DepotDisks { get; set; } = new List<DepotDisk>();

      /// <summary>
      /// The first of the depot's disks, or null when it has none.
      /// </summary>
      public DepotDisk PrimaryDisk => DepotDisks?.Count > 0 ? DepotDisks[0] : null;

      /// <summary>
      /// The second of the depot's disks, or null when it has fewer than two.
      /// </summary>
      public DepotDisk SecondaryDisk => DepotDisks?.Count > 1 ? DepotDisks[1] : null;
   }
}
