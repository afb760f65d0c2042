using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Honeycomb.Sdk.v1_0;
using Honeycomb.Sdk.v1_0.Adapter.Notification;

// ReSharper disable once CheckNamespace
namespace Honeycomb.Core.Notification {
  public static class NotificationLinkService {
    /// <summary>
    /// The delimiter character. This rarely isn't used in human readable
    /// words, in the English language at least. If any notification writers
    /// run across a situation where they need to use this character they
    /// should just be made aware that it represents a hyperlink delmiter in
    /// Honeycomb notifications. System notifications will have to mask
    /// instances of this character to display them properly.
    /// </summary>
    public const char HyperlinkDelimiter = '|';
    /// <summary>
    /// Encode a notification keyword with hyperlink markup
    /// </summary>
    public static string Encode(string i_Keyword, string i_Path, string i_Label) {
      // Example: Encode("Job", "/jobs/4", "Run 4") gives "|Job /jobs/4:Run 4|". The keyword must
      // be word characters with no space, or Contains will not recognise the result as a link.
      return String.Format("{0}{1} {2}:{3}{4}", HyperlinkDelimiter, i_Keyword, i_Path, i_Label, HyperlinkDelimiter);
    }

    /// <summary>
    /// Decode a notification string into plain and hyperlinked segments.
    /// Each segment includes the delimiters that distinguish plaintext from
    /// hyperlinked notations. Plaintext segments are anything that appear outside
    /// the delimiters. Plaintext markup always resets on a single delimiter.
    /// Exactly two delimiters are required to create an encoded hyperlink markup.
    /// </summary>
    /// <returns>
    /// Array of strings broken up into the plaintext and hyperlinked regions of the original
    /// notification.
    /// </returns>
    public static String[] Decode(string i_String) {
      // boundary is true between an opening and a closing delimiter. For example, "a |b| c" gives
      // ["a ", "|b|", " c"], and "||" gives the single segment "||". Empty input gives an empty
      // array.
      bool boundary = false;
      List<string> stringList = new List<string>();
      StringBuilder currentString = new StringBuilder();

      foreach (char c in i_String) {
        // Opening delimiter
        if (c == HyperlinkDelimiter && !boundary) {
          boundary = true;
          if (currentString.ToString().Length > 0) stringList.Add(currentString.ToString());
          currentString.Clear();
          currentString.Append(c);
        }
        // Closing delimiter
        else if (c == HyperlinkDelimiter && boundary) {
          currentString.Append(c);
          if (currentString.ToString().Length > 0) stringList.Add(currentString.ToString());
          currentString.Clear();
          boundary = false;
        }
        else { currentString.Append(c); }
      }

      // Keeps trailing plain text, or an unclosed "|..." segment that has no closing delimiter.
      if (currentString.Length > 0) stringList.Add(currentString.ToString());

      return stringList.ToArray();
    }




    /// <summary>
    /// Only segments that do not match the link pattern are searched, and the search ignores case.
    /// Returns false when no segment contains the keyword.
    /// </summary>
    public static bool ContainsUnlinkedMatch(string i_String, string i_Keyword) {
      var decodedArray = Decode(i_String);
      var unlinkedSegements = from s in decodedArray where !Contains(s) select s;

      return unlinkedSegements.Select(i_S => i_S.ToLowerInvariant().Contains(i_Keyword.ToLowerInvariant())).FirstOrDefault(i_B => i_B);
    }

    /// <summary>
    /// Linked segments are copied back unchanged. Every match in an unlinked segment is replaced,
    /// whatever its case.
    /// </summary>
    public static string ReplaceUnlinkedMatch(string i_String, string i_Keyword, string i_EncodedString) {
      var decodedArray = Decode(i_String);
      StringBuilder builder = new StringBuilder();
      for (int x = 0; x < decodedArray.Length; x++) {
        // Do this for each unvisited keyword in place - Because the top portion of this method resolves to true just because we encounter a single match it's important
        // to annotate ALL instances of that match on this go around. This is why we process all unlinked keywords not just the first one in the packet.
        if (!Contains(decodedArray[x]) && decodedArray[x].ToLowerInvariant().Contains(i_Keyword.ToLowerInvariant())) {
          // Replace Case Independently
          decodedArray[x] = Regex.Replace(decodedArray[x], Regex.Escape(i_Keyword), i_EncodedString.Replace("$", "$$"), RegexOptions.IgnoreCase);
        }

        builder.Append(decodedArray[x]);
      }
      return builder.ToString();
    }

