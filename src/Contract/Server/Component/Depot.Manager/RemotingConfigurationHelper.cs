/*
 * Removes service registrations from the remoting configuration's internal state by reflection.
 * Initialize resolves a configuration type, a static field holding its configuration object, a
 * second type and a static method taking a string, and caches each in static fields so later calls
 * skip the lookup. Each public method calls Initialize first. It then reads the configuration
 * object from the cached field, takes a Hashtable from one of that object's instance fields and
 * removes one key. Lookup failures in Initialize surface as ApplicationException, but any failure
 * after it is swallowed, so callers get no signal when nothing was removed.
 */
#nullable disable
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;

namespace PELDEBEX.ServerCluster.Depot
{
  /// <summary>
  /// This class helps to simulate unregister registered types eg via<br />
  /// <code>
  /// c# RemotingConfiguration.RegisterWellKnownServiceType(typeof(YourCalculator),...)
  /// </code>
  /// </summary>
  public class RemotingConfigurationHelper
  {
    private const BindingFlags BindingFlags = BindingFlags.NonPublic | BindingFlags.Public;
    /// <summary>
    /// These reflection handles are filled lazily by Initialize, and null means not yet resolved.
    /// Each is checked separately, so a partly completed earlier run resumes where it stopped.
    /// </summary>
    private static Type RemotingConfigType;
    private static FieldInfo RemotingConfigInfosFieldInfo;
    private static Type TypeEntryType;
    private static MethodInfo TypeEntryIdentity;

