/*
 * Runs the super-admin back office of an ASP.NET MVC site: a sign-in checked against two app
 * settings, then list, add, edit and delete screens for many lookup collections kept in MongoDB,
 * plus feed posts, users and triggers for feed extraction. Most actions open a RepositoryBaseMongo
 * on a named collection, read through GetAll and write through InsertOrUpdate or Delete. Each
 * record carries its own integer id beside the Mongo _id. Add actions set that integer to the
 * current maximum plus one, and most edit and delete actions turn it back into the stored _id
 * before writing. Add and edit GET actions fill dropdown lists, often headed by a "None" item with
 * value "0", and most POST actions end with a redirect to the list screen.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using DataMongo;
using DataMongo.Entities;
using WebMatrix.WebData;
using MiveRex.Services;

namespace MiveRex.Controllers
{
    /// <summary>
    /// Every action here needs an authenticated user. The only exceptions are the two
    /// LogOnSuperAdmin overloads, which are marked AllowAnonymous.
    /// </summary>
    [Authorize]
    public class SuperAdminController : Controller
    {
        /// <summary>
        /// Both values are read from appSettings once, when the class is first used. A missing key
        /// leaves the field null, and because LogOnSuperAdmin rejects null or empty input, a
        /// missing setting can never be matched.
        /// </summary>
        private static readonly string SuperAdminUserName = ConfigurationManager.AppSettings["SuperAdminUserName"];
        private static readonly string SuperAdminPassword = ConfigurationManager.AppSettings["SuperAdminPassword"];
        // Uploaded pictures are kept only for these types, under new names.
        private static readonly string[] ImageTypes = { ".jpg", ".jpeg", ".png", ".gif" };

        //
        // GET: /SuperAdmin/
        public ActionResult Index()
        {
            // An unauthenticated request is sent to the login action instead of getting the
            // dashboard view.
            if (WebSecurity.IsAuthenticated)
                return View();
            else
                return RedirectToAction("LogOnSuperAdmin", "SuperAdmin");
        }

        #region "Login/ Logoff"

        /// <summary>
        /// AllowAnonymous is needed because the class-level Authorize would otherwise block the
        /// page used to sign in. This overload only renders the empty login form.
        /// </summary>
        [AllowAnonymous]
        public ActionResult LogOnSuperAdmin()
        {
            return View();
        }

        /// <summary>
        /// Checks the posted pair against the two configured settings. A match signs the user in
        /// and redirects to Index; anything else shows the form again with an error.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        public ActionResult LogOnSuperAdmin(string Username, string Password)
        {
            // The empty checks come first, so blank fields are rejected even if a setting is also
            // blank. Both comparisons use ordinal string equality and are case-sensitive: "Admin"
            // does not match "admin".
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password) && Username == SuperAdminUserName && Password == SuperAdminPassword)
            {
                // WebSecurity.Login is given the same credentials. When it succeeds, it sets the
                // forms authentication cookie that Authorize checks on later requests;
                // persistCookie keeps that cookie across browser sessions.
                WebSecurity.Login(Username, Password, persistCookie: true);
                return RedirectToAction("Index");
            }
            else
            {
                // The empty key makes this a model-level error, so it shows in the view's
                // validation summary and not next to a single field.
                ModelState.AddModelError("", "The user name or password provided is incorrect.");
                return View();
            }
        }

        /// <summary>
        /// Signs the current user out through WebSecurity and hands the request, now anonymous,
        /// back to Index.
        /// </summary>
        public ActionResult LogOff()
        {
            WebSecurity.Logout();
            return RedirectToAction("Index");
        }

        #endregion

        #region "Category"

        /// <summary>
        /// Lists every document in the "Category" collection, as GetAll returns them, for the
        /// category grid view.
        /// </summary>
        public ActionResult Category()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
            var Category = _Mongo.GetAll<Category>();
            return View(Category);
        }

        /// <summary>
        /// Builds an empty Category whose CategoryList offers every existing category plus a
        /// leading "None". For example, categories 1 and 2 give three items: None (0), then 1 and 2
        /// with their ShortDescription as the text.
        /// </summary>
        public ActionResult CategoryAdd()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
            Category c = new Category();
            c.CategoryList = new List<SelectListItem>();
            var CatList = _Mongo.GetAll<Category>();
            // SelectList maps CategoryId to each item's Value and ShortDescription to its Text.
            // ToList turns the result into a List<SelectListItem>, which Insert needs to place
            // "None" at index 0 on the next line.
            c.CategoryList = new SelectList(CatList, "CategoryId", "ShortDescription").ToList();
            c.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Adds a category when the posted model is valid. Its integer id is the largest CategoryId
        /// in the collection plus one, and the record is saved as active.
        /// </summary>
        [HttpPost]
        public ActionResult CategoryAdd(Category category)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
                int maxId = 0;
                // Id assignment reads the whole collection. Stored ids 1, 2 and 5 give Max 5, so
                // the new id is 6. An empty collection skips Max, which would throw on an empty
                // list, so maxId stays 0 and the first category gets 1.
                var catList = _Mongo.GetAll<Category>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.CategoryId);
                }
                maxId += 1;
                category.CategoryId = maxId;
                // IsActive is forced to true here, whatever the form posted.
                category.IsActive = true;
                _Mongo.InsertOrUpdate(category);
                return RedirectToAction("Category");
            }
            // When validation fails, the GET action's result is returned. It builds a fresh
            // Category with a rebuilt dropdown list, so the view has its list items again.
            return CategoryAdd();
        }

        /// <summary>
        /// Finds the category with the given CategoryId; if several match, the first one GetAll
        /// returns is used. When none matches, a new empty Category is shown instead. In either
        /// case the dropdown of all categories, headed by "None", is attached.
        /// </summary>
        public ActionResult CategoryEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
            List<Category> Cat = _Mongo.GetAll<Category>().Where(f => f.CategoryId == id).ToList();
            Category c = new Category();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            var CatList = _Mongo.GetAll<Category>();
            c.CategoryList = new SelectList(CatList, "CategoryId", "ShortDescription").ToList();
            c.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Saves an edited category. It looks up the stored record with the same CategoryId and
        /// copies that record's _id onto the posted model, so InsertOrUpdate gets the existing
        /// document's key and not whatever the form bound. With no match, the _id comes from a new,
        /// unsaved Category.
        /// </summary>
        [HttpPost]
        public ActionResult CategoryEdit(Category category)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
            List<Category> Cat = _Mongo.GetAll<Category>().Where(f => f.CategoryId == category.CategoryId).ToList();
            Category c = new Category();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            category._id = c._id;
            _Mongo.InsertOrUpdate(category);
            return RedirectToAction("Category");
        }

        /// <summary>
        /// Turns the route's CategoryId into the stored _id and deletes that document. With no
        /// match, Delete is called with the _id of a new, unsaved Category.
        /// </summary>
        public ActionResult CategoryDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Category");
            List<Category> Cat = _Mongo.GetAll<Category>().Where(f => f.CategoryId == id).ToList();
            Category c = new Category();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            _Mongo.Delete<Category>(c._id);
            return RedirectToAction("Category");
        }
        #endregion
        #region "Source"
        /// <summary>
        /// Lists every document in the "Source" collection.
        /// </summary>
        public ActionResult Source()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Source");
            var sources = _Mongo.GetAll<Source>();
            return View(sources);
        }

        /// <summary>
        /// Source forms have no dropdowns, so the add form only needs an empty model.
        /// </summary>
        public ActionResult SourceAdd()
        {
            Source s = new Source();
            return View(s);
        }

        /// <summary>
        /// Adds a source after validation succeeds. Its SourceId is the maximum existing SourceId
        /// plus one (1 for an empty collection), and IsActive is set to true. An invalid post
        /// re-renders the empty add form.
        /// </summary>
        [HttpPost]
        public ActionResult SourceAdd(Source source)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Source");
                int maxId = 0;
                var Source = _Mongo.GetAll<Source>().ToList();
                if (Source.Any())
                {
                    maxId = Source.Max(x => x.SourceId);
                }
                maxId += 1;
                source.SourceId = maxId;
                source.IsActive = true;
                _Mongo.InsertOrUpdate(source);
                return RedirectToAction("Source");
            }
            return SourceAdd();
        }

        /// <summary>
        /// Loads the source with the given SourceId for editing. A new, empty Source is shown when
        /// no record matches.
        /// </summary>
        public ActionResult SourceEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Source");
            List<Source> Source = _Mongo.GetAll<Source>().Where(f => f.SourceId == id).ToList();
            Source s = new Source();
            if (Source.Count > 0)
            {
                s = Source[0];
            }

            return View(s);
        }

        /// <summary>
        /// Copies the stored _id, found by SourceId, onto the posted source before InsertOrUpdate,
        /// so the existing document is the one written.
        /// </summary>
        [HttpPost]
        public ActionResult SourceEdit(Source source)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Source");
            List<Source> s = _Mongo.GetAll<Source>().Where(f => f.SourceId == source.SourceId).ToList();
            Source oldSource = new Source();
            if (s.Count > 0)
            {
                oldSource = s[0];
            }
            source._id = oldSource._id;
            _Mongo.InsertOrUpdate(source);
            return RedirectToAction("Source");
        }

        /// <summary>
        /// Resolves SourceId to the stored _id and deletes it, then returns to the source list.
        /// </summary>
        public ActionResult SourceDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Source");
            List<Source> Source = _Mongo.GetAll<Source>().Where(f => f.SourceId == id).ToList();
            Source s = new Source();
            if (Source.Count > 0)
            {
                s = Source[0];
            }
            _Mongo.Delete<Source>(s._id);
            return RedirectToAction("Source");
        }
        #endregion
        #region "Source Detail"
        /// <summary>
        /// Lists the details that belong to one source, picked by SourceId. ViewBag.SourceId passes
        /// that id on to the view, so its links can return to the same source.
        /// </summary>
        public ActionResult SourceDetail(int sourceid)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SourceDetail");
            var mSource = (from f in _Mongo.GetAll<SourceDetail>() select f);
            List<SourceDetail> sources = mSource.Where(f => f.SourceId == sourceid).ToList();
            ViewBag.SourceId = sourceid;
            return View(sources);
        }

        /// <summary>
        /// Prepares the add form for a detail under one source. CategoryList holds all categories
        /// headed by "None". SourceList is filtered to the single source given, so it has one item,
        /// or none when the id matches nothing, and no "None" entry.
        /// </summary>
        public ActionResult SourceDetailAdd(int sourceId)
        {
            SourceDetail sourceDetail = new SourceDetail();
            sourceDetail.CategoryList = new List<SelectListItem>();
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            var mCategories = (from f in categoryModel.GetAll<Category>() select f);
            sourceDetail.CategoryList = new SelectList(mCategories, "CategoryId", "ShortDescription").ToList();
            sourceDetail.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));

            RepositoryBaseMongo sourceModel = new RepositoryBaseMongo("Source");
            var mSource = (from f in sourceModel.GetAll<Source>() select f);
            List<Source> sources = mSource.Where(f => f.SourceId == sourceId).ToList();
            sourceDetail.SourceList = new List<SelectListItem>();
            sourceDetail.SourceList = new SelectList(sources, "SourceId", "ShortDescription").ToList();
            ViewBag.SourceId = sourceId;
            return View(sourceDetail);
        }

        /// <summary>
        /// Adds a source detail when valid. SourceDetailId is the maximum existing SourceDetailId
        /// plus one, IsActive is set to true, and the user is redirected to the detail list of the
        /// same parent source.
        /// </summary>
        [HttpPost]
        public ActionResult SourceDetailAdd(SourceDetail sourceDetail)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SourceDetail");
                int maxId = 0;
                var Source = _Mongo.GetAll<SourceDetail>().ToList();
                if (Source.Any())
                {
                    maxId = Source.Max(x => x.SourceDetailId);
                }
                maxId += 1;
                sourceDetail.SourceDetailId = maxId;
                sourceDetail.IsActive = true;
                _Mongo.InsertOrUpdate(sourceDetail);
                // The anonymous object becomes the sourceId route value that SourceDetail(int
                // sourceid) binds. Route value binding ignores letter case, so the different
                // casing still binds.
                return RedirectToAction("SourceDetail", new {@sourceId = sourceDetail.SourceId});
            }
            // An invalid post rebuilds the add form for the posted SourceId, so both dropdowns are
            // filled again.
            return SourceDetailAdd(sourceDetail.SourceId);
        }

        /// <summary>
        /// Loads a detail by SourceDetailId and builds the same two dropdowns as the add form. The
        /// source list is filtered by the detail's own stored SourceId, not by a route value.
        /// </summary>
        public ActionResult SourceDetailEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SourceDetail");
            List<SourceDetail> source = _Mongo.GetAll<SourceDetail>().Where(f => f.SourceDetailId == id).ToList();
            SourceDetail sourcedetail = new SourceDetail();
            if (source.Count > 0)
            {
                sourcedetail = source[0];
            }
            sourcedetail.CategoryList = new List<SelectListItem>();
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            var mCategories = (from f in categoryModel.GetAll<Category>() select f);
            sourcedetail.CategoryList = new SelectList(mCategories, "CategoryId", "ShortDescription").ToList();
            sourcedetail.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));

            RepositoryBaseMongo sourceModel = new RepositoryBaseMongo("Source");
            var mSource = (from f in sourceModel.GetAll<Source>() select f); 
            List<Source> s = mSource.Where(f => f.SourceId == sourcedetail.SourceId).ToList();
            sourcedetail.SourceList = new List<SelectListItem>();
            sourcedetail.SourceList = new SelectList(s, "SourceId", "ShortDescription").ToList();
            ViewBag.SourceId = sourcedetail.SourceId;
            return View(sourcedetail);
        }

        /// <summary>
        /// Saves an edited detail under its stored _id, found by SourceDetailId. It then returns to
        /// the detail list of the SourceId the form posted.
        /// </summary>
        [HttpPost]
        public ActionResult SourceDetailEdit(SourceDetail sourcedetail)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SourceDetail");
            List<SourceDetail> sd = _Mongo.GetAll<SourceDetail>().Where(f => f.SourceDetailId == sourcedetail.SourceDetailId).ToList();
            SourceDetail sdOld = new SourceDetail();
            if (sd.Count > 0)
            {
                sdOld = sd[0];
            }
            sourcedetail._id = sdOld._id;
            _Mongo.InsertOrUpdate(sourcedetail);
            return RedirectToAction("SourceDetail", new { @sourceId = sourcedetail.SourceId });
        }

        /// <summary>
        /// Deletes the detail with the given SourceDetailId. The redirect reads sd.SourceId from
        /// the object loaded before deletion, so it still knows which parent list to show.
        /// </summary>
        public ActionResult SourceDetailDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SourceDetail");
            List<SourceDetail> SourceDetail = _Mongo.GetAll<SourceDetail>().Where(f => f.SourceDetailId == id).ToList();
            SourceDetail sd = new SourceDetail();
            if (SourceDetail.Count > 0)
            {
                sd = SourceDetail[0];
            }
            _Mongo.Delete<SourceDetail>(sd._id);
            return RedirectToAction("SourceDetail", new { @sourceId = sd.SourceId });
        }
        #endregion
        #region "Feed Post"
        /// <summary>
        /// Lists every feed post in the "FeedPost" collection.
        /// </summary>
        public ActionResult FeedPost()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("FeedPost");
            var FPost = _Mongo.GetAll<FeedPost>();
            return View(FPost);
        }

        /// <summary>
        /// Prepares the add form with two dropdowns: all categories and all sources. Each is headed
        /// by a "None" item with value "0".
        /// </summary>
        public ActionResult FeedPostAdd()
        {
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            FeedPost fp = new FeedPost();
            fp.CategoryList = new List<SelectListItem>();
            var mCategories = (from f in categoryModel.GetAll<Category>() select f);
            fp.CategoryList = new SelectList(mCategories, "CategoryId", "ShortDescription").ToList();
            fp.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));

            RepositoryBaseMongo sourceModel = new RepositoryBaseMongo("Source");
            fp.SourceList = new List<SelectListItem>();
            var mSource = (from f in sourceModel.GetAll<Source>() select f);
            fp.SourceList = new SelectList(mSource, "SourceId", "ShortDescription").ToList();
            fp.SourceList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(fp);
        }

        /// <summary>
        /// Adds a feed post with up to two uploaded images. Each accepted image is saved to disk
        /// first, then the post gets the next FeedPostId, is marked active and is stored.
        /// </summary>
        [HttpPost]
        public ActionResult FeedPostAdd(FeedPost model)
        {
            // Files are read by position, so the form is expected to post two file fields. The
            // first one feeds ImageURL1 and the second feeds ImageURL2.
            HttpPostedFileBase file = Request.Files[0];
            HttpPostedFileBase file1 = Request.Files[1];
            
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("FeedPost");

            // The extension is lower-cased before the ImageTypes check, so "photo.JPG" passes as
            // ".jpg". A missing, empty or non-image upload is skipped, and ImageURL1 keeps
            // whatever model binding put there.
            if (file != null && file.ContentLength > 0 && ImageTypes.Contains(System.IO.Path.GetExtension(file.FileName).ToLower()))
            {
                 // The stored name is a new GUID plus the lower-cased extension, for example
                 // "<guid>.png", so it never depends on the uploaded name. The value saved in the
                 // record is this bare file name, not the full path.
                 model.ImageURL1 = Guid.NewGuid() + System.IO.Path.GetExtension(file.FileName).ToLower();
                 // Server.MapPath turns the virtual folder ~/Images/FeedPost/ into a physical path
                 // on the server, and SaveAs writes the file there under the generated name.
                 string path1 = System.IO.Path.Combine(Server.MapPath("~/Images/FeedPost/"), model.ImageURL1);
                 file.SaveAs(path1);
            }
            if (file1 != null && file1.ContentLength > 0 && ImageTypes.Contains(System.IO.Path.GetExtension(file1.FileName).ToLower()))
            {
                model.ImageURL2 = Guid.NewGuid() + System.IO.Path.GetExtension(file1.FileName).ToLower();
                string path2 = System.IO.Path.Combine(Server.MapPath("~/Images/FeedPost/"), model.ImageURL2);
                file1.SaveAs(path2);
            }
            // Ids are assigned only after the images are written, using the same max-plus-one rule
            // as elsewhere: stored posts 3 and 7 give the new post 8.
            var fp = _Mongo.GetAll<FeedPost>().ToList();
            int maxId = 0;
            if (fp.Any())
            {
                maxId = fp.Max(x => x.FeedPostId);
            }
            maxId += 1;
            model.FeedPostId = maxId;
            model.IsActive = true;
            _Mongo.InsertOrUpdate(model);
            return RedirectToAction("FeedPost");
        }

        /// <summary>
        /// Loads a post by FeedPostId and attaches the category list, headed by "None", and the
        /// full source list. Unlike the add form, the source list here gets no "None" entry.
        /// </summary>
        public ActionResult FeedPostEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> fp = _Mongo.GetAll<FeedPost>().Where(f => f.FeedPostId == id).ToList();
            FeedPost newfp = new FeedPost();
            if (fp.Count > 0)
            {
                newfp = fp[0];
            }
            newfp.CategoryList = new List<SelectListItem>();
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            var mCategories = (from f in categoryModel.GetAll<Category>() select f);
            newfp.CategoryList = new SelectList(mCategories, "CategoryId", "ShortDescription").ToList();
            newfp.CategoryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));

            RepositoryBaseMongo sourceModel = new RepositoryBaseMongo("Source");
            var mSource = (from f in sourceModel.GetAll<Source>() select f);
            newfp.SourceList = new List<SelectListItem>();
            newfp.SourceList = new SelectList(mSource, "SourceId", "ShortDescription").ToList();
            return View(newfp);
        }

        /// <summary>
        /// Writes an edited post under the _id of the stored post with the same FeedPostId. No file
        /// upload is handled here, so the image URL fields are saved as the form posted them.
        /// </summary>
        [HttpPost]
        public ActionResult FeedPostEdit(FeedPost feedpost)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> fp = _Mongo.GetAll<FeedPost>().Where(f => f.FeedPostId == feedpost.FeedPostId).ToList();
            FeedPost fOld = new FeedPost();
            if (fp.Count > 0)
            {
                fOld = fp[0];
            }

            feedpost._id = fOld._id;
            _Mongo.InsertOrUpdate(feedpost);
            return RedirectToAction("FeedPost");
        }

        /// <summary>
        /// Resolves FeedPostId to the stored _id and deletes that post. Image files saved by
        /// FeedPostAdd are not touched here.
        /// </summary>
        public ActionResult FeedPostDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> FPost = _Mongo.GetAll<FeedPost>().Where(f => f.FeedPostId == id).ToList();
            FeedPost fp = new FeedPost();
            if (FPost.Count > 0)
            {
                fp = FPost[0];
            }
            _Mongo.Delete<FeedPost>(fp._id);
            return RedirectToAction("FeedPost");
        }


        /// <summary>
        /// Flips IsUpcoming on one post and returns a partial view of all posts, for a request that
        /// refreshes part of a page. With no matching FeedPostId, a new FeedPost is flipped and
        /// passed to InsertOrUpdate.
        /// </summary>
        [HttpPost]
        public ActionResult UpdateUpcoming(int feedpostid)
        {
            RepositoryBaseMongo mongo = new RepositoryBaseMongo("FeedPost");
            List<FeedPost> news = mongo.GetAll<FeedPost>().Where(f => f.FeedPostId == feedpostid).ToList();
            FeedPost feed = new FeedPost();
            if (news.Count > 0)
            {
                feed = news[0];
            }
            // The toggle turns false into true and true into false, so posting the same id twice
            // leaves the flag as it was.
            feed.IsUpcoming = !(feed.IsUpcoming);
            mongo.InsertOrUpdate(feed);
            // The collection is read again after the write, so the returned partial view includes
            // the changed flag.
            var mupcoming = mongo.GetAll<FeedPost>();
            return PartialView(mupcoming);
        }
        #endregion

        #region"Extraction"
        /// <summary>
        /// Runs the static GetFeedsService.GetRSSFeeds call within this request, then shows the
        /// feed post list.
        /// </summary>
        [HttpPost]
        public ActionResult GenerateFeeds()
        {
            GetFeedsService.GetRSSFeeds();
            return RedirectToAction("FeedPost");
        }

        /// <summary>
        /// Here id is a SourceId. Extraction runs for that source only, and the user returns to
        /// that source's detail list.
        /// </summary>
        public ActionResult ExtractSource(int id)
        {
            GetFeedsService.GetRssFeedBySource(id);
            return RedirectToAction("SourceDetail", new { sourceid = id });
        }
        /// <summary>
        /// Here id is a SourceDetailId. After extraction, the detail's parent SourceId is looked up
        /// for the redirect; FirstOrDefault yields 0 when no detail matches.
        /// </summary>
        public ActionResult ExtractSourceUrl(int id)
        {
            GetFeedsService.GetRssFeedBySourceUrl(id);
            int sourceid = new RepositoryBaseMongo("SourceDetail").GetAll<SourceDetail>().Where(f => f.SourceDetailId == id).Select(f => f.SourceId).FirstOrDefault();
            return RedirectToAction("SourceDetail", new { sourceid });
        }

        #endregion

        #region "Industries"

        /// <summary>
        /// Lists every document in the "Industries" collection.
        /// </summary>
        public ActionResult Industries()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Industries");
            var Category = _Mongo.GetAll<Industries>();
            return View(Category);
        }

        /// <summary>
        /// The add form gets an empty IndustriesList with no items, not even "None".
        /// </summary>
        public ActionResult IndustriesAdd()
        {
            Industries c = new Industries();
            c.IndustriesList = new List<SelectListItem>();
            return View(c);
        }

        /// <summary>
        /// Adds an industry when valid. IndustriesId is the maximum stored IndustriesId plus one,
        /// and IsActive is set to true. An invalid post shows the empty add form again.
        /// </summary>
        [HttpPost]
        public ActionResult IndustriesAdd(Industries Industries)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Industries");
                int maxId = 0;
                var catList = _Mongo.GetAll<Industries>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.IndustriesId);
                }
                maxId += 1;
                Industries.IndustriesId = maxId;
                Industries.IsActive = true;
                _Mongo.InsertOrUpdate(Industries);
                return RedirectToAction("Industries");
            }
            return IndustriesAdd();
        }

        /// <summary>
        /// Loads an industry by IndustriesId. Its IndustriesList is filled with all industries,
        /// using Description as the text and headed by "None" with value "0".
        /// </summary>
        public ActionResult IndustriesEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Industries");
            List<Industries> Ind = _Mongo.GetAll<Industries>().Where(f => f.IndustriesId == id).ToList();
            Industries c = new Industries();
            if (Ind.Count > 0)
            {
                c = Ind[0];
            }
            var IndList = _Mongo.GetAll<Industries>();
            c.IndustriesList = new SelectList(IndList, "IndustriesId", "Description").ToList();
            c.IndustriesList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Saves an edited industry under the _id of the stored record with the same IndustriesId.
        /// </summary>
        [HttpPost]
        public ActionResult IndustriesEdit(Industries Industries)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Industries");
            List<Industries> Ind = _Mongo.GetAll<Industries>().Where(f => f.IndustriesId == Industries.IndustriesId).ToList();
            Industries c = new Industries();
            if (Ind.Count > 0)
            {
                c = Ind[0];
            }
            Industries._id = c._id;
            _Mongo.InsertOrUpdate(Industries);
            return RedirectToAction("Industries");
        }

        /// <summary>
        /// Resolves IndustriesId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult IndustriesDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Industries");
            List<Industries> Ind = _Mongo.GetAll<Industries>().Where(f => f.IndustriesId == id).ToList();
            Industries c = new Industries();
            if (Ind.Count > 0)
            {
                c = Ind[0];
            }
            _Mongo.Delete<Industries>(c._id);
            return RedirectToAction("Industries");
        }
        #endregion

        #region "Country"

        /// <summary>
        /// Lists every document in the "Country" collection.
        /// </summary>
        public ActionResult Country()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            var Country = _Mongo.GetAll<Country>();
            return View(Country);
        }

        /// <summary>
        /// Prepares the add form with CountryList built from all countries: CountryID is the value,
        /// Title is the text, and "None" with value "0" comes first.
        /// </summary>
        public ActionResult Countryadd()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            Country c = new Country();
            c.CountryList = new List<SelectListItem>();
            var CatList = _Mongo.GetAll<Country>();
            c.CountryList = new SelectList(CatList, "CountryID", "Title").ToList();
            c.CountryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Adds a country when valid. CountryID is the maximum stored CountryID plus one, and
        /// isActive, lower-case on this entity, is set to true.
        /// </summary>
        [HttpPost]
        public ActionResult Countryadd(Country country)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
                int maxId = 0;
                var catList = _Mongo.GetAll<Country>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.CountryID);
                }
                maxId += 1;
                country.CountryID = maxId;
                country.isActive = true;
                _Mongo.InsertOrUpdate(country);
                return RedirectToAction("Country");
            }
            return Countryadd();
        }

        /// <summary>
        /// Loads a country by CountryID and attaches a list of all countries headed by "None". When
        /// no country matches, a new, empty Country is used.
        /// </summary>
        public ActionResult CountryEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            List<Country> Cat = _Mongo.GetAll<Country>().Where(f => f.CountryID == id).ToList();
            Country c = new Country();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            var CatList = _Mongo.GetAll<Country>();
            c.CountryList = new SelectList(CatList, "CountryId", "Title").ToList();
            c.CountryList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Saves an edited country under the stored _id found by CountryID.
        /// </summary>
        [HttpPost]
        public ActionResult CountryEdit(Country country)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            List<Country> Cat = _Mongo.GetAll<Country>().Where(f => f.CountryID == country.CountryID).ToList();
            Country c = new Country();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            country._id = c._id;
            _Mongo.InsertOrUpdate(country);
            return RedirectToAction("Country");
        }

        /// <summary>
        /// Resolves CountryID to the stored _id and deletes that document.
        /// </summary>
        public ActionResult CountryDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            List<Country> Cat = _Mongo.GetAll<Country>().Where(f => f.CountryID == id).ToList();
            Country c = new Country();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            _Mongo.Delete<Country>(c._id);
            return RedirectToAction("Country");
        }
        #endregion

        #region "State"
        /// <summary>
        /// Lists every document in the "State" collection.
        /// </summary>
        public ActionResult State()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("State");
            var Cat = _Mongo.GetAll<State>();
            return View(Cat);
        }

        /// <summary>
        /// StateList holds countries, not states: it is built from the "Country" collection, with
        /// "None" first, so the form can pick the state's country.
        /// </summary>
        public ActionResult StateAdd()
        {
            State s = new State();
            s.StateList = new List<SelectListItem>();
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Country");
            var CatList = _Mongo.GetAll<Country>();
            s.StateList = new SelectList(CatList, "CountryId", "Title").ToList();
            s.StateList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(s);
        }

        /// <summary>
        /// Adds a state when valid. StateId is the maximum stored StateId plus one, and isActive is
        /// set to true. An invalid post rebuilds the country list through StateAdd().
        /// </summary>
        [HttpPost]
        public ActionResult StateAdd(State state)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("State");
                int maxId = 0;
                var catList = _Mongo.GetAll<State>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.StateId);
                }
                maxId += 1;
                state.StateId = maxId;
                state.isActive = true;
                _Mongo.InsertOrUpdate(state);
                return RedirectToAction("State");
            }
            return StateAdd();
        }

        /// <summary>
        /// Loads a state by StateId. A second repository on the "Country" collection fills
        /// StateList with the countries, headed by "None".
        /// </summary>
        public ActionResult StateEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("State");
            List<State> state = _Mongo.GetAll<State>().Where(f => f.StateId == id).ToList();
            State s = new State();
            if (state.Count > 0)
            {
                s = state[0];
            }
            RepositoryBaseMongo countryModel = new RepositoryBaseMongo("Country");
            var CatList = countryModel.GetAll<Country>();
            s.StateList = new SelectList(CatList, "CountryId", "Title").ToList();
            s.StateList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(s);
        }
     
        /// <summary>
        /// Saves an edited state under the stored _id found by StateId.
        /// </summary>
        [HttpPost]
        public ActionResult StateEdit(State state)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("State");
            List<State> states = _Mongo.GetAll<State>().Where(f => f.StateId == state.StateId).ToList();
            State s = new State();
            if (states.Count > 0)
            {
                s = states[0];
            }
            state._id = s._id;
            _Mongo.InsertOrUpdate(state);

            return RedirectToAction("State");
        }

        /// <summary>
        /// Resolves StateId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult StateDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("State");
            List<State> state = _Mongo.GetAll<State>().Where(f => f.StateId == id).ToList();
            State s = new State();
            if (state.Count > 0)
            {
                s = state[0];
            }
            _Mongo.Delete<State>(s._id);
            return RedirectToAction("State");
        }
        #endregion

        #region "Occupation"
        /// <summary>
        /// Lists every document in the "Occupation" collection.
        /// </summary>
        public ActionResult Occupation()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            var Occu = _Mongo.GetAll<Occupation>();
            return View(Occu);
        }

        /// <summary>
        /// Prepares the add form with OccupationList built from all occupations: OccupationId is
        /// the value, Description is the text, and "None" comes first.
        /// </summary>
        public ActionResult OccupationAdd()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            Occupation o = new Occupation();
            o.OccupationList = new List<SelectListItem>();
            var OccuList = _Mongo.GetAll<Occupation>();
            o.OccupationList = new SelectList(OccuList, "OccupationId", "Description").ToList();
            o.OccupationList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(o);
        }

        /// <summary>
        /// Adds an occupation without a ModelState check. The posted model is saved with
        /// OccupationId set to the maximum plus one and IsActive set to true.
        /// </summary>
        [HttpPost]
        public ActionResult OccupationAdd(Occupation occupation)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            int maxId = 0;
            var catList = _Mongo.GetAll<Occupation>().ToList();
            if (catList.Any())
            {
                maxId = catList.Max(x => x.OccupationId);
            }
            maxId += 1;
            occupation.OccupationId = maxId;
            occupation.IsActive = true;
            _Mongo.InsertOrUpdate(occupation);
            return RedirectToAction("Occupation");
        }

        /// <summary>
        /// Loads an occupation by OccupationId for editing. No dropdown list is attached on this
        /// path.
        /// </summary>
        public ActionResult OccupationEdit(int Id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            List<Occupation> Ocup = _Mongo.GetAll<Occupation>().Where(f => f.OccupationId == Id).ToList();
            Occupation o = new Occupation();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            return View(o);
        }

        /// <summary>
        /// Saves an edited occupation under the stored _id found by OccupationId.
        /// </summary>
        [HttpPost]
        public ActionResult OccupationEdit(Occupation occupation)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            List<Occupation> Ocup = _Mongo.GetAll<Occupation>().Where(f => f.OccupationId == occupation.OccupationId).ToList();
            Occupation o = new Occupation();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            occupation._id = o._id;
            _Mongo.InsertOrUpdate(occupation);
            return RedirectToAction("Occupation");
        }

        /// <summary>
        /// Resolves OccupationId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult OccupationDelete(int Id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Occupation");
            List<Occupation> Ocup = _Mongo.GetAll<Occupation>().Where(f => f.OccupationId == Id).ToList();
            Occupation o = new Occupation();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            _Mongo.Delete<Occupation>(o._id);
            return RedirectToAction("Occupation");
        }
        #endregion

        #region "Email Template"
        /// <summary>
        /// Lists every document in the "EmailTemplate" collection.
        /// </summary>
        public ActionResult EmailTemplate()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            var Occu = _Mongo.GetAll<EmailTemplate>();
            return View(Occu);
        }
        /// <summary>
        /// Prepares the add form with EmailTemplateList built from all templates: EmailId is the
        /// value, Description is the text, and "None" comes first.
        /// </summary>
        public ActionResult EmailTemplateAdd()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            EmailTemplate o = new EmailTemplate();
            o.EmailTemplateList = new List<SelectListItem>();
            var OccuList = _Mongo.GetAll<EmailTemplate>();
            o.EmailTemplateList = new SelectList(OccuList, "EmailId", "Description").ToList();
            o.EmailTemplateList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(o);
        }

        /// <summary>
        /// Adds a template without a ModelState check. EmailId is the maximum stored EmailId plus
        /// one, and IsActive is set to true.
        /// </summary>
        [HttpPost]
        public ActionResult EmailTemplateAdd(EmailTemplate Email)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            int maxId = 0;
            var catList = _Mongo.GetAll<EmailTemplate>().ToList();
            if (catList.Any())
            {
                maxId = catList.Max(x => x.EmailId);
            }
            maxId += 1;
            Email.EmailId = maxId;
            Email.IsActive = true;
            _Mongo.InsertOrUpdate(Email);
            return RedirectToAction("EmailTemplate");
        }
        /// <summary>
        /// Loads a template by EmailId. A new, empty EmailTemplate is shown when none matches.
        /// </summary>
        public ActionResult EmailTemplateEdit(int Id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            List<EmailTemplate> Ocup = _Mongo.GetAll<EmailTemplate>().Where(f => f.EmailId == Id).ToList();
            EmailTemplate o = new EmailTemplate();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            return View(o);
        }

        /// <summary>
        /// Saves an edited template under the stored _id found by EmailId.
        /// </summary>
        [HttpPost]
        public ActionResult EmailTemplateEdit(EmailTemplate Email)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            List<EmailTemplate> Ocup = _Mongo.GetAll<EmailTemplate>().Where(f => f.EmailId == Email.EmailId).ToList();
            EmailTemplate o = new EmailTemplate();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            Email._id = o._id;
            _Mongo.InsertOrUpdate(Email);
            return RedirectToAction("EmailTemplate");
        }

        /// <summary>
        /// Resolves EmailId to the stored _id and deletes that template.
        /// </summary>
        public ActionResult EmailTemplateDelete(int Id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EmailTemplate");
            List<EmailTemplate> Ocup = _Mongo.GetAll<EmailTemplate>().Where(f => f.EmailId == Id).ToList();
            EmailTemplate o = new EmailTemplate();
            if (Ocup.Count > 0)
            {
                o = Ocup[0];
            }
            _Mongo.Delete<EmailTemplate>(o._id);
            return RedirectToAction("EmailTemplate");
        }

        #endregion

        #region "Users"
        /// <summary>
        /// Lists every document in the "Users" collection.
        /// </summary>
        public ActionResult Users()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Users");
            var users = _Mongo.GetAll<Users>();
            return View(users);
        }

        /// <summary>
        /// Loads a user by UserId and splits the birthday into ViewBag.Month, ViewBag.day and
        /// ViewBag.Year, so the view can fill three separate date fields.
        /// </summary>
        public ActionResult UserEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Users");
            List<Users> user = _Mongo.GetAll<Users>().Where(f => f.UserId == id).ToList();
            Users u = new Users();
            if (user.Count > 0)
            {
                u = user[0];
            }
            // The split assumes the current culture's short date format is month/day/year with '/'
            // separators. For example, "3/7/1990" gives Month "3", day "7" and Year "1990". A
            // format with another separator yields fewer parts, and the index on the next lines
            // then throws.
            string[] s = u.BirthDay.ToShortDateString().Split('/');
            ViewBag.Month = s[0];
            ViewBag.day = s[1];
            ViewBag.Year = s[2];
            return View(u);
        }

        /// <summary>
        /// Rebuilds the birthday from three posted parts and saves the user. It copies UserId from
        /// the stored record with the same UserId; the _id is left as the form posted it.
        /// </summary>
        [HttpPost]
        public ActionResult UserEdit(Users user, string dob_month, string dob_day, string dob_year)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Users");
            List<Users> oldeuser = _Mongo.GetAll<Users>().Where(f => f.UserId == user.UserId).ToList();
            Users u = new Users();
            if (oldeuser.Count > 0)
            {
                u = oldeuser[0];
            }
            // When no stored user matches, UserId becomes the value a new Users object starts
            // with.
            user.UserId = u.UserId;
            // The parts are joined as month/day/year, and Convert.ToDateTime parses the result
            // with the current culture. Then one day is added. Under a month-first culture, "3",
            // "7" and "1990" become 7 March 1990, which is stored as 8 March 1990.
            string bDay = dob_month + "/" + dob_day + "/" + dob_year;
            user.BirthDay = Convert.ToDateTime(bDay).AddDays(1);
            _Mongo.InsertOrUpdate(user);
            return RedirectToAction("Users");
        }

        /// <summary>
        /// The route id itself is passed to Delete&lt;Users&gt;; no lookup by UserId happens first,
        /// unlike the other delete actions.
        /// </summary>
        public ActionResult UserDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Users");
            _Mongo.Delete<Users>(id);
            return RedirectToAction("Users");
        }
        #endregion

        #region "Tags"
        /// <summary>
        /// Lists every document in the "Tags" collection.
        /// </summary>
        public ActionResult Tags()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Tags");
            var tag = _Mongo.GetAll<Tags>();
            return View(tag);
        }

        public ActionResult AddTags()
        {
            Tags t = new Tags();
            return View(t);
        }

        /// <summary>
        /// Adds a tag when valid. TagId is the maximum stored TagId plus one; no active flag is set
        /// for tags. An invalid post shows an empty add form.
        /// </summary>
        [HttpPost]
        public ActionResult AddTags(Tags tag)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Tags");
                int maxId = 0;
                var tagList = _Mongo.GetAll<Tags>().ToList();
                if (tagList.Any())
                {
                    maxId = tagList.Max(x => x.TagId);
                }
                maxId += 1;
                tag.TagId = maxId;
                _Mongo.InsertOrUpdate(tag);
                return RedirectToAction("Tags");
            }
            return AddTags();
        }

        /// <summary>
        /// Loads a tag by TagId, or a new, empty Tags object when none matches.
        /// </summary>
        public ActionResult EditTags(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Tags");
            List<Tags> tags = _Mongo.GetAll<Tags>().Where(f => f.TagId == id).ToList();
            Tags t = new Tags();
            if (tags.Count > 0)
            {
                t = tags[0];
            }

            return View(t);
        }

        /// <summary>
        /// Saves an edited tag under the stored _id found by TagId.
        /// </summary>
        [HttpPost]
        public ActionResult EditTags(Tags tag)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Tags");
            List<Tags> prtag = _Mongo.GetAll<Tags>().Where(f => f.TagId == tag.TagId).ToList();
            Tags oldtag = new Tags();
            if (prtag.Count > 0)
            {
                oldtag = prtag[0];
            }
            tag._id = oldtag._id;
            _Mongo.InsertOrUpdate(tag);
            return RedirectToAction("Tags");
        }

        /// <summary>
        /// Resolves TagId to the stored _id and deletes that tag.
        /// </summary>
        public ActionResult DeleteTags(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Tags");
            List<Tags> tags = _Mongo.GetAll<Tags>().Where(f => f.TagId == id).ToList();
            Tags t = new Tags();
            if (tags.Count > 0)
            {
                t = tags[0];
            }
            _Mongo.Delete<Tags>(t._id);
            return RedirectToAction("Tags");
        }
        #endregion

        #region "ProductService"
        /// <summary>
        /// Lists every document in the "ProductServiceCategory" collection.
        /// </summary>
        public ActionResult ProductServiceCategory()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("ProductServiceCategory");
            var Category = _Mongo.GetAll<ProductServiceCategory>();
            return View(Category);
        }
        public ActionResult ProductServiceCategoryAdd()
        {
            ProductServiceCategory c = new ProductServiceCategory();
            return View(c);
        }

        /// <summary>
        /// Adds a product or service category when valid. ProductServiceCategoryId is the maximum
        /// stored value plus one, and IsActive is set to true.
        /// </summary>
        [HttpPost]
        public ActionResult ProductServiceCategoryAdd(ProductServiceCategory model)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("ProductServiceCategory");
                int maxId = 0;
                var catList = _Mongo.GetAll<ProductServiceCategory>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.ProductServiceCategoryId);
                }
                maxId += 1;
                model.ProductServiceCategoryId = maxId;
                model.IsActive = true;
                _Mongo.InsertOrUpdate(model);
                return RedirectToAction("ProductServiceCategory");
            }
            return ProductServiceCategoryAdd();
        }

        /// <summary>
        /// Loads one record by ProductServiceCategoryId for editing, or an empty one when none
        /// matches.
        /// </summary>
        public ActionResult ProductServiceCategoryEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("ProductServiceCategory");
            List<ProductServiceCategory> Cat = _Mongo.GetAll<ProductServiceCategory>().Where(f => f.ProductServiceCategoryId == id).ToList();
            ProductServiceCategory c = new ProductServiceCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            return View(c);
        }

        /// <summary>
        /// Saves an edited record under the stored _id found by ProductServiceCategoryId.
        /// </summary>
        [HttpPost]
        public ActionResult ProductServiceCategoryEdit(ProductServiceCategory category)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("ProductServiceCategory");
            List<ProductServiceCategory> Cat = _Mongo.GetAll<ProductServiceCategory>().Where(f => f.ProductServiceCategoryId == category.ProductServiceCategoryId).ToList();
            ProductServiceCategory c = new ProductServiceCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            category._id = c._id;
            _Mongo.InsertOrUpdate(category);
            return RedirectToAction("ProductServiceCategory");
        }

        /// <summary>
        /// Resolves ProductServiceCategoryId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult ProductServiceCategoryDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("ProductServiceCategory");
            List<ProductServiceCategory> Cat = _Mongo.GetAll<ProductServiceCategory>().Where(f => f.ProductServiceCategoryId == id).ToList();
            ProductServiceCategory c = new ProductServiceCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            _Mongo.Delete<ProductServiceCategory>(c._id);
            return RedirectToAction("ProductServiceCategory");
        }
        #endregion

        #region"Ethnicity"

        /// <summary>
        /// Lists every document in the "Ethnicity" collection.
        /// </summary>
        public ActionResult Ethnicity()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Ethnicity");
            var eth = _Mongo.GetAll<Ethnicity>();
            return View(eth);
        }

        public ActionResult EthnicityAdd()
        {
            Ethnicity eth = new Ethnicity();
            return View(eth);
        }

        /// <summary>
        /// Adds an ethnicity when valid. EthnicityId is the maximum stored EthnicityId plus one,
        /// and no active flag is set.
        /// </summary>
        [HttpPost]
        public ActionResult EthnicityAdd(Ethnicity eth)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Ethnicity");
                int maxId = 0;
                var ethList = _Mongo.GetAll<Ethnicity>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.EthnicityId);
                }
                maxId += 1;
                eth.EthnicityId = maxId;
                _Mongo.InsertOrUpdate(eth);
                return RedirectToAction("Ethnicity");
            }
            return EthnicityAdd();
        }

        /// <summary>
        /// Loads an ethnicity by EthnicityId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult EthnicityEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Ethnicity");
            List<Ethnicity> eth = _Mongo.GetAll<Ethnicity>().Where(f => f.EthnicityId == id).ToList();
            Ethnicity et = new Ethnicity();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited ethnicity under the stored _id found by EthnicityId.
        /// </summary>
        [HttpPost]
        public ActionResult EthnicityEdit(Ethnicity eth)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Ethnicity");
            List<Ethnicity> eths = _Mongo.GetAll<Ethnicity>().Where(f => f.EthnicityId == eth.EthnicityId).ToList();
            Ethnicity oldet = new Ethnicity();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            eth._id = oldet._id;
            _Mongo.InsertOrUpdate(eth);
            return RedirectToAction("Ethnicity");
        }

        /// <summary>
        /// Resolves EthnicityId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult EthnicityDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Ethnicity");
            List<Ethnicity> eths = _Mongo.GetAll<Ethnicity>().Where(f => f.EthnicityId == id).ToList();
            Ethnicity et = new Ethnicity();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<Ethnicity>(et._id);
            return RedirectToAction("Ethnicity");
        }
        #endregion

        #region"BodyType"
        /// <summary>
        /// Lists every document in the "BodyType" collection.
        /// </summary>
        public ActionResult BodyType()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("BodyType");
            var eth = _Mongo.GetAll<BodyType>();
            return View(eth);
        }

        public ActionResult BodyTypeAdd()
        {
            BodyType eth = new BodyType();
            return View(eth);
        }

        /// <summary>
        /// Adds a body type when valid. BodyTypeId is the maximum stored BodyTypeId plus one; with
        /// no stored body types, the first one gets 1.
        /// </summary>
        [HttpPost]
        public ActionResult BodyTypeAdd(BodyType body)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("BodyType");
                int maxId = 0;
                var ethList = _Mongo.GetAll<BodyType>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.BodyTypeId);
                }
                maxId += 1;
                body.BodyTypeId = maxId;
                _Mongo.InsertOrUpdate(body);
                return RedirectToAction("BodyType");
            }
            return BodyTypeAdd();
        }

        /// <summary>
        /// Loads a body type by BodyTypeId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult BodyTypeEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("BodyType");
            List<BodyType> eth = _Mongo.GetAll<BodyType>().Where(f => f.BodyTypeId == id).ToList();
            BodyType et = new BodyType();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited body type under the stored _id found by BodyTypeId.
        /// </summary>
        [HttpPost]
        public ActionResult BodyTypeEdit(BodyType body)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("BodyType");
            List<BodyType> eths = _Mongo.GetAll<BodyType>().Where(f => f.BodyTypeId == body.BodyTypeId).ToList();
            BodyType oldet = new BodyType();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            body._id = oldet._id;
            _Mongo.InsertOrUpdate(body);
            return RedirectToAction("BodyType");
        }

        /// <summary>
        /// Resolves BodyTypeId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult BodyTypeDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("BodyType");
            List<BodyType> eths = _Mongo.GetAll<BodyType>().Where(f => f.BodyTypeId == id).ToList();
            BodyType et = new BodyType();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<BodyType>(et._id);
            return RedirectToAction("BodyType");
        }
        #endregion

        #region "EyeColor"
        /// <summary>
        /// Lists every document in the "EyeColor" collection.
        /// </summary>
        public ActionResult EyeColor()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EyeColor");
            var eth = _Mongo.GetAll<EyeColor>();
            return View(eth);
        }

        public ActionResult EyeColorAdd()
        {
            EyeColor eth = new EyeColor();
            return View(eth);
        }

        /// <summary>
        /// Adds an eye color when valid. EyeColorId is the maximum stored EyeColorId plus one, and
        /// no active flag is set.
        /// </summary>
        [HttpPost]
        public ActionResult EyeColorAdd(EyeColor eye)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EyeColor");
                int maxId = 0;
                var ethList = _Mongo.GetAll<EyeColor>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.EyeColorId);
                }
                maxId += 1;
                eye.EyeColorId = maxId;
                _Mongo.InsertOrUpdate(eye);
                return RedirectToAction("EyeColor");
            }
            return EyeColorAdd();
        }

        /// <summary>
        /// Loads an eye color by EyeColorId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult EyeColorEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EyeColor");
            List<EyeColor> eth = _Mongo.GetAll<EyeColor>().Where(f => f.EyeColorId == id).ToList();
            EyeColor et = new EyeColor();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited eye color under the stored _id found by EyeColorId.
        /// </summary>
        [HttpPost]
        public ActionResult EyeColorEdit(EyeColor eye)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EyeColor");
            List<EyeColor> eths = _Mongo.GetAll<EyeColor>().Where(f => f.EyeColorId == eye.EyeColorId).ToList();
            EyeColor oldet = new EyeColor();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            eye._id = oldet._id;
            _Mongo.InsertOrUpdate(eye);
            return RedirectToAction("EyeColor");
        }

        /// <summary>
        /// Resolves EyeColorId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult EyeColorDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("EyeColor");
            List<EyeColor> eths = _Mongo.GetAll<EyeColor>().Where(f => f.EyeColorId == id).ToList();
            EyeColor et = new EyeColor();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<EyeColor>(et._id);
            return RedirectToAction("EyeColor");
        }
        #endregion

        #region "Religion"
        /// <summary>
        /// Lists every document in the "Religion" collection.
        /// </summary>
        public ActionResult Religion()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Religion");
            var eth = _Mongo.GetAll<Religion>();
            return View(eth);
        }

        public ActionResult ReligionAdd()
        {
            Religion eth = new Religion();
            return View(eth);
        }

        /// <summary>
        /// Adds a religion when valid. ReligionId is the maximum stored ReligionId plus one.
        /// </summary>
        [HttpPost]
        public ActionResult ReligionAdd(Religion per)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Religion");
                int maxId = 0;
                var ethList = _Mongo.GetAll<Religion>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.ReligionId);
                }
                maxId += 1;
                per.ReligionId = maxId;
                _Mongo.InsertOrUpdate(per);
                return RedirectToAction("Religion");
            }
            return ReligionAdd();
        }

        /// <summary>
        /// Loads a religion by ReligionId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult ReligionEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Religion");
            List<Religion> eth = _Mongo.GetAll<Religion>().Where(f => f.ReligionId == id).ToList();
            Religion et = new Religion();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited religion under the stored _id found by ReligionId.
        /// </summary>
        [HttpPost]
        public ActionResult ReligionEdit(Religion rel)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Religion");
            List<Religion> eths = _Mongo.GetAll<Religion>().Where(f => f.ReligionId == rel.ReligionId).ToList();
            Religion oldet = new Religion();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            rel._id = oldet._id;
            _Mongo.InsertOrUpdate(rel);
            return RedirectToAction("Religion");
        }

        /// <summary>
        /// Resolves ReligionId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult ReligionDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Religion");
            List<Religion> eths = _Mongo.GetAll<Religion>().Where(f => f.ReligionId == id).ToList();
            Religion et = new Religion();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<Religion>(et._id);
            return RedirectToAction("Religion");
        }
        #endregion

        #region"SmokingHabits"
        /// <summary>
        /// Lists every document in the "SmokingHabits" collection. The POST overload below shares
        /// this action name.
        /// </summary>
        public ActionResult SmokingHabits()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SmokingHabits");
            var eth = _Mongo.GetAll<SmokingHabits>();
            return View(eth);
        }

        public ActionResult SmokingHabitsAdd()
        {
            SmokingHabits eth = new SmokingHabits();
            return View(eth);
        }

        /// <summary>
        /// This POST overload of SmokingHabits does the adding, so the add form must post to the
        /// SmokingHabits action and not to SmokingHabitsAdd. SmokingHabitsId is the maximum stored
        /// value plus one.
        /// </summary>
        [HttpPost]
        public ActionResult SmokingHabits(SmokingHabits smk)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SmokingHabits");
                int maxId = 0;
                var ethList = _Mongo.GetAll<SmokingHabits>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.SmokingHabitsId);
                }
                maxId += 1;
                smk.SmokingHabitsId = maxId;
                _Mongo.InsertOrUpdate(smk);
                return RedirectToAction("SmokingHabits");
            }
            // An invalid post renders the SmokingHabitsAdd view by name with the posted model, so
            // the entered values go back to the form.
            return View("SmokingHabitsAdd", smk);
        }

        /// <summary>
        /// Loads a smoking habit by SmokingHabitsId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult SmokingHabitsEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SmokingHabits");
            List<SmokingHabits> eth = _Mongo.GetAll<SmokingHabits>().Where(f => f.SmokingHabitsId == id).ToList();
            SmokingHabits et = new SmokingHabits();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited smoking habit under the stored _id found by SmokingHabitsId.
        /// </summary>
        [HttpPost]
        public ActionResult SmokingHabitsEdit(SmokingHabits smk)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SmokingHabits");
            List<SmokingHabits> eths = _Mongo.GetAll<SmokingHabits>().Where(f => f.SmokingHabitsId == smk.SmokingHabitsId).ToList();
            SmokingHabits oldet = new SmokingHabits();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            smk._id = oldet._id;
            _Mongo.InsertOrUpdate(smk);
            return RedirectToAction("SmokingHabits");
        }

        /// <summary>
        /// Resolves SmokingHabitsId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult SmokingHabitsDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("SmokingHabits");
            List<SmokingHabits> eths = _Mongo.GetAll<SmokingHabits>().Where(f => f.SmokingHabitsId == id).ToList();
            SmokingHabits et = new SmokingHabits();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<SmokingHabits>(et._id);
            return RedirectToAction("SmokingHabits");
        }
        #endregion

        #region"CurrentlyLivingWith"
        /// <summary>
        /// Lists every document in the "CurrentlyLivingWith" collection.
        /// </summary>
        public ActionResult CurrentlyLivingWith()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("CurrentlyLivingWith");
            var eth = _Mongo.GetAll<CurrentlyLivingWith>();
            return View(eth);
        }

        public ActionResult CurrentlyLivingWithAdd()
        {
            CurrentlyLivingWith eth = new CurrentlyLivingWith();
            return View(eth);
        }

        /// <summary>
        /// Adds an entry when valid. CurrentlyLivingWithId is the maximum stored value plus one.
        /// </summary>
        [HttpPost]
        public ActionResult CurrentlyLivingWithAdd(CurrentlyLivingWith clw)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("CurrentlyLivingWith");
                int maxId = 0;
                var ethList = _Mongo.GetAll<CurrentlyLivingWith>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.CurrentlyLivingWithId);
                }
                maxId += 1;
                clw.CurrentlyLivingWithId = maxId;
                _Mongo.InsertOrUpdate(clw);
                return RedirectToAction("CurrentlyLivingWith");
            }
            return CurrentlyLivingWithAdd();
        }

        /// <summary>
        /// Loads an entry by CurrentlyLivingWithId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult CurrentlyLivingWithEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("CurrentlyLivingWith");
            List<CurrentlyLivingWith> eth = _Mongo.GetAll<CurrentlyLivingWith>().Where(f => f.CurrentlyLivingWithId == id).ToList();
            CurrentlyLivingWith et = new CurrentlyLivingWith();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited entry under the stored _id found by CurrentlyLivingWithId.
        /// </summary>
        [HttpPost]
        public ActionResult CurrentlyLivingWithEdit(CurrentlyLivingWith clw)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("CurrentlyLivingWith");
            List<CurrentlyLivingWith> eths = _Mongo.GetAll<CurrentlyLivingWith>().Where(f => f.CurrentlyLivingWithId == clw.CurrentlyLivingWithId).ToList();
            CurrentlyLivingWith oldet = new CurrentlyLivingWith();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            clw._id = oldet._id;
            _Mongo.InsertOrUpdate(clw);
            return RedirectToAction("CurrentlyLivingWith");
        }

        /// <summary>
        /// Resolves CurrentlyLivingWithId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult CurrentlyLivingWithDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("CurrentlyLivingWith");
            List<CurrentlyLivingWith> eths = _Mongo.GetAll<CurrentlyLivingWith>().Where(f => f.CurrentlyLivingWithId == id).ToList();
            CurrentlyLivingWith et = new CurrentlyLivingWith();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<CurrentlyLivingWith>(et._id);
            return RedirectToAction("CurrentlyLivingWith");
        }
        #endregion

        #region"DrinkingHabits"
        /// <summary>
        /// Lists every document in the "DrinkingHabits" collection.
        /// </summary>
        public ActionResult DrinkingHabits()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("DrinkingHabits");
            var eth = _Mongo.GetAll<DrinkingHabits>();
            return View(eth);
        }

        public ActionResult DrinkingHabitsAdd()
        {
            DrinkingHabits eth = new DrinkingHabits();
            return View(eth);
        }

        /// <summary>
        /// Adds a drinking habit when valid. DrinkingHabitsId is the maximum stored value plus one.
        /// </summary>
        [HttpPost]
        public ActionResult DrinkingHabitsAdd(DrinkingHabits drnk)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("DrinkingHabits");
                int maxId = 0;
                var ethList = _Mongo.GetAll<DrinkingHabits>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.DrinkingHabitsId);
                }
                maxId += 1;
                drnk.DrinkingHabitsId = maxId;
                _Mongo.InsertOrUpdate(drnk);
                return RedirectToAction("DrinkingHabits");
            }
            return DrinkingHabitsAdd();
        }

        /// <summary>
        /// Loads a drinking habit by DrinkingHabitsId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult DrinkingHabitsEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("DrinkingHabits");
            List<DrinkingHabits> eth = _Mongo.GetAll<DrinkingHabits>().Where(f => f.DrinkingHabitsId == id).ToList();
            DrinkingHabits et = new DrinkingHabits();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited drinking habit under the stored _id found by DrinkingHabitsId.
        /// </summary>
        [HttpPost]
        public ActionResult DrinkingHabitsEdit(DrinkingHabits drnk)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("DrinkingHabits");
            List<DrinkingHabits> eths = _Mongo.GetAll<DrinkingHabits>().Where(f => f.DrinkingHabitsId == drnk.DrinkingHabitsId).ToList();
            DrinkingHabits oldet = new DrinkingHabits();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            drnk._id = oldet._id;
            _Mongo.InsertOrUpdate(drnk);
            return RedirectToAction("DrinkingHabits");
        }

        /// <summary>
        /// Resolves DrinkingHabitsId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult DrinkingHabitsDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("DrinkingHabits");
            List<DrinkingHabits> eths = _Mongo.GetAll<DrinkingHabits>().Where(f => f.DrinkingHabitsId == id).ToList();
            DrinkingHabits et = new DrinkingHabits();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<DrinkingHabits>(et._id);
            return RedirectToAction("DrinkingHabits");
        }
        #endregion

        #region "JOb Category"

        /// <summary>
        /// Lists every document in the "JobCategory" collection.
        /// </summary>
        public ActionResult JobCategory()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobCategory");
            var Category = _Mongo.GetAll<JobCategory>();
            return View(Category);
        }
        public ActionResult JobCategoryAdd()
        {
            JobCategory c = new JobCategory();
            return View(c);
        }

        /// <summary>
        /// Adds a job category without a ModelState check. JobCategoryId is the maximum stored
        /// value plus one, and isActive, lower-case on this entity, is set to true.
        /// </summary>
        [HttpPost]
        public ActionResult JobCategoryAdd(JobCategory model)
        {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobCategory");
                int maxId = 0;
                var catList = _Mongo.GetAll<JobCategory>().ToList();
                if (catList.Any())
                {
                    maxId = catList.Max(x => x.JobCategoryId);
                }
                maxId += 1;
                model.JobCategoryId = maxId;
                model.isActive = true;
                _Mongo.InsertOrUpdate(model);
                return RedirectToAction("JobCategory");
            
        }

        /// <summary>
        /// Loads a job category by JobCategoryId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult JobCategoryEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobCategory");
            List<JobCategory> Cat = _Mongo.GetAll<JobCategory>().Where(f => f.JobCategoryId == id).ToList();
            JobCategory c = new JobCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            return View(c);
        }

        /// <summary>
        /// Saves an edited job category under the stored _id found by JobCategoryId.
        /// </summary>
        [HttpPost]
        public ActionResult JobCategoryEdit(JobCategory model)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobCategory");
            List<JobCategory> Cat = _Mongo.GetAll<JobCategory>().Where(f => f.JobCategoryId == model.JobCategoryId).ToList();
            JobCategory c = new JobCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            model._id = c._id;
            _Mongo.InsertOrUpdate(model);
            return RedirectToAction("JobCategory");
        }
          
        /// <summary>
        /// Resolves JobCategoryId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult JobCategoryDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobCategory");
            List<JobCategory> Cat = _Mongo.GetAll<JobCategory>().Where(f => f.JobCategoryId == id).ToList();
            JobCategory c = new JobCategory();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            _Mongo.Delete<JobCategory>(c._id);
            return RedirectToAction("JobCategory");
        }
        #endregion

        #region "JOb Function"
        /// <summary>
        /// Lists every document in the "JobFunction" collection.
        /// </summary>
        public ActionResult JobFunction()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobFunction");
            var Category = _Mongo.GetAll<JobFunction>();
            return View(Category);
        }

        /// <summary>
        /// JobFunctionList is filled from the "Category" collection, not from job functions:
        /// CategoryId is the value, ShortDescription is the text, and "None" comes first. This lets
        /// the form tie a job function to a category.
        /// </summary>
        public ActionResult JobFunctionAdd()
        {
            JobFunction c = new JobFunction();
            c.JobFunctionList = new List<SelectListItem>();
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            var mCategories = (from f in categoryModel.GetAll<Category>() select f);
            c.JobFunctionList = new SelectList(mCategories, "CategoryId", "ShortDescription").ToList();
            c.JobFunctionList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Adds a job function without a ModelState check. JobFunctionId is the maximum stored
        /// value plus one, and isActive is set to true.
        /// </summary>
        [HttpPost]
        public ActionResult JobFunctionAdd(JobFunction model)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobFunction");
            int maxId = 0;
            var catList = _Mongo.GetAll<JobFunction>().ToList();
            if (catList.Any())
            {
                maxId = catList.Max(x => x.JobFunctionId);
            }
            maxId += 1;
            model.JobFunctionId = maxId;
            model.isActive = true;
            _Mongo.InsertOrUpdate(model);
            return RedirectToAction("JobFunction");

        }

        /// <summary>
        /// Loads a job function by JobFunctionId and attaches the same category list as the add
        /// form, again headed by "None".
        /// </summary>
        public ActionResult JobFunctionEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobFunction");
            List<JobFunction> Cat = _Mongo.GetAll<JobFunction>().Where(f => f.JobFunctionId == id).ToList();
            JobFunction c = new JobFunction();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            RepositoryBaseMongo categoryModel = new RepositoryBaseMongo("Category");
            var CatList = categoryModel.GetAll<Category>();
            c.JobFunctionList = new SelectList(CatList, "CategoryId", "ShortDescription").ToList();
            c.JobFunctionList.Insert(0, (new SelectListItem { Text = "None", Value = "0" }));
            return View(c);
        }

        /// <summary>
        /// Saves an edited job function under the stored _id found by JobFunctionId.
        /// </summary>
        [HttpPost]
        public ActionResult JobFunctionEdit(JobFunction model)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobFunction");
            List<JobFunction> Cat = _Mongo.GetAll<JobFunction>().Where(f => f.JobFunctionId == model.JobFunctionId).ToList();
            JobFunction c = new JobFunction();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            model._id = c._id;
            _Mongo.InsertOrUpdate(model);
            return RedirectToAction("JobFunction");
        }

        /// <summary>
        /// Resolves JobFunctionId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult JobFunctionDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("JobFunction");
            List<JobFunction> Cat = _Mongo.GetAll<JobFunction>().Where(f => f.JobFunctionId == id).ToList();
            JobFunction c = new JobFunction();
            if (Cat.Count > 0)
            {
                c = Cat[0];
            }
            _Mongo.Delete<JobFunction>(c._id);
            return RedirectToAction("JobFunction");
        }
        #endregion

        #region"Personality"
        /// <summary>
        /// Lists every document in the "Personality" collection.
        /// </summary>
        public ActionResult Personality()
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Personality");
            var eth = _Mongo.GetAll<Personality>();
            return View(eth);
        }

        public ActionResult PersonalityAdd()
        {
            Personality eth = new Personality();
            return View(eth);
        }

        /// <summary>
        /// Adds a personality when valid. PersonalityId is the maximum stored value plus one, and
        /// no active flag is set.
        /// </summary>
        [HttpPost]
        public ActionResult PersonalityAdd(Personality per)
        {
            if (ModelState.IsValid)
            {
                RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Personality");
                int maxId = 0;
                var ethList = _Mongo.GetAll<Personality>().ToList();
                if (ethList.Any())
                {
                    maxId = ethList.Max(x => x.PersonalityId);
                }
                maxId += 1;
                per.PersonalityId = maxId;
                _Mongo.InsertOrUpdate(per);
                return RedirectToAction("Personality");
            }
            return PersonalityAdd();
        }

        /// <summary>
        /// Loads a personality by PersonalityId, or a new, empty one when none matches.
        /// </summary>
        public ActionResult PersonalityEdit(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Personality");
            List<Personality> eth = _Mongo.GetAll<Personality>().Where(f => f.PersonalityId == id).ToList();
            Personality et = new Personality();
            if (eth.Count > 0)
            {
                et = eth[0];
            }

            return View(et);
        }

        /// <summary>
        /// Saves an edited personality under the stored _id found by PersonalityId.
        /// </summary>
        [HttpPost]
        public ActionResult PersonalityEdit(Personality rel)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Personality");
            List<Personality> eths = _Mongo.GetAll<Personality>().Where(f => f.PersonalityId == rel.PersonalityId).ToList();
            Personality oldet = new Personality();
            if (eths.Count > 0)
            {
                oldet = eths[0];
            }
            rel._id = oldet._id;
            _Mongo.InsertOrUpdate(rel);
            return RedirectToAction("Personality");
        }

        /// <summary>
        /// Resolves PersonalityId to the stored _id and deletes that document.
        /// </summary>
        public ActionResult PersonalityDelete(int id)
        {
            RepositoryBaseMongo _Mongo = new RepositoryBaseMongo("Personality");
            List<Personality> eths = _Mongo.GetAll<Personality>().Where(f => f.PersonalityId == id).ToList();
            Personality et = new Personality();
            if (eths.Count > 0)
            {
                et = eths[0];
            }
            _Mongo.Delete<Personality>(et._id);
            return RedirectToAction("Personality");
        }
        #endregion
    }
}
