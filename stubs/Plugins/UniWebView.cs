// Stand-in for the UniWebView plugin (an in-game web page over the game): it shows nothing;
// Load reports on the next frame whether the URL is http(s), Show and Hide print a line.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public event LoadCompleteDelegate OnLoadComplete;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public bool toolBarShow;
    public string url;

    bool loading;

    public void Load()
    {
        loading = true;
    }

    void Update()
    {
        if (!loading) return;
        loading = false;
        bool ok = url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                                  || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        if (OnLoadComplete != null) OnLoadComplete(this, ok, ok ? null : "Cannot load url: " + url);
    }

    public void Show()
    {
        Debug.Log("[WebView] show " + url);
    }

    public void Hide()
    {
        Debug.Log("[WebView] hide " + url);
    }
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public static class UniWebViewHelper
{
    /// <summary>The screen height in pixels.</summary>
    public static int screenHeight { get { return Screen.height; } }
}
