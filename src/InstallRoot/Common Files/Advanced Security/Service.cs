using System.Configuration;
using System.Web.Services;
using Microsoft.Web.Services3;

/// <summary>
/// The web service that the snap-in installs with advanced security: its messages are secured by
/// the policy named below, read from the policy file that web.config names.
/// </summary>
[WebService(Namespace = "http://www.bravalio.com/webservices/")]
[Policy("MyPolicy")]
public class Service : WebService
{
    [WebMethod]
    public string GetServerAddress()
    {
        return ConfigurationManager.AppSettings["PSAddress"] + ":" + ConfigurationManager.AppSettings["CTXXMLPort"];
    }
}
