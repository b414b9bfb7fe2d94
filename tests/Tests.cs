/*
 * Tests the compliance web app both over HTTP and in-process. WebTests drive the served site,
 * signing in through the login form and relying on the client's cookie handling to carry the auth
 * cookie to later requests; xUnit builds a fresh instance per test, so each test starts signed
 * out. FilterTests build contexts in-process, with Http setting the static HttpContext.Current
 * that all of them share. A FailingController throws a chosen exception so the error handler, the
 * authenticate filter and the base controller can be checked against expected redirects and JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ICompliance.Controllers;
using ICompliance.Helper.Attributes;
using ICompliance.Helper.Exceptions;
using ICompliance.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ICompliance.Tests {
    // Runs against the app that ./run.sh test serves.
    public class WebTests {
        /// <summary>
        /// The expected markup is the diagram model serialized to JSON, then HTML-encoded inside
        /// the diagram div; both the home page and the Ajax partial must contain exactly this
        /// string.
        /// </summary>
        static readonly string Diagram = "<div id=\"diagram\">"
            + WebUtility.HtmlEncode(JsonConvert.SerializeObject(new DiagramBuilderModel().Model)) + "</div>";
        /// <summary>
        /// Redirects are not followed, so a test can read the Location header of a sign-in
        /// redirect.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("ICOMPLIANCE_URL") ?? "http://127.0.0.1:8080/")
        };

        /// <summary>
        /// Posts the credentials the served app accepts; the returned cookie stays in this client's
        /// handler and signs in later requests on the same client.
        /// </summary>
        Task SignIn() {
            var form = new Dictionary<string, string> { { "name", "admin" }, { "password", "compliance" } };
            return client.PostAsync("Account/Login", new FormUrlEncodedContent(form));
        }

        [Fact]
        public async Task HomeNeedsSignIn() {
            // While signed out, the root answers with a redirect to the login page rather than
            // with content.
            Assert.Equal("/Account/Login", (await client.GetAsync("")).Headers.Location.OriginalString);
            await SignIn();
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("")).StatusCode);
        }

        [Fact]
        public async Task HomeShowsDiagramJson() {
            await SignIn();
            Assert.Contains(Diagram, await client.GetStringAsync(""));
        }

        [Fact]
        public async Task AjaxDiagramReturnsPartialMarkup() {
            await SignIn();
            // The header is added to every later request of this client, so the server sees an
            // Ajax call.
            client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
            var json = JObject.Parse(await client.GetStringAsync("Home/Diagram"));
            Assert.Equal(Diagram, json.Value<string>("html").Trim());
        }
    }

    /// <summary>
    /// Throws whatever Error holds, so a test picks the exception that a controller action raises.
    /// </summary>
    public class FailingController : BaseController {
        public Exception Error;

        public ActionResult Fail() {
            throw Error;
        }
    }

    // Keeps the result that MVC would execute, since executing a redirect needs a hosted application.
    public class ResultKeeper : ControllerActionInvoker {
        public ActionResult Result;

        protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult) {
            Result = actionResult;
        }
    }

    public class FilterTests {
        static HttpContextBase Http(bool ajax, string user = "") {
            // The Ajax flag goes in the query string, because MVC's IsAjaxRequest reads
            // X-Requested-With from the request's values, and those include the query string.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ajax ? "X-Requested-With=XMLHttpRequest" : ""),
                new HttpResponse(new StringWriter()));
            // An empty name gives an unauthenticated GenericIdentity, which stands for a
            // signed-out visitor.
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(user), new string[0]);
            return new HttpContextWrapper(HttpContext.Current);
        }

        [Theory]
        [InlineData(typeof(AuthenticateException), "/Account/Login")]
        [InlineData(typeof(InvalidOperationException), "/")]
        public void ControllerErrorRedirectsPageRequest(Type type, string url) {
            var routes = new RouteData();
            routes.Values["action"] = "Fail";
            var invoker = new ResultKeeper();
            // Activator calls the exception's constructor that takes a message, here "boom".
            var controller = new FailingController { Error = (Exception)Activator.CreateInstance(type, "boom"), ActionInvoker = invoker };
            ((IController)controller).Execute(new RequestContext(Http(false), routes));
            Assert.Equal(url, ((RedirectResult)invoker.Result).Url);
        }

        [Theory]
        [InlineData(typeof(AuthenticateException), "Account/Login", "", "", "False", "True")]
        [InlineData(typeof(SecurityException), "", "Security Alert!", "You do not have permission to access that function.", "True", "False")]
        [InlineData(typeof(InvalidOperationException), "", "Unexpected Error!", "Error Details: boom", "True", "False")]
        public void AjaxErrorGivesJson(Type type, string url, string title, string details, string isShowError, string isLoginPage) {
            var controller = new FailingController();
            var context = new ExceptionContext(new ControllerContext(Http(true), new RouteData(), controller),
                (Exception)Activator.CreateInstance(type, "boom"));
            new ErrorHandlerAttribute().OnException(context);
            var data = ((JsonResult)context.Result).Data;
            Func<string, string> value = name => data.GetType().GetProperty(name).GetValue(data).ToString();
            Assert.Equal(url, value("url"));
            Assert.Equal(title, value("title"));
            Assert.EndsWith(details, value("message"));
            // The message is empty exactly when no details are expected, since EndsWith with an
            // empty string would pass for any message.
            Assert.Equal(details == "", value("message") == "");
            Assert.Equal(isShowError, value("isShowError"));
            Assert.Equal(isLoginPage, value("isLoginPage"));
            Assert.True(context.ExceptionHandled);
            Assert.Null(context.Exception);
        }

        [Theory]
        [InlineData("", "~/Account/Login")]
        [InlineData("guest", "~/Account/AccessDenied")]
        [InlineData("admin", null)]
        public void AuthenticateSendsOnWhomItRejects(string user, string url) {
            var controller = new FailingController();
            var action = new ReflectedActionDescriptor(typeof(FailingController).GetMethod("Fail"), "Fail",
                new ReflectedControllerDescriptor(typeof(FailingController)));
            var context = new AuthorizationContext(new ControllerContext(Http(false, user), new RouteData(), controller), action);
            new AuthenticateAttribute { Users = "admin" }.OnAuthorization(context);
            Assert.Equal(url, (context.Result as RedirectResult)?.Url);
        }

        [Theory]
        [InlineData("Signed out", "Signed out")]
        [InlineData("", null)]
        [InlineData(null, null)]
        public void AuthenticateExceptionFallsBackToBaseMessage(string given, string expected) {
            // An empty or null message falls back to the message that a parameterless
            // ApplicationException gives.
            Assert.Equal(expected ?? new ApplicationException().Message, new AuthenticateException(given).Message);
        }
    }
}
