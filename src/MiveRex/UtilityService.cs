/*
 * Static helpers for a feed site: one downloads a web page and picks an article image URL out of
 * its img tags by path and extension filters, one saves a file from a URL, and one turns text into
 * a hyphenated slug. The others build a RepositoryBaseMongo per call, filter GetAll results by a
 * numeric id with LINQ, and return a field, a count, or a share link built from the ShareLinkUrl
 * app setting. The helpers share no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Net;
using System.Threading;
using DataMongo.Entities;
using DataMongo;
using System.Web.Configuration;

namespace MiveRex
{
    public static class UtilityService
    {

        /// <summary>
        /// Returns the absolute URL of the first img that passes every filter below, or null when
        /// none does or when the download, the regex or a Uri constructor throws, since the catch
        /// swallows any exception.
        /// </summary>
        public static string GetImageUrlFromSite(string stringUrl)
        {

            string html = string.Empty;
            try
            {
                using (WebClient client = new WebClient())
                {
                    html = client.DownloadString(stringUrl);
                }

                //Matching IMG Tag
                string tagRegex = @"<img[^>]*?src\s*=\s*[""']?([^'"" >]+?)[ '""][^>]*?>";

                // Group 1 is the src value up to the first quote, space or '>', and it must be
                // followed by a space or quote, so an unquoted src right before '>', as in <img
                // src=a.jpg>, does not match.
                MatchCollection imgTags = Regex.Matches(html, tagRegex, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                if (imgTags.Count > 0)
                {
                    // stringUrl must be absolute; a relative address throws here and the method
                    // returns null.
                    Uri pageUri = new Uri(stringUrl);

                    foreach (Match match in imgTags)
                    {
                        string imgUrl = match.Groups[1].Value;
                        // A relative src is read against the page's own address.
                        Uri imgUri = new Uri(pageUri, imgUrl);
                        string lowerImgurl =  imgUri.ToString().ToLower();
                        // Each test is a plain substring check on the whole URL, query string
                        // included, so any one fragment anywhere admits the image.
                        if (lowerImgurl.Contains("/media/") || lowerImgurl.Contains("/assets/img/") || lowerImgurl.Contains("/assets/images/") || lowerImgurl.Contains("/assets/") || lowerImgurl.Contains("/images/article/") || lowerImgurl.Contains("/images/") || lowerImgurl.Contains("/files/"))
                        {
                            // A URL is skipped if ".png" appears anywhere, e.g. "x.jpg?fmt=.png".
                            if (!lowerImgurl.Contains("/ads/") && (!lowerImgurl.Contains(".png")))
                            {
                                if (lowerImgurl.Contains(".jpg") || lowerImgurl.Contains(".jpeg"))
                                {
                                    // The lowercased URL itself must contain both "height" and
                                    // "width", so only sized image URLs qualify. The first such
                                    // match is returned as written.
                                    if (!lowerImgurl.Contains(".gif") && (lowerImgurl.Contains("height") && lowerImgurl.Contains("width"))) { 
                                    string imageUrl = imgUri.ToString();
                                    return imageUrl;
                                    }
                                }
                            }
                        }
                    }

                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
     

        /// <summary>
        /// If no post matches, a new FeedPost is used, so a link is still built from its default id
        /// and title.
        /// </summary>
        public static string GetFacebookShareLink(int feedpostId)
        {

            RepositoryBaseMongo repo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> posts = repo.GetAll<FeedPost>().Where(f => f.FeedPostId == feedpostId).ToList();


            FeedPost post = new FeedPost();

            if (posts.Count > 0)
            {
                post = posts[0];
            }

            // A missing ShareLinkUrl makes the indexer return null and ToString throw. Example:
            // setting S, id 7, title "Bob's day" gives S/Feed/7/Bob%60s%20day, since the
            // apostrophe becomes a backtick before escaping.
            var url = ConfigurationManager.AppSettings["ShareLinkUrl"].ToString() + "/Feed/" + post.FeedPostId + "/" + Uri.EscapeDataString((post.Title ?? "").Replace("'", "`"));

            // The page URL is escaped again for the u parameter, so its % signs become %25; the
            // result is a javascript: link that calls popup_share with 800 and 320.
            var ShareLink = "javascript:popup_share('http://www.facebook.com/sharer.php?u=" + Uri.EscapeDataString(url) + "&t=Share',800,320)";

            return ShareLink;
        }


        /// <summary>
        /// Builds the same page URL as GetFacebookShareLink and passes it as the status parameter,
        /// with no t parameter.
        /// </summary>
        public static string GetTwitterShareLink(int feedpostId)
        {

            RepositoryBaseMongo repo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> posts = repo.GetAll<FeedPost>().Where(f => f.FeedPostId == feedpostId).ToList();


            FeedPost post = new FeedPost();

            if (posts.Count > 0)
            {
                post = posts[0];
            }

            var url = ConfigurationManager.AppSettings["ShareLinkUrl"].ToString() + "/Feed/" + post.FeedPostId + "/" + Uri.EscapeDataString((post.Title ?? "").Replace("'", "`"));

            var ShareLink = "javascript:popup_share('http://twitter.com/home?status=" + Uri.EscapeDataString(url) + "',800,320)";

            return ShareLink;
        }


        /// <summary>
        /// With no match, the ShortDescription of a new Source is returned.
        /// </summary>
        public static string GetSourceNameById(int id)
        {
            RepositoryBaseMongo repo = new RepositoryBaseMongo("Source");
            List<Source> sources = repo.GetAll<Source>().Where(f => f.SourceId == id).ToList();


            Source source = new Source();

            if (sources.Count > 0)
            {
                source = sources[0];
            }

            return source.ShortDescription;
        }

        /// <summary>
        /// With no match, the ShortDescription of a new Category is returned.
        /// </summary>
        public static string GetCategoryNameById(int id)
        {
            RepositoryBaseMongo repo = new RepositoryBaseMongo("Category");
            List<Category> categories = repo.GetAll<Category>().Where(f => f.CategoryId == id).ToList();


            Category category = new Category();

            if (categories.Count > 0)
            {
                category = categories[0];
            }

            return category.ShortDescription;
        }

        /// <summary>
        /// Keeps ASCII letters, digits and underscores, turns each space or '.' into '-', and drops
        /// the rest. Example: "Hello World.v2!" gives "Hello-World-v2". Two spaces give two
        /// hyphens, and a null string throws.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
                {
                    if (c != '.')
                    {
                        sb.Append(c);
                    }
                }
                if (c == ' ' || c == '.')
                {
                    sb.Append('-');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Counts posts with this SourceId; 0 when none match.
        /// </summary>
        public static int GetSourceFeedCount(int sourceId)

        {

            RepositoryBaseMongo repo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> posts = repo.GetAll<FeedPost>().Where(f => f.SourceId == sourceId).ToList();

            return posts.Count();


        }

        /// <summary>
        /// Filters on CategoryId and returns 0 when none match.
        /// </summary>
        public static int GetTagFeedsCount(int categoryId)
        {
            RepositoryBaseMongo repo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> feedsList = repo.GetAll<FeedPost>().Where(f => f.CategoryId == categoryId).ToList();

            return feedsList.Count();
        }

        /// <summary>
        /// Returns the Tag of the first matching category, or the Tag of a new Category when none
        /// match.
        /// </summary>
        public static string GetTagbyCategory(int categoryId)
        {
            RepositoryBaseMongo repo = new RepositoryBaseMongo("Category");
            List<Category> categories = repo.GetAll<Category>().Where(f => f.CategoryId == categoryId).ToList();


            Category category = new Category();

            if (categories.Count > 0)
            {
                category = categories[0];
            }
            return category.Tag;
        }


        /// <summary>
        /// Saves imageUrl to the local path saveurl, returning false on any exception.
        /// </summary>
        public static bool DownloadImageFromUrl(string imageUrl, string saveurl)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(imageUrl, saveurl);
                }
                // Blocks the calling thread for one second after each successful download, while
                // failures return at once.
                Thread.Sleep(1000);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

}
