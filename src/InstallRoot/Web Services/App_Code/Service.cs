using System.Configuration;
using System.Web.Services;

/// <summary>
/// The web service that the snap-in installs; its settings are the appSettings of web.config.
/// </summary>
[WebService(Namespace = "http://www.bravalio.com/webservices/")]
public class Service : WebService
{
    [WebMethod]
    public string GetServerAddress()
    {
        return ConfigurationManager.AppSettings["PSAddress"] + ":" + ConfigurationManager.AppSettings["CTXXMLPort"];
    }
}
