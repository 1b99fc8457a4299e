/*
 * Compares strings through the static string.Equals, so a null receiver raises no exception and
 * two nulls count as equal.
 */
using System;

namespace PELDEBEX.Utils.Common
{
   public static class StringExtensions
   {
      /// <summary>
      /// Culture-invariant, case-insensitive equality.
      /// </summary>
      public static bool EqualsInvariant(this string value, string other)
      {
         return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
      }
   }
}
