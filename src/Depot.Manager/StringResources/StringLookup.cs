// Stand-in for the obfuscator's string table. The code's strings are hidden there and are not
// decoded here: every index gives one fixed placeholder, string.Empty.
namespace StringResources
{
   /// <summary>
   /// Stands in for the obfuscator's string table; returns string.Empty for every index.
   /// </summary>
   internal static class StringLookup
   {
      /// <summary>
      /// The index is not checked. Every index gives the same result.
      /// </summary>
      public static string GetString(int index)
      {
         return string.Empty;
      }
   }
}
