/*
 * Serves the diagram page to signed-in users and, on request, returns the same diagram as a
 * partial view's markup wrapped in JSON.
 */
using System.Web.Mvc;
using ICompliance.Helper.Attributes;
using ICompliance.Models;

namespace ICompliance.Controllers {
    [Authenticate]
    public class HomeController : MainBaseController {
        public ActionResult Index() {
            return View(new DiagramBuilderModel());
        }

        public ActionResult Diagram() {
            return Json(new { html = RenderPartialViewToString("_Diagram", new DiagramBuilderModel()) },
                JsonRequestBehavior.AllowGet);
        }
    }
}
