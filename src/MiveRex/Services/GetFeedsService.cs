/*
 * Pulls RSS items from the stored feed sources into the FeedPost collection. Execute lets a Quartz
 * scheduler run the fetch over every source, while the two id-taking methods limit it to one
 * source record or to all records sharing a source id. Each pass reads the feed, drops items whose
 * link or title already appears among stored posts, and tries to download a picture from the
 * item's page into Content\FeedImages. It then numbers the post one above the largest stored id
 * and saves it as inactive. The three fetch methods repeat the same per-item steps, so a change to
 * one usually belongs in all three.
 */
using DataMongo;
using DataMongo.Entities;
using Quartz;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace MiveRex.Services
{
    public class GetFeedsService : IJob
    {
        /// <summary>
        /// Runs the full fetch synchronously and hands back an already completed task, so the job
        /// counts as finished only after every source has been handled.
        /// </summary>
        public Task Execute(IJobExecutionContext context)
        {
            GetRSSFeeds();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Visits every stored source in the order the repository returns them; a source whose feed
        /// reader returns null is skipped and the loop moves on to the next.
        /// </summary>
        public static void GetRSSFeeds()
        {
            var repositoryFeedSource = new RepositoryBaseMongo("SourceDetail");
            var feedSourceList = repositoryFeedSource.GetAll<SourceDetail>();

            var repositoryFeedPost = new RepositoryBaseMongo("FeedPost");

            foreach (var item in feedSourceList)
            {


                // The link and title lists are reloaded for each source, so posts saved while
                // handling an earlier source count as existing for later ones; within one source
                // they stay as read here.
                var sourceLinkList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.SourceLink).ToList();
                var titleList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.Title).ToList();

                var resultFeedList = RssReader.GetRssFeed(item.FeedURL);
                if (resultFeedList != null)
                {
                    // An item passes only if neither its link nor its title matches a stored post;
                    // a story reposted under a new link but with an unchanged title is dropped.
                    foreach (var data in resultFeedList.Where(x => !sourceLinkList.Contains(x.Link) && !titleList.Contains(x.Title)))
                    {


                        var feedPostSave = new FeedPost();
                        feedPostSave.Title = data.Title;
                        feedPostSave.ShortDescription = data.Description;
                        feedPostSave.FullDescription = data.Description;
                        feedPostSave.SourceId = item.SourceId;
                        feedPostSave.CategoryId = item.CategoryId;
                        feedPostSave.PublishDate = data.PublishDate;
                        feedPostSave.SourceLink = data.Link;
                        // Each branch below replaces this value, so the post ends up with either
                        // the downloaded file name or null.
                        feedPostSave.ImageURL1 = data.ImageUrl;
                        feedPostSave.IsActive = false;


                        // A null result means the page gave no picture address; then no file is
                        // written and the image name is set to null.
                        string url = UtilityService.GetImageUrlFromSite(feedPostSave.SourceLink);

                        if (url != null)
                        {
                            // The folder is created only when missing, and this must happen before
                            // the download writes into it.
                            string path = AppDomain.CurrentDomain.BaseDirectory + "Content\\FeedImages\\";

                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }

                            // The file is named after the cleaned title alone, and the stored name
                            // below leaves out the folder, so it is relative to
                            // Content\FeedImages.
                            string newPath = AppDomain.CurrentDomain.BaseDirectory +
                                             "Content\\FeedImages\\" +
                                             UtilityService.RemoveSpecialCharacters(feedPostSave.Title)+".jpg";
                            var imgDown = UtilityService.DownloadImageFromUrl(url, newPath);

                            // A failed download leaves the post without an image name.
                            if (imgDown)
                            {
                                feedPostSave.ImageURL1 = UtilityService.RemoveSpecialCharacters(feedPostSave.Title) + ".jpg";
                            }
                            else
                            {
                                feedPostSave.ImageURL1 = null;
                            }
                        }
                        else
                        {
                            feedPostSave.ImageURL1 = null;
                        }


                        // The id is found by reloading every post and adding one to the largest
                        // FeedPostId; it is read again for each item so the post just saved is
                        // counted: stored ids 3 and 7 give 8, the next item gets 9, and an empty
                        // collection starts at 1.
                        int lastFeedPostId = 0;
                        var postList = repositoryFeedPost.GetAll<FeedPost>().ToList();
                        if (postList.Any())
                        {
                            lastFeedPostId = postList.Max(x => x.FeedPostId);
                        }
                        lastFeedPostId = lastFeedPostId + 1;
                        feedPostSave.FeedPostId = lastFeedPostId;
                        // Saves the new post under the id worked out above.
                        repositoryFeedPost.InsertOrUpdate<FeedPost>(feedPostSave);
                    }


                }
            }
        }

        /// <summary>
        /// Handles one source record chosen by SourceDetailId; SingleOrDefault gives null when no
        /// record matches, in which case nothing is fetched, and throws if more than one record has
        /// that id.
        /// </summary>
        public static void GetRssFeedBySourceUrl(int id)
        {
            var repositoryFeedSource = new RepositoryBaseMongo("SourceDetail");
            var feedSourceList = repositoryFeedSource.GetAll<SourceDetail>();
            var feedSource = feedSourceList.Where(f => f.SourceDetailId == id).SingleOrDefault();

            var repositoryFeedPost = new RepositoryBaseMongo("FeedPost");

            if (feedSource != null)
            {


                // Both lists are read once, before any item of this feed is saved.
                var sourceLinkList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.SourceLink).ToList();
                var titleList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.Title).ToList();

                var resultFeedList = RssReader.GetRssFeed(feedSource.FeedURL);
                if (resultFeedList != null)
                {

                    foreach (var data in resultFeedList.Where(x => !sourceLinkList.Contains(x.Link) && !titleList.Contains(x.Title)))
                    {

                        var feedPostSave = new FeedPost();
                        feedPostSave.Title = data.Title;
                        feedPostSave.ShortDescription = data.Description;
                        feedPostSave.FullDescription = data.Description;
                        feedPostSave.SourceId = feedSource.SourceId;
                        feedPostSave.CategoryId = feedSource.CategoryId;
                        feedPostSave.PublishDate = data.PublishDate;
                        feedPostSave.SourceLink = data.Link;
                        // As in GetRSSFeeds, this value is replaced below by the downloaded file
                        // name or null.
                        feedPostSave.ImageURL1 = data.ImageUrl;
                        feedPostSave.IsActive = false;

                        string url = UtilityService.GetImageUrlFromSite(feedPostSave.SourceLink);

                        if (url != null)
                        {
                            string path = AppDomain.CurrentDomain.BaseDirectory + "Content\\FeedImages\\";

                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }

                            string newPath = AppDomain.CurrentDomain.BaseDirectory +
                                             "Content\\FeedImages\\" +
                                             UtilityService.RemoveSpecialCharacters(feedPostSave.Title)+".jpg";
                            var imgDown = UtilityService.DownloadImageFromUrl(url, newPath);

                            if (imgDown)
                            {
                                feedPostSave.ImageURL1 = UtilityService.RemoveSpecialCharacters(feedPostSave.Title) + ".jpg";
                            }
                            else
                            {
                                feedPostSave.ImageURL1 = null;
                            }
                        }
                        else
                        {
                            feedPostSave.ImageURL1 = null;
                        }
                        // Same largest-plus-one numbering as in GetRSSFeeds, re-read for each
                        // saved item.
                        int lastFeedPostId = 0;
                        var postList = repositoryFeedPost.GetAll<FeedPost>().ToList();
                        if (postList.Any())
                        {
                            lastFeedPostId = postList.Max(x => x.FeedPostId);
                        }
                        lastFeedPostId = lastFeedPostId + 1;
                        feedPostSave.FeedPostId = lastFeedPostId;
                        repositoryFeedPost.InsertOrUpdate<FeedPost>(feedPostSave);
                    }
                }
            }
        }

        /// <summary>
        /// Processes every source record whose SourceId equals id, matched on SourceId rather than
        /// SourceDetailId; no match gives an empty list and no work.
        /// </summary>
        public static void GetRssFeedBySource(int id)
        {
            var repositoryFeedSource = new RepositoryBaseMongo("SourceDetail");
            var feedSource = repositoryFeedSource.GetAll<SourceDetail>().Where(f => f.SourceId == id).ToList();

            var repositoryFeedPost = new RepositoryBaseMongo("FeedPost");
            foreach (var item in feedSource)
            {

                // Reloaded per record, so posts saved from an earlier record with the same
                // SourceId are already treated as existing.
                var sourceLinkList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.SourceLink).ToList();
                var titleList = repositoryFeedPost.GetAll<FeedPost>().Select(x => x.Title).ToList();

                var resultFeedList = RssReader.GetRssFeed(item.FeedURL);

                if (resultFeedList != null)
                {
                    foreach (var data in resultFeedList.Where(x => !sourceLinkList.Contains(x.Link) && !titleList.Contains(x.Title)))
                    {

                        var feedPostSave = new FeedPost();
                        feedPostSave.Title = data.Title;
                        feedPostSave.ShortDescription = data.Description;
                        feedPostSave.FullDescription = data.Description;
                        feedPostSave.SourceId = item.SourceId;
                        feedPostSave.CategoryId = item.CategoryId;
                        feedPostSave.PublishDate = data.PublishDate;
                        feedPostSave.SourceLink = data.Link;
                        feedPostSave.ImageURL1 = data.ImageUrl;
                        feedPostSave.IsActive = false;

                        string url = UtilityService.GetImageUrlFromSite(feedPostSave.SourceLink);

                        if (url != null)
                        {
                            string path = AppDomain.CurrentDomain.BaseDirectory + "Content\\FeedImages\\";

                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }

                            string newPath = AppDomain.CurrentDomain.BaseDirectory +
                                             "Content\\FeedImages\\" +
                                             UtilityService.RemoveSpecialCharacters(feedPostSave.Title) + ".jpg";
                            var imgDown = UtilityService.DownloadImageFromUrl(url, newPath);

                            if (imgDown)
                            {
                                feedPostSave.ImageURL1 = UtilityService.RemoveSpecialCharacters(feedPostSave.Title) + ".jpg";
                            }
                            else
                            {
                                feedPostSave.ImageURL1 = null;
                            }
                        }
                        else
                        {
                            feedPostSave.ImageURL1 = null;
                        }

                        // Includes the posts saved for earlier items of this loop, so ids keep
                        // rising within one pass.
                        int lastFeedPostId = 0;
                        var postList = repositoryFeedPost.GetAll<FeedPost>().ToList();

                        if (postList.Any())
                        {
                            lastFeedPostId = postList.Max(x => x.FeedPostId);
                        }
                        lastFeedPostId = lastFeedPostId + 1;
                        feedPostSave.FeedPostId = lastFeedPostId;

                        repositoryFeedPost.InsertOrUpdate<FeedPost>(feedPostSave);
                    }
                }

            }
        }

        public static void GetFeedImage()
        {
            var repositoryFeedPost = new RepositoryBaseMongo("FeedPost");
            var feedPostList = repositoryFeedPost.GetAll<FeedPost>();

            foreach (var item in feedPostList)
            {
                string url = UtilityService.GetImageUrlFromSite(item.SourceLink);

                if (url != null)
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "Content\\FeedImages\\";



                }
            }
        }
    }
}