    /// <summary>
    /// The delimiter is escaped because '|' means alternation in a regex. The pattern is unanchored
    /// and greedy, so "|Job a:b:c|" splits into path "a:b" and label "c".
    /// </summary>
    private static readonly string HyperlinkMarkupPattern = @"\" + HyperlinkDelimiter + @"(\w+) (.+):(.+)\" + HyperlinkDelimiter;
    // Keyword, Path, Label
    /// <summary>
    /// Decodes a single pair of hyperlink delimiters
    /// Tuple fields
    /// 0: Keyword
    /// 1: Path
    /// 2: Label
    /// </summary>
    public static Tuple<string, string, string> DecodeLink(string i_String) {
      // When nothing matches, every group value is an empty string.
      Regex regex = new Regex(HyperlinkMarkupPattern);
      var match = regex.Match(i_String);
      // Tuple [Keyword, Path, Label]
      return new Tuple<string, string, string>(match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value);
    }

    public static bool Contains(string i_String) {
      return Regex.IsMatch(i_String, HyperlinkMarkupPattern);
    }

    /// <summary>
    /// Detects keyword in a single keyword
    /// </summary>
    public static void DetectSingleKeywordLinks(LinkCollection i_LinkCollection, string i_Keyword, string i_Path, string i_Label, INotificationLink i_NotificationLink) {
      // The text is rewritten after linking, so a later keyword sees this region as linked and
      // cannot link inside it.
      if (ContainsUnlinkedMatch(i_LinkCollection.OriginalText, i_Keyword)) {
        i_NotificationLink.Keyword = i_Keyword;
        i_NotificationLink.Path = i_Path;
        i_LinkCollection.Links.Add(i_NotificationLink);
        i_LinkCollection.OriginalText = ReplaceUnlinkedMatch(i_LinkCollection.OriginalText,
          i_Keyword,
          Encode(i_Keyword, i_Path, i_Label));
      }
    }

    /// <summary>
    /// Detects a single keyword in a hyperlink packet. Test should be used when handling injectors that may have already
    /// populated the packet. This is important when other notifications said to hyperlink the injectors components.
    /// This method does not modify the original strings  - Keep in mind that a keyword could match multiple points. For example
    /// decoding a hyperlink _previously_ determined to match a single keyword, with a keyword that should match a new location
    /// in the same packet. In situations like that you don't want to linearly replace all matches w/ the one keyword.
    /// </summary>
    public static void DetectSingleKeywordLinks(LinkCollection i_Packet, string i_Keyword, INotificationLink i_NotificationHyperlink) {

      var decodedArray = Decode(i_Packet.OriginalText);
      // Nothing is scanned when there are no more segments than links already recorded.
      if (decodedArray.Length <= i_Packet.Links.Count) return;

      // Filter IDecodedLinks that match the Keyword, and we haven't already decoded.
      foreach (var decodedLink in decodedArray.Where(i_X => Contains(i_X)).Select(DecodeLink).Where(
    i_DecodedLink => String.Compare(i_DecodedLink.Item1, i_Keyword, StringComparison.InvariantCultureIgnoreCase) == 0
    && !i_Packet.Links.Exists(i_X => i_X.Keyword == i_DecodedLink.Item1)
    )) {
        i_NotificationHyperlink.Keyword = decodedLink.Item1;
        i_NotificationHyperlink.Path = decodedLink.Item2;
        i_Packet.Links.Add(i_NotificationHyperlink);
      }
    }

    public static void DetectAdapterLinks(IEnumerable<IAdapter> i_Injectors, string i_String, INotification i_Notification, ConcurrentBag<LinkCollection> i_ConcurrentBag) {
      foreach (INotificationLinkInjector injector in i_Injectors.OfType<INotificationLinkInjector>()) {
        // Each injector gets a fresh packet built from the same text. Injectors never see each
        // other's markup, and only packets that gained links reach the bag.
        LinkCollection packet = new LinkCollection { OriginalText = i_String, Notification = i_Notification };
        injector.DetectLinks(packet);

        if (packet.Links.Any()) {
          i_ConcurrentBag.Add(packet);
        }
      }

    }



  }
}
