using System.Web.Mvc;
using System.Web.Security;

namespace ICompliance.Controllers {
    /// <summary>
    /// Stands in for the sign-in service: checks the users listed in Web.config's credentials.
    /// </summary>
    public class AccountController : BaseController {
        public ActionResult Login() {
            return View();
        }

        [HttpPost]
        public ActionResult Login(string name, string password) {
            if (!FormsAuthentication.Authenticate(name, password)) {
                return View();
            }
            FormsAuthentication.SetAuthCookie(name, false);
            return Redirect("/");
        }

        public ActionResult AccessDenied() {
            return View();
        }
    }
}
