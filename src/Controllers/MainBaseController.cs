/*
 * Base controller with the ErrorHandler filter that also renders a named partial view with a given
 * model into a string rather than to the response.
 */
using System;
using System.IO;
using System.Web.Mvc;
using ICompliance.Helper.Attributes;

namespace ICompliance.Controllers {
    [ErrorHandler]
    public class MainBaseController : Controller {
        public String RenderPartialViewToString(string viewName,object model)
        {
           // Sets the model on the controller's own ViewData, so it stays replaced after the call
           // returns.
           ViewData.Model = model;

            using (var sw=new StringWriter())
            {
                var viewResult=ViewEngines.Engines.FindPartialView(ControllerContext,viewName);

                var viewContext=new ViewContext(ControllerContext,viewResult.View,
                   ViewData,TempData,sw);

                viewResult.View.Render(viewContext,sw);
                
                // The view rendered into the StringWriter, so its buffer now holds the full
                // output.
                return sw.GetStringBuilder().ToString();
            }
        }
    }
}
