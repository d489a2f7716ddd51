/*
 * Keeps one persistent web view that opens a URL, shows it with a close button once loading
 * succeeds, and tears it down on close, on load failure or on a CloseWeb event. The isOpen flag
 * allows only one page at a time. UrlType records whether the page was type 1, so that closing it
 * fires UpdateImgUrl.
 */
using UnityEngine;

public class WebViewMgr : MonoBehaviour
{
    public static WebViewMgr ins = null;
    UniWebView MyWebView = null;
    public GameObject btnClose;
    private bool isOpen = false;
    private int UrlType; // 0 小说,1 活动

    void Awake(){

        // A duplicate is destroyed and stops here, so it registers no CloseWeb listener.
        if(ins == null){
            ins = this;
        } else {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        
        UrlEventConter.Instance.AddEvent(URLEventType.CloseWeb,HideWebView);

        btnClose.SetActive(false);
    }
    
    void Start() {
    }

    
    void Update() {
    }
    
    /// <summary>
    /// Ignored while a page is open. Reuses a GameObject named WebView if one exists and adds a new
    /// UniWebView component each time; the top inset is 5% of screen height, e.g. 96 pixels on a
    /// 1920-high screen.
    /// </summary>
    public void OpenURL(string url,int type = 0) {
        if (isOpen) {
            return;
        }
        UrlType = type;
        isOpen = true;
        GameObject webObj = GameObject.Find("WebView");
        if(webObj == null) {
            webObj = new GameObject("WebView");
        }
        MyWebView = webObj.AddComponent<UniWebView>();
        MyWebView.insets.top = 500; ;
        MyWebView.OnLoadComplete += OnLoadUrl_Complete;
        int eTop = (int)(UniWebViewHelper.screenHeight * 0.05f);
        MyWebView.insets = new UniWebViewEdgeInsets(eTop, 5, 5, 5);
        MyWebView.toolBarShow = true;
        MyWebView.url = url;
        MyWebView.Load();
    }

    /// <summary>
    /// On failure isOpen is cleared so a later OpenURL can try again, and HideWebView destroys the
    /// component.
    /// </summary>
    void OnLoadUrl_Complete(UniWebView webView, bool success, string errorMessage) {
        if (success) {
            webView.Show();
            btnClose.SetActive(true);
        } else {
            isOpen = false;
            HideWebView();
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
        return new UniWebViewEdgeInsets(5, 5, 5, 5);
    }

    public void btn_HidewebView() {
        HideWebView();
    }
    /// <summary>
    /// Matches the EventDelegate signature so it can be registered for CloseWeb. isOpen and the
    /// close button are reset even when no web view exists, and the load handler is removed before
    /// the component is destroyed.
    /// </summary>
    public void HideWebView(object [] args = null) {
        Debug.Log("@___HideWebView_");
        isOpen = false;
        btnClose.SetActive(false);
        if (MyWebView == null) {
            return;
        }
        MyWebView.Hide();
        MyWebView.OnLoadComplete -= OnLoadUrl_Complete;
        Destroy(MyWebView);
        if (UrlType == 1) {
            UrlEventConter.Instance.ExecuteEvent(URLEventType.UpdateImgUrl);
        }
    }
}
