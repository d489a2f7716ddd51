// Stand-in for the game server NetMgr posts to (http://game-proxy.example:81/api/game/): uploadInfo
// records and prints what it was sent; redData answers the wufu winners (blessing_list) from
// GameServer.json.
using System.Collections.Generic;

public class GameServer : StandInServer
{
    /// <summary>The uploadInfo bodies received, oldest first.</summary>
    public readonly List<string> Uploads = new List<string>();

    protected override byte[] Answer(string path, string body)
    {
        switch (path)
        {
            case "/api/game/uploadInfo":
                lock (Uploads) Uploads.Add(body);
                Print("[game server] uploadInfo " + body);
                return Text("{\"code\":0}");
            case "/api/game/redData":
                Print("[game server] redData " + body);
                return Text(StandIns.Empty ? "{\"code\":0,\"data\":{\"blessing_list\":[]}}" : Data("GameServer.json"));
        }
        return null;
    }
}
