// Plain stand-in for WebMatrix.WebData's WebSecurity (a sign-in service, not served here):
// the three members the site calls, over forms authentication. The name and password are
// checked by the caller; this only sets and clears the sign-in cookie.
using System.Web;
using System.Web.Security;

namespace WebMatrix.WebData
{
    public static class WebSecurity
    {
        public static bool IsAuthenticated
        {
            get { return HttpContext.Current != null && HttpContext.Current.Request.IsAuthenticated; }
        }

        public static bool Login(string userName, string password, bool persistCookie = false)
        {
            FormsAuthentication.SetAuthCookie(userName, persistCookie);
            return true;
        }

        public static void Logout()
        {
            FormsAuthentication.SignOut();
        }
    }
}
