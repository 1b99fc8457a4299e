namespace PELDEBEX.ServerCluster.Database
{
   /// <summary>
   /// What an access to the cluster database is opened for.
   /// </summary>
   public enum IoCouple
   {
      /// <summary>
      /// The only member; the tests open with it before inserting rows.
      /// </summary>
      WRITE
   }
}
