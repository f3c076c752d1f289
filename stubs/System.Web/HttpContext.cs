// Stand-in for classic ASP.NET's System.Web.HttpContext, which .NET 10 does not have. No web
// request runs here, so Current is always null.
namespace System.Web
{
    public class HttpContext
    {
        public static HttpContext Current
        {
            get { return null; }
        }

        public HttpRequest Request { get; set; }
    }

    public class HttpRequest
    {
        public string UserHostAddress { get; set; }
    }
}
