/*
 * Reads an RSS 2.0 document into RssFeedItem values. XDocument.Load fetches and parses the
 * address. Every item element anywhere in the document becomes one RssFeedItem, and ParseDate
 * turns its pubDate text into a UTC time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace MiveRex
{
    /// <summary>
    /// One item of an RSS feed.
    /// </summary>
    public class RssFeedItem
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
        public DateTime PublishDate { get; set; }
        public string ImageUrl { get; set; }
    }

    public static class RssReader
    {
        /// <summary>
        /// media:content and media:thumbnail are matched only when the feed declares them under
        /// exactly this namespace URI.
        /// </summary>
        private static readonly XNamespace Media = "http://search.yahoo.com/mrss/";

        /// <summary>
        /// Downloads and reads an RSS 2.0 feed. Returns null when the feed can't be read.
        /// </summary>
        public static List<RssFeedItem> GetRssFeed(string url)
        {
            try
            {
                XDocument feed = XDocument.Load(url);
                // The explicit string casts give null for a missing element instead of throwing.
                // ImageUrl takes the url attribute of the first enclosure, then media:content,
                // then media:thumbnail element that has one, and stays null if none does.
                return feed.Descendants("item").Select(item => new RssFeedItem
                {
                    Title = (string)item.Element("title"),
                    Link = (string)item.Element("link"),
                    Description = (string)item.Element("description"),
                    PublishDate = ParseDate((string)item.Element("pubDate")),
                    ImageUrl = item.Elements("enclosure").Concat(item.Elements(Media + "content"))
                        .Concat(item.Elements(Media + "thumbnail"))
                        .Select(e => (string)e.Attribute("url")).FirstOrDefault(u => u != null)
                }).ToList();
            }
            catch (Exception)
            {
                // Any failure gives null rather than an empty list. That covers an unreachable
                // address, malformed XML, or an error while the items are built, since ToList runs
                // inside the try. Callers must check for null.
                return null;
            }
        }

        private static DateTime ParseDate(string text)
        {
            DateTimeOffset date;
            // For example, 'Tue, 10 Jun 2025 04:00:00 GMT' becomes 2025-06-10 04:00 UTC. Null,
            // empty or unparseable text gives DateTime.MinValue instead of an error.
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                ? date.UtcDateTime : DateTime.MinValue;
        }
    }
}
