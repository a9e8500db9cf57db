/*
 * Tests the feed import against a local web server and the FeedPost and SourceDetail collections,
 * which the constructor empties before each test. The server serves generated RSS documents and
 * pages, and the tests store SourceDetail records that point at them. Each test runs
 * GetFeedsService.GetRSSFeeds, a SuperAdminController import action or
 * GetFeedsImageService.GetFeedImage, then reads the posts back through RepositoryBaseMongo. The
 * expectations fix the rules: new posts are numbered on from the highest stored FeedPostId, an
 * item whose title is already stored is skipped, and feeds that can't be read are passed over.
 */
using System;
using System.IO;
using System.Linq;
using DataMongo;
using DataMongo.Entities;
using System.Web.Mvc;
using MiveRex.Controllers;
using MiveRex.Services;
using Xunit;

namespace MiveRex.Tests
{
    public class FeedImportTests : IDisposable
    {
        private readonly LocalWebServer web = new LocalWebServer();
        private readonly RepositoryBaseMongo posts = new RepositoryBaseMongo("FeedPost");
        private readonly RepositoryBaseMongo feedUrls = new RepositoryBaseMongo("SourceDetail");
        /// <summary>
        /// Served as the page picture. The first test compares the saved file with these bytes one
        /// by one.
        /// </summary>
        private static readonly byte[] Picture = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };

        public FeedImportTests()
        {
            TestStore.Clear("FeedPost", "SourceDetail");
            web.Pages["/media/pic.jpg?height=2&width=3"] = Picture;
            // The page has two img tags. The first points to /images/x.png, which is never added
            // to this server, and the second to the served picture. The test expects the served
            // one to be the picture that gets saved.
            web.Add("/with-picture", "<img src=\"" + web.Url + "/images/x.png\"><img src=\"" + web.Url + "/media/pic.jpg?height=2&width=3\" >");
        }

        public void Dispose()
        {
            web.Dispose();
        }

        private string Feed(string path, params string[] items)
        {
            // Each generated feed declares the media namespace that RssReader matches, so every
            // item's media:content is read. /feedpic.jpg is never added to the server.
            web.Add(path, "<?xml version=\"1.0\"?><rss version=\"2.0\" xmlns:media=\"http://search.yahoo.com/mrss/\"><channel><title>t</title>" +
                string.Concat(items.Select(i => "<item>" + i + "</item>")) + "</channel></rss>");
            return web.Url + path;
        }

        private string Item(string title, string page)
        {
            return "<title>" + title + "</title><link>" + web.Url + page + "</link><description>About " + title +
                "</description><pubDate>Tue, 10 Jun 2025 04:00:00 GMT</pubDate><media:content url=\"" + web.Url + "/feedpic.jpg\" />";
        }

