/*
 * Tests SuperAdminController's add, edit and delete actions for categories, sources, feed
 * addresses and posts, and UtilityService's lookups. They use the Source, SourceDetail, FeedPost
 * and Category collections, which the constructor empties before each test. Each test calls an
 * action, then reads the collection back through RepositoryBaseMongo and checks what was stored.
 * The expected rules: a new record takes one above the highest stored number (1 when none is
 * stored) and starts active. An edit keeps the stored document's _id and replaces its fields. A
 * delete removes a record by its integer number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using DataMongo;
using DataMongo.Entities;
using MiveRex.Controllers;
using Xunit;

namespace MiveRex.Tests
{
    public class FeedScreenTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own controller.
        /// </summary>
        private readonly SuperAdminController controller = new SuperAdminController();

        public FeedScreenTests()
        {
            TestStore.Clear("Source", "SourceDetail", "FeedPost", "Category");
        }

        [Fact]
        public void Category_add_edit_and_delete_number_on_and_keep_the_document()
        {
            var repo = new RepositoryBaseMongo("Category");
            // Category 7 is stored first, so the category the action adds is expected to take 8.
            repo.InsertOrUpdate(new Category { CategoryId = 7, ShortDescription = "Old" });

            // The form entity has no number and IsActive false. The action is expected to number
            // it 8 and make it active, keeping Tag as given.
            controller.CategoryAdd(new Category { ShortDescription = "News", Tag = "news" });
            var added = repo.GetAll<Category>().Single(c => c.CategoryId == 8);
            Assert.True(added.IsActive);
            Assert.Equal("news", added.Tag);

            controller.CategoryEdit(new Category { CategoryId = 8, ShortDescription = "World", IsActive = true });
            var edited = repo.GetAll<Category>().Single(c => c.CategoryId == 8);
            // The edit form sends an empty _id, and InsertOrUpdate inserts any entity whose
            // ObjectId is empty. An unchanged _id here therefore shows that the action carried
            // over the stored one.
            Assert.Equal(added._id, edited._id);
            Assert.Equal("World", edited.ShortDescription);

            controller.CategoryDelete(8);
            // Only the category added by the action is deleted; 7 stays.
            Assert.Equal(new[] { 7 }, repo.GetAll<Category>().Select(c => c.CategoryId));
        }

        [Fact]
        public void Source_add_edit_and_delete()
        {
            var repo = new RepositoryBaseMongo("Source");
            controller.SourceAdd(new Source { ShortDescription = "Wire" });
            var added = repo.GetAll<Source>().Single();
            Assert.Equal(1, added.SourceId);
            Assert.True(added.IsActive);

            controller.SourceEdit(new Source { SourceId = 1, ShortDescription = "Agency" });
            var edited = repo.GetAll<Source>().Single();
            Assert.Equal(added._id, edited._id);
            Assert.Equal("Agency", edited.ShortDescription);

            controller.SourceDelete(1);
            Assert.Empty(repo.GetAll<Source>());
        }

        [Fact]
        public void Feed_url_add_edit_and_delete_come_back_to_their_source()
        {
            var repo = new RepositoryBaseMongo("SourceDetail");
            var result = (RedirectToRouteResult)controller.SourceDetailAdd(new SourceDetail { SourceId = 4, CategoryId = 2, FeedURL = "http://a/feed" });
            // RouteValueDictionary keys ignore case, so sourceId here and sourceid in
            // FeedImportTests read the same value.
            Assert.Equal(4, result.RouteValues["sourceId"]);
            var added = repo.GetAll<SourceDetail>().Single();
            Assert.Equal(1, added.SourceDetailId);
            Assert.True(added.IsActive);

            controller.SourceDetailEdit(new SourceDetail { SourceDetailId = 1, SourceId = 4, FeedURL = "http://b/feed" });
            var edited = repo.GetAll<SourceDetail>().Single();
            Assert.Equal(added._id, edited._id);
            Assert.Equal("http://b/feed", edited.FeedURL);

            // Delete gets only SourceDetailId 1, yet it is expected to redirect to source 4, the
            // SourceId of the feed address it removed.
            result = (RedirectToRouteResult)controller.SourceDetailDelete(1);
            Assert.Equal(4, result.RouteValues["sourceId"]);
            Assert.Empty(repo.GetAll<SourceDetail>());
        }

        [Fact]
        public void Feed_post_add_saves_only_pictures_under_new_names_then_upcoming_toggles_and_edit_and_delete_work()
        {
            var repo = new RepositoryBaseMongo("FeedPost");
            string root = Path.Combine(Path.GetTempPath(), "feedpost-test");
            if (Directory.Exists(root)) Directory.Delete(root, true);
            // The folder is rebuilt for each run. The test passes its root to UploadContext and
            // reads saved pictures from Images/FeedPost under it.
            Directory.CreateDirectory(Path.Combine(root, "Images", "FeedPost"));
            var context = new UploadContext(root);
            // The first upload becomes ImageURL1 and the second ImageURL2, as the byte check of
            // ImageURL2 below shows.
            context.Files.Add(new UploadedFile("one.jpg", new byte[] { 1 }));
            context.Files.Add(new UploadedFile("two.jpg", new byte[] { 2, 2 }));
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);

            controller.FeedPostAdd(new FeedPost { Title = "Hand made", SourceId = 1 });
            var added = repo.GetAll<FeedPost>().Single();
            Assert.Equal(1, added.FeedPostId);
            Assert.True(added.IsActive);
            Assert.EndsWith(".jpg", added.ImageURL1);
            Assert.Equal(new byte[] { 2, 2 }, File.ReadAllBytes(Path.Combine(root, "Images", "FeedPost", added.ImageURL2)));

            // Uploading one.jpg again with other bytes checks that saved pictures get new names,
            // because the first post's file must still hold 1. The .aspx upload is expected to be
            // refused, so ImageURL2 stays null and no .aspx file appears.
            context.Files[0] = new UploadedFile("one.jpg", new byte[] { 3 });
            context.Files[1] = new UploadedFile("page.aspx", new byte[] { 4 });
            controller.FeedPostAdd(new FeedPost { Title = "Same file name" });
            var second = repo.GetAll<FeedPost>().Single(p => p.FeedPostId == 2);
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Path.Combine(root, "Images", "FeedPost", added.ImageURL1)));
            Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(Path.Combine(root, "Images", "FeedPost", second.ImageURL1)));
            Assert.Null(second.ImageURL2);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "Images", "FeedPost"), "*.aspx"));
            // Post 2 is removed so the toggle and edit below each find a single post.
            controller.FeedPostDelete(2);

            // UpdateUpcoming(1) is expected to turn IsUpcoming on for post 1, both in the returned
            // partial view's model and in the store.
            var partial = (PartialViewResult)controller.UpdateUpcoming(1);
            Assert.True(((IEnumerable<FeedPost>)partial.Model).Single().IsUpcoming);
            Assert.True(repo.GetAll<FeedPost>().Single().IsUpcoming);

            controller.FeedPostEdit(new FeedPost { FeedPostId = 1, Title = "Edited", ImageURL1 = "one.jpg" });
            var edited = repo.GetAll<FeedPost>().Single();
            Assert.Equal(added._id, edited._id);
            Assert.Equal("Edited", edited.Title);

            controller.FeedPostDelete(1);
            Assert.Empty(repo.GetAll<FeedPost>());
        }

        [Fact]
        public void Share_links_open_a_popup_with_the_escaped_post_address()
        {
            new RepositoryBaseMongo("FeedPost").InsertOrUpdate(new FeedPost { FeedPostId = 9, Title = "It's news" });
            string escaped = "http%3A%2F%2Fshare.example%2FFeed%2F9%2FIt%2560s%2520news";
            // The post's number and title go into the shared address, escaped as a whole. Both
            // links carry the same escaped value, and Facebook's adds &t=Share inside the quoted
            // URL.
            Assert.Equal("javascript:popup_share('http://www.facebook.com/sharer.php?u=" + escaped + "&t=Share',800,320)",
                UtilityService.GetFacebookShareLink(9));
            Assert.Equal("javascript:popup_share('http://twitter.com/home?status=" + escaped + "',800,320)",
                UtilityService.GetTwitterShareLink(9));
            // A post with no title gives an address that ends at /Feed/10/, with nothing after the
            // last slash.
            new RepositoryBaseMongo("FeedPost").InsertOrUpdate(new FeedPost { FeedPostId = 10 });
            Assert.EndsWith("%2FFeed%2F10%2F',800,320)", UtilityService.GetTwitterShareLink(10));
        }

        [Fact]
        public void Names_and_counts_by_id_give_nothing_for_an_unknown_id()
        {
            new RepositoryBaseMongo("Source").InsertOrUpdate(new Source { SourceId = 2, ShortDescription = "Wire" });
            new RepositoryBaseMongo("Category").InsertOrUpdate(new Category { CategoryId = 3, ShortDescription = "World" });
            var posts = new RepositoryBaseMongo("FeedPost");
            posts.InsertOrUpdate(new FeedPost { FeedPostId = 1, SourceId = 2, CategoryId = 3 });
            posts.InsertOrUpdate(new FeedPost { FeedPostId = 2, SourceId = 2, CategoryId = 1 });

            // An unknown id gives a null name or a zero count rather than an error.
            Assert.Equal("Wire", UtilityService.GetSourceNameById(2));
            Assert.Null(UtilityService.GetSourceNameById(99));
            Assert.Equal("World", UtilityService.GetCategoryNameById(3));
            Assert.Null(UtilityService.GetCategoryNameById(99));
            // Both posts have SourceId 2. GetTagFeedsCount(3) is expected to count by CategoryId,
            // and only post 1 has 3.
            Assert.Equal(2, UtilityService.GetSourceFeedCount(2));
            Assert.Equal(1, UtilityService.GetTagFeedsCount(3));
            Assert.Equal(0, UtilityService.GetTagFeedsCount(99));
        }
    }
}
