/*
 * Pairs a message with its exception, one per failed adapter resolution.
 */
using System;

namespace Honeycomb.Core.Registration {
  public class ExceptionContainer {
	public string Message { get; set; }

	public Exception Exception { get; set; }
  }
}
