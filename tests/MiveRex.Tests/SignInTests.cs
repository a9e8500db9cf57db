/*
 * Tests sign-in and the sign-in guard of SuperAdminController. The first three tests each call
 * Start, which builds a fresh AppDomain, and then call into a Site object inside it that returns
 * plain strings across the boundary. The last test stays in the test domain: it gives the
 * controller an UploadContext whose user has an empty name and invokes a delete through the MVC
 * action invoker.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using DataMongo;
using DataMongo.Entities;
using MiveRex.Controllers;
using Xunit;

namespace MiveRex.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Runs the controller in an AppDomain set up as a hosted site's, which reads the test
        /// folder's Web.config (a copy of App.config), so that forms authentication does not switch
        /// the rest of the run away from App.config.
        /// </summary>
        public class Site : MarshalByRefObject
        {
            private readonly SuperAdminController controller = new SuperAdminController();

            /// <summary>
            /// LogOn reads its cookies from HttpContext.Current, so a bare context is installed
            /// here. It has a request for the site root and a response that writes into a
            /// StringWriter.
            /// </summary>
            public Site()
            {
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            }

            /// <summary>Returns the action it is sent to, the error shown and the name signed in.</summary>
            public string[] LogOn(string user, string password)
            {
                var redirect = controller.LogOnSuperAdmin(user, password) as RedirectToRouteResult;
                var cookies = HttpContext.Current.Response.Cookies;
                // Each slot is null when its item is absent: no redirect, a valid ModelState, or
                // no forms cookie. Single requires exactly one error under the empty key, and the
                // cookie value is decrypted to read the ticket's name.
                return new[]
                {
                    redirect == null ? null : (string)redirect.RouteValues["action"],
                    controller.ModelState.IsValid ? null : controller.ModelState[""].Errors.Single().ErrorMessage,
                    cookies.AllKeys.Contains(FormsAuthentication.FormsCookieName)
                        ? FormsAuthentication.Decrypt(cookies[FormsAuthentication.FormsCookieName].Value).Name : null
                };
            }

            public string IndexRedirect()
            {
                // The cast throws if Index returns anything other than a route redirect.
                return (string)((RedirectToRouteResult)controller.Index()).RouteValues["action"];
            }
        }

        private static Site Start()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // A new domain per call means no test sees another test's context or cookies.
            var domain = AppDomain.CreateDomain("site", null, new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "Web.config") });
            // These two SetData calls give the domain its virtual root "/" and its physical root,
            // the test folder.
            domain.SetData(".appVPath", "/");
            domain.SetData(".appPath", folder + "/");
            // Site derives from MarshalByRefObject, so this returns a proxy and each call runs
            // inside the new domain.
            return (Site)domain.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
        }

        [Fact]
        public void A_wrong_password_shows_the_error_and_signs_nobody_in()
        {
            Assert.Equal(new[] { null, "The user name or password provided is incorrect.", null }, Start().LogOn("admin", "admin"));
        }

        [Fact]
        public void The_right_password_signs_in_and_goes_to_Index()
        {
            Assert.Equal(new[] { "Index", null, "admin" }, Start().LogOn("admin", "CHANGE_ME_ADMIN_PASSWORD"));
        }

        [Fact]
        public void Index_sends_an_unsigned_visitor_to_the_sign_in_form()
        {
            Assert.Equal("LogOnSuperAdmin", Start().IndexRedirect());
        }

        [Fact]
        public void An_unsigned_visitor_is_refused_before_a_delete()
        {
            // The category is seeded so that the final assert can show the delete never ran.
            TestStore.Clear("Category");
            var repo = new RepositoryBaseMongo("Category");
            repo.InsertOrUpdate(new Category { CategoryId = 1 });
            var controller = new SuperAdminController();
            // GenericIdentity with an empty name reports IsAuthenticated as false, so this user
            // counts as not signed in.
            var context = new UploadContext(Path.GetTempPath()) { User = new GenericPrincipal(new GenericIdentity(""), null) };
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);

            // Unlike calling the method directly, InvokeAction runs the action's filters. The test
            // expects status 401 and the seeded category still stored.
            new ControllerActionInvoker().InvokeAction(controller.ControllerContext, "CategoryDelete");

            Assert.Equal(401, context.Response.StatusCode);
            Assert.Single(repo.GetAll<Category>());
        }
    }
}
