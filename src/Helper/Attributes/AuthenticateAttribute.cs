/*
 * Authorization filter that turns the framework's failure results into redirects: anonymous users
 * go to the login page, and signed-in users who fail the checks go to access denied.
 */
using System.Web;
using System.Web.Mvc;

namespace ICompliance.Helper.Attributes {
    public class AuthenticateAttribute : AuthorizeAttribute {
        public override void OnAuthorization(AuthorizationContext filterContext) {
            // The base check runs first so that a failed Users or Roles check shows up as an
            // HttpUnauthorizedResult for the branch below.
            base.OnAuthorization(filterContext);
            // Any unauthenticated request is redirected, whatever the base check decided.
            if (!filterContext.HttpContext.User.Identity.IsAuthenticated) {
                filterContext.Result = new RedirectResult("~/Account/Login");
            }
            else if (filterContext.Result is HttpUnauthorizedResult) {
                filterContext.Result = new RedirectResult("~/Account/AccessDenied");
            }
        }
    }
}
