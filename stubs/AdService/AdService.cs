// Stand-in for the promotion service, which can't be had here; the menu reaches it as its HTTP proxy.
using System.Net;
using System.Text;
using System.Web;

public class AdService
{
    public static void Main()
    {
        Serve("http://+:8089/", AppContext.BaseDirectory);
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Serve(string prefix, string folder)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        var counts = new Dictionary<string, int>();
        Task.Run(() =>
        {
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath;
                var file = Path.Combine(folder, path.EndsWith("getalladsnew.php") ? "apps.json" : path.TrimStart('/'));
                byte[] body = { };
                if (path.EndsWith("updatedownloadcount.php"))
                {
                    var package = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd())["packagename"];
                    counts[package] = counts.GetValueOrDefault(package) + 1;
                    body = Encoding.UTF8.GetBytes(counts[package].ToString());
                }
                else if (File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close(body, false);
            }
        });
    }
}
