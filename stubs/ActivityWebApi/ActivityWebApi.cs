// Stand-in for the Activity Web API host the engine calls ({webApiUri}api/...), for running jobs
// on this machine. Serves api/JobDefinition from <jobs>/<jobName>.xml to the customerName and environmentName
// its CustomerEnvironment names, else 404 ("{Work}" in the XML becomes
// the work folder, "{Api}" this address), api/AutoExport from <jobs>/Exports/<exporterName>/<key>.xml (none left: an empty batch, Base64Content ""), api/Ticket from
// <jobs>/Tickets/<citationNumber>.xml, and stores api/Upload files under <work>/Uploads.
// api/JobDefinition answers 401 unless <jobs>/Users.xml names the user with that password (the engine
// sends it encrypted by its EncryptionHelper); the other routes don't check credentials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Vellalor.Activity.Security.Encryption;

public static class ActivityWebApi
{
    static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
    static readonly HashSet<string> Exported = new HashSet<string>();

    static void Main(string[] args)
    {
        Start(args[0], args[1], args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "ActivityWebApi"));
        Console.WriteLine("Activity Web API stand-in on " + args[0] + " (Ctrl+C stops it)");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public static HttpListener Start(string prefix, string jobs, string work)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        listener.BeginGetContext(OnRequest, Tuple.Create(listener, Path.GetFullPath(jobs), Path.GetFullPath(work), prefix));
        return listener;
    }

    static void OnRequest(IAsyncResult ar)
    {
        var state = (Tuple<HttpListener, string, string, string>)ar.AsyncState;
        HttpListenerContext context;
        try { context = state.Item1.EndGetContext(ar); } catch (Exception) { return; }
        state.Item1.BeginGetContext(OnRequest, state);
        string jobs = state.Item2, work = state.Item3, body = null;
        var q = context.Request.QueryString;
        var status = 200;
        try
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            var post = context.Request.HttpMethod == "POST"
                ? (Dictionary<string, object>)Json.DeserializeObject(new StreamReader(context.Request.InputStream).ReadToEnd()) : null;
            if (path.EndsWith("api/JobDefinition", StringComparison.OrdinalIgnoreCase))
            {
                var file = Path.Combine(jobs, Path.GetFileName(q["jobName"] ?? "") + ".xml");
                var customer = File.Exists(file) ? XElement.Load(file).Element("CustomerEnvironment") : null;
                var user = XElement.Load(Path.Combine(jobs, "Users.xml")).Elements("User").FirstOrDefault(u => (string)u.Attribute("Name") == q["username"]);
                if (user == null || (string)user.Attribute("Password") != EncryptionHelper.Decrypt(q["password"])) status = 401;
                else if (customer != null && (string)customer.Element("Name") == q["customerName"] && (string)customer.Element("Environment") == q["environmentName"])
                    body = Json.Serialize(new { CustomerName = q["customerName"], EnvironmentName = q["environmentName"], JobName = q["jobName"], Value = File.ReadAllText(file).Replace("{Work}", work).Replace("{Api}", state.Item4), Active = true });
                else status = 404;
            }
            else if (path.EndsWith("api/Upload", StringComparison.OrdinalIgnoreCase))
            {
                var file = Path.Combine(work, "Uploads", post["Path"].ToString().Replace('\\', '/').TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, Convert.FromBase64String(post["Data"].ToString()));
                body = "true";
            }
            else if (path.EndsWith("api/AutoExport", StringComparison.OrdinalIgnoreCase) && post != null)
            {
                var keys = post["autoExportRequestKey"].ToString().Split(',');
                lock (Exported) body = keys.All(k => File.Exists(Path.Combine(jobs, "Exports", Path.GetFileName(post["exporterName"].ToString()), k + ".xml")) && Exported.Add(k)) ? "true" : "false";
            }
            else if (path.EndsWith("api/AutoExport", StringComparison.OrdinalIgnoreCase))
            {
                var dir = Path.Combine(jobs, "Exports", Path.GetFileName(q["exporterName"] ?? ""));
                var all = string.Equals(q["includePreviouslyExported"], "True", StringComparison.OrdinalIgnoreCase);
                string file;
                lock (Exported) file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").OrderBy(f => f).FirstOrDefault(f => all || !Exported.Contains(Path.GetFileNameWithoutExtension(f))) : null;
                body = file == null ? Json.Serialize(new { Base64Content = "" }) : Json.Serialize(new { Base64Content = Convert.ToBase64String(File.ReadAllBytes(file)), Name = Path.GetFileName(file), XmlKey = Path.GetFileNameWithoutExtension(file) });
            }
            else if (path.EndsWith("api/Ticket", StringComparison.OrdinalIgnoreCase))
            {
                var file = Path.Combine(jobs, "Tickets", Path.GetFileName(q["citationNumber"] ?? "") + ".xml");
                if (File.Exists(file)) body = File.ReadAllText(file);
                else status = 404;
            }
            else status = 404;
        }
        catch (Exception ex)
        {
            status = 500;
            body = ex.Message;
        }
        Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status);
        context.Response.StatusCode = status;
        var bytes = Encoding.UTF8.GetBytes(body ?? "");
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
