using System.Collections.Generic;

namespace StringResources
{
   /// <summary>
   /// The obfuscator's string table, with the entries that this library reads.
   /// </summary>
   internal static class StringLookup
   {
      private static readonly Dictionary<int, string> strings = new Dictionary<int, string>
      {
         { 660, "X" }
      };

      public static string fAoArVyjg(int index)
      {
         return strings[index];
      }
   }
}
