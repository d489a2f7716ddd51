// Stand-in for the promotion (ad) server TuiAData calls (https://engine.tuiaaag.com): /index/serving
// answers the promotion in PromotionServer.json, whose URLs point at the stand-ins; the exposure and
// click pings it names (/log/exposure, /log/click) are counted and printed.
using System.Threading;

public class PromotionServer : StandInServer
{
    int exposures, clicks;
    public int Exposures => exposures;
    public int Clicks => clicks;

    protected override byte[] Answer(string path, string body)
    {
        switch (path)
        {
            case "/index/serving":
                Print("[promotion server] serving");
                return Text(StandIns.Empty ? "{\"code\":0,\"data\":{}}" : Data("PromotionServer.json"));
            case "/log/exposure":
                Print("[promotion server] exposure ping " + Interlocked.Increment(ref exposures));
                return Text("{\"code\":0}");
            case "/log/click":
                Print("[promotion server] click ping " + Interlocked.Increment(ref clicks));
                return Text("{\"code\":0}");
        }
        return null;
    }
}
