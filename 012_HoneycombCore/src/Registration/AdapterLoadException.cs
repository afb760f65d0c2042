/*
 * An exception that carries a set of messages and a list of exceptions. The constructor sets
 * neither, so callers assign them, and Details joins Messages with one message per line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Honeycomb.Sdk.v1_0.Util;
using Microsoft.Practices.ObjectBuilder2;

namespace Honeycomb.Core.Registration {
  public class AdapterLoadException : Exception {
    public IEnumerable<string> Messages { get; set; }

    public List<Exception> Exceptions { get; set; }

    public string Details {
      get {
        StringBuilder message = new StringBuilder();
        Messages.ForEach(i_X => message.AppendLine(i_X));
        return message.ToString();
      }
    }

    #region .ctor

    /// <summary>
    /// Ctor
    /// </summary>
    public AdapterLoadException(String i_Message)
      : base(i_Message) {
    }
    #endregion
  }
}
