// Stand-in for the image hosts the game downloads pictures from with UnityWebRequest (avatars,
// promotion banners, the promotion GIF): a blank 1x1 PNG for any path.
using System;

public class ImageHost : StandInServer
{
    static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

    protected override byte[] Answer(string path, string body) => Blank;
}