    private static void Initialize()
    {
      if (RemotingConfigurationHelper.RemotingConfigType == (Type) null)
      {
        // Type.GetType returns null rather than throwing when the name does not resolve, so the
        // result is checked and turned into an ApplicationException.
        RemotingConfigurationHelper.RemotingConfigType = Type.GetType(a.i("r+q7Rg7TDh/mKV8iw7Rkr5Ik+eB59iUh7HAVYzYtb9bJlPdSwb7FnejO71Kz2iYGq50="));
        if (RemotingConfigurationHelper.RemotingConfigType == (Type) null)
          throw new ApplicationException(a.i("aEzIu6gxwAuf7PufhzFj45aS9KD7XaFI5TzbDud/+kPnn9AyrClIpKO1GHGBggWg9/TuBnjiQYIQ6/bDjkUWQEvnnFijWR57ANP/F9cQxhWKgBHeJFodV3ntMWbw2vXjfPOyHsH83zxqwE9SDJ6CtfYz4Z14kBTwFXfG3wtDG5s="));
      }
      if (RemotingConfigurationHelper.RemotingConfigInfosFieldInfo == (FieldInfo) null)
      {
        // This is a static field lookup, so GetValue(null) in the public methods reads it without
        // an instance.
        RemotingConfigurationHelper.RemotingConfigInfosFieldInfo = RemotingConfigurationHelper.RemotingConfigType.GetField(a.i("SQBuAGYAbwA="), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
        if (RemotingConfigurationHelper.RemotingConfigInfosFieldInfo == (FieldInfo) null)
          throw new ApplicationException(a.i("fOWy3Ujbk6EkKzDxGxpR/5wHa/L59sBYwWzK6rqrT8vlA9v0Yf031yrArEMDuBa1FO9ovWFbYmV+XZcNujeUK+YxQ7YG9bEwrlg1Ls3Be/pcUI8ZE9YkrkXk4aY+/HxcZTm57DhTj8vU5d7ff2q0wL41V/9J4BR6btYPRXCXCXJUBs3R8HXp7b2Q"));
      }
      if (RemotingConfigurationHelper.TypeEntryType == (Type) null)
      {
        RemotingConfigurationHelper.TypeEntryType = Type.GetType(a.i("r+q7Rg7TDh/mKV8iw7RkrxlEChpOvMmsmQnGmJGt4G1Qgh7EJSZvPfDqEqSoQjciHqwyCdHUWG6hZdsh4AgO/eCKkFaH6epY9it8eaxH1G7x"));
        if (RemotingConfigurationHelper.TypeEntryType == (Type) null)
          throw new ApplicationException(a.i("aEzIu6gxwAuf7PufhzFj45aS9KD7XaFI5TzbDud/+kPnn9AyrClIpKO1GHGBggWg+1HhBUvaOVLl1uXwMjRH9zm8A5zf5svq9CwygrTg9tJu2UIXpwQ2G9JWcCXWbrq3LSZ7xI7lcGo1PO/Hals+6z0sPaFG96lmzve/KJimFw8ZRUHVhR9e1A=="));
      }
      // Returns early once the method handle is cached, because every earlier handle has been
      // resolved by this point.
      if (!(RemotingConfigurationHelper.TypeEntryIdentity == (MethodInfo) null))
        return;
      // The parameter-type array selects the overload taking one string, which matches the single
      // URI argument passed in UnregisterWellKnownServiceType.
      RemotingConfigurationHelper.TypeEntryIdentity = RemotingConfigurationHelper.TypeEntryType.GetMethod(a.i("UgBlAG0AbwB2AGUASQBkAGUAbgB0AGkAdAB5AA=="), BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, (Binder) null, new Type[1]
      {
        typeof (string)
      }, (ParameterModifier[]) null);
      if (RemotingConfigurationHelper.TypeEntryIdentity == (MethodInfo) null)
        throw new ApplicationException(a.i("aEzIu6gxwAuf7PufhzFj45aS9KD7XaFI5TzbDud/+kPnn9AyrClIpKO1GHGBggWg+1ji2EreDG6hmNNfvNf6fIiAGFGb8l9nNik0+d/ZQ7lFQeszCy9+b9pP/QE/wD5CvhntxO0A9X3b2e10cLmuTFN2Ae7DXvVtbIg0Y6UFvR5eQne5AmCIv2hlJpXR2NglcrB1CfXaRoOucOKl/LynYtSh74l3QGDJ"));
    }

    /// <summary>
    /// Simulates calling RemotingConfiguration.UnregisterWellKnownServiceType(objectType).
    /// </summary>
    public static void UnregisterWellKnownServiceType(Type objectType, string objectUri)
    {
      // Called outside the try, so its ApplicationException reaches the caller instead of being
      // swallowed.
      RemotingConfigurationHelper.Initialize();
      object key = null;
      try
      {
        object obj1 = RemotingConfigurationHelper.RemotingConfigInfosFieldInfo.GetValue((object) null);
        object obj2 = obj1;
        // This is an instance field of the configuration object. Its value is cast to Hashtable
        // below, and a wrong type would throw InvalidCastException, which the outer catch absorbs.
        object obj3 = obj1.GetType().GetField(a.i("FwhVytMt"), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj1);
        Hashtable hashtable = (Hashtable) obj3;
        bool lockTaken = false;
        try
        {
          // Locks the configuration object itself. lockTaken makes the finally block release the
          // monitor only if Enter actually acquired it.
          Monitor.Enter(key = obj2, ref lockTaken);
          // The static call with the URI and the table removal both run under the same lock, so
          // other code locking this object sees both changes together.
          RemotingConfigurationHelper.TypeEntryIdentity.Invoke((object) null, new object[1]
          {
            (object) objectUri
          });
          // The key is the lower-cased URI, so "Calc.rem" removes the entry "calc.rem".
          // Hashtable.Remove does nothing when the key is absent.
          hashtable.Remove((object) objectUri.ToLower());
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(key);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Simulates calling RemotingConfiguration.UnregisterActivatedServiceType(objectType).
    /// </summary>
    public static void UnregisterActivatedServiceType(Type objectType)
    {
      RemotingConfigurationHelper.Initialize();
      try
      {
        object obj1 = RemotingConfigurationHelper.RemotingConfigInfosFieldInfo.GetValue((object) null);
        // Reads a different instance field of the same configuration object than the one used for
        // well-known services.
        FieldInfo field = obj1.GetType().GetField(a.i("BxFQ2AcRMAg="), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        object obj3 = field.GetValue(obj1);
        Hashtable hashtable = (Hashtable) obj3;
        // The key combines the type's full name, such as "Demo.Calculator", with its assembly's
        // simple name, such as "Demo", which excludes version and culture.
        string str = string.Format(a.i("ewAwAH0ALAAgAHsAMQB9AA=="), (object) objectType.FullName, (object) objectType.Assembly.GetName().Name);
        // Removing a missing key is a no-op, so calling this for a type that was never registered
        // has no effect.
        hashtable.Remove((object) str);
      }
      catch
      {
      }
    }
  }
}