        [Fact]
        public void GetRSSFeeds_imports_new_items_as_inactive_posts_with_their_page_picture()
        {
            posts.InsertOrUpdate(new FeedPost { FeedPostId = 5, Title = "Stored", SourceLink = "http://elsewhere/stored" });
            string closed;
            // Disposing a server leaves an address that nothing answers, so the Unreachable item
            // links to a page that can't be fetched. The test still expects a post for it.
            using (var gone = new LocalWebServer()) closed = gone.Url;
            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 1, SourceId = 3, CategoryId = 4,
                FeedURL = Feed("/feed", Item("First story.", "/with-picture"), Item("Stored", "/stored"),
                    Item("Unreachable", "/x").Replace(web.Url + "/x", closed + "/x"), Item("Second", "/second")) });
            // This address is never added to the server. The import is expected to pass it over
            // without adding posts or stopping the other feed.
            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 2, SourceId = 3, FeedURL = web.Url + "/not-a-feed" });
            // 'First story.' is expected to give the file name First-story-.jpg. Deleting it first
            // means the byte check can't pass on a file left by an earlier run.
            string saved = AppDomain.CurrentDomain.BaseDirectory + "Content/FeedImages/First-story-.jpg";
            if (File.Exists(saved)) File.Delete(saved);

            GetFeedsService.GetRSSFeeds();

            var stored = posts.GetAll<FeedPost>().OrderBy(p => p.FeedPostId).ToList();
            // Post 5 stays, and three new items get 6, 7 and 8. 'Stored' matches the title of post
            // 5 and is not imported again, though its link differs.
            Assert.Equal(new[] { 5, 6, 7, 8 }, stored.Select(p => p.FeedPostId));
            var first = stored[1];
            Assert.Equal("First story.", first.Title);
            Assert.Equal("About First story.", first.FullDescription);
            Assert.Equal(web.Url + "/with-picture", first.SourceLink);
            // The GMT pubDate is expected to keep its 04:00 hour, with no shift to local time.
            Assert.Equal(new DateTime(2025, 6, 10, 4, 0, 0), first.PublishDate);
            Assert.Equal(3, first.SourceId);
            Assert.Equal(4, first.CategoryId);
            // Imported posts start inactive. Posts added through FeedPostAdd in FeedScreenTests
            // start active.
            Assert.False(first.IsActive);
            Assert.Equal("First-story-.jpg", first.ImageURL1);
            Assert.Equal(Picture, File.ReadAllBytes(saved));
            Assert.Equal("Unreachable", stored[2].Title);
            Assert.Equal("Second", stored[3].Title);
            // Neither /second nor /feedpic.jpg is served, so this post is expected to end with no
            // picture name.
            Assert.Null(stored[3].ImageURL1);

            // A second run over the same feeds must add nothing, so every item stored by the first
            // run has to be recognised.
            GetFeedsService.GetRSSFeeds();
            Assert.Equal(4, posts.GetAll<FeedPost>().Count);
        }

        [Fact]
        public void Import_actions_read_only_their_own_feeds_and_come_back_to_their_list()
        {
            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 1, SourceId = 1, CategoryId = 9, FeedURL = Feed("/a", Item("A", "/A")) });
            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 2, SourceId = 2, FeedURL = Feed("/b", Item("B", "/B")) });
            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 3, SourceId = 1, FeedURL = Feed("/c", Item("C", "/C")) });
            var controller = new SuperAdminController();

            // ExtractSource(1) is expected to read both feeds with SourceId 1 but not feed 2, then
            // redirect to the SourceDetail list for that source.
            var result = (RedirectToRouteResult)controller.ExtractSource(1);
            Assert.Equal(new object[] { "SourceDetail", 1 }, new[] { result.RouteValues["action"], result.RouteValues["sourceid"] });
            Assert.Equal(new[] { "A", "C" }, posts.GetAll<FeedPost>().Select(p => p.Title).OrderBy(t => t));

            result = (RedirectToRouteResult)controller.ExtractSourceUrl(2);
            Assert.Equal(new object[] { "SourceDetail", 2 }, new[] { result.RouteValues["action"], result.RouteValues["sourceid"] });
            var b = posts.GetAll<FeedPost>().Single(p => p.Title == "B");
            // A and C already hold 1 and 2, so B takes the next number, 3.
            Assert.Equal(3, b.FeedPostId);
            Assert.Equal(2, b.SourceId);

            feedUrls.InsertOrUpdate(new SourceDetail { SourceDetailId = 4, SourceId = 3, FeedURL = Feed("/d", Item("D", "/D")) });
            // GenerateFeeds is expected to read every stored feed, including D added just before.
            // It must not store A, B or C twice, and it sends the user to the FeedPost list.
            result = (RedirectToRouteResult)controller.GenerateFeeds();
            Assert.Equal("FeedPost", result.RouteValues["action"]);
            Assert.Equal(new[] { "A", "B", "C", "D" }, posts.GetAll<FeedPost>().Select(p => p.Title).OrderBy(t => t));
        }

        [Fact]
        public void GetFeedImage_sets_the_picture_found_and_keeps_the_old_one_when_none_is_found()
        {
            posts.InsertOrUpdate(new FeedPost { FeedPostId = 1, Title = "Has picture", SourceLink = web.Url + "/with-picture" });
            posts.InsertOrUpdate(new FeedPost { FeedPostId = 2, Title = "Lost", SourceLink = web.Url + "/lost", ImageURL1 = "old.jpg" });

            GetFeedsImageService.GetFeedImage();

            var stored = posts.GetAll<FeedPost>().OrderBy(p => p.FeedPostId).ToList();
            // The name joins the post number and the title with hyphens: 1 and 'Has picture' give
            // 1-Has-picture.jpg.
            Assert.Equal("1-Has-picture.jpg", stored[0].ImageURL1);
            // /lost is never added to the server, so no picture is found and the stored name must
            // stay as it was.
            Assert.Equal("old.jpg", stored[1].ImageURL1);
        }
    }
}
