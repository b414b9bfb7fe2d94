/*
 * Base controller whose only role is applying the ErrorHandler exception filter to subclasses.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ICompliance.Helper.Attributes;

namespace ICompliance.Controllers {
    [ErrorHandler]
    public class BaseController : Controller {
        public BaseController() { }
    }
}
