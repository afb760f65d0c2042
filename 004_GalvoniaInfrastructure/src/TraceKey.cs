/*
 * Holds a string key paired with an untyped target object.
 */
namespace Galvonia.Infrastructure
{
   public class TraceKey
   {
      public string Key { get; set; }

      public object Target { get; set; }
   }
}
