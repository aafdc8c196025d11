/*
 * Sets up a popup that shows a web page and configures its close, re-show and update buttons by
 * the app controller's web-view type. Awake reads that type once, shows or hides child objects by
 * name, and attaches a press animation and a click handler to each button it uses.
 * WebviewSetVisible then loads a URL into the WebViewObject on the same GameObject, with a bottom
 * margin sized from the background sprite. The close and re-show handlers write a page status and
 * an action kind into the controller's notice or update data and destroy the popup after a short
 * delay; the update handler opens a store page.
 */
using UnityEngine;
public class BM_cWebviewObject : MonoBehaviour {
    
    /// <summary>
    /// Public, but Awake overwrites it with the WebViewObject found on this same GameObject.
    /// </summary>
    public WebViewObject webviewObject;
    private UISprite webviewBG;

    //웹뷰 버튼 이벤트
    private void Awake(){
        webviewObject = this.GetComponent<WebViewObject>();
        // Relies on hierarchy order: the first child must carry a UISprite, or RemainHeight throws
        // when the page is shown.
        webviewBG = transform.GetChild(0).GetComponent<UISprite>();

        // Only values 0 to 4 are handled; any other value leaves the children as the prefab has
        // them and attaches no handlers.
        switch(MonoSingleton<BM_cAppController>.Instance.m_iWebViewType){
            //공지사항
            case 0:
                // FindChild matches the exact child name; a renamed child returns null and the
                // chained call throws.
                UIEventTrigger webView_CloseBtn = transform.FindChild("CloseBtn").GetComponent<UIEventTrigger>();
                // Each button gets two delegates: onPress plays the shared button animation and
                // onClick runs this class's handler.
                EventDelegate.Add(webView_CloseBtn.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_CloseBtn.gameObject));
                });
                EventDelegate.Add(webView_CloseBtn.onClick, CloseWebview);

                transform.FindChild("notifImage").gameObject.SetActive(false);
                transform.FindChild("UpdateBtn").gameObject.SetActive(false);
                transform.FindChild("ReShowBtn").gameObject.SetActive(false);
                transform.FindChild("lbDate").gameObject.SetActive(false);
                break;
            //Notif Web 다시보지 않기 X
            case 1:
                // The locals have distinct names because all switch sections share one declaration
                // scope, and each lambda captures its own button.
                UIEventTrigger webView_CloseBtn2 = transform.FindChild("CloseBtn").GetComponent<UIEventTrigger>();
                EventDelegate.Add(webView_CloseBtn2.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_CloseBtn2.gameObject));
                });
                EventDelegate.Add(webView_CloseBtn2.onClick, CloseWebview);
                transform.FindChild("notifImage").gameObject.SetActive(true);
                transform.FindChild("ReShowBtn").gameObject.SetActive(false);
                transform.FindChild("lbDate").gameObject.SetActive(false);
                transform.FindChild("UpdateBtn").gameObject.SetActive(false);
                break;
            //Notif Web 다시보지 않기 O
            case 2:
                UIEventTrigger webView_CloseBtn3 = transform.FindChild("CloseBtn").GetComponent<UIEventTrigger>();
                EventDelegate.Add(webView_CloseBtn3.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_CloseBtn3.gameObject));
                });
                EventDelegate.Add(webView_CloseBtn3.onClick, CloseWebview);
                transform.FindChild("notifImage").gameObject.SetActive(true);

                // lbDate is left untouched in this case, so it keeps whatever active state the
                // prefab gives it.
                UIEventTrigger webView_ReShowBtn = transform.FindChild("ReShowBtn").GetComponent<UIEventTrigger>();
                EventDelegate.Add(webView_ReShowBtn.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_ReShowBtn.gameObject));
                });
                EventDelegate.Add(webView_ReShowBtn.onClick, CloseWebviewReShow);
                transform.FindChild("UpdateBtn").gameObject.SetActive(false);
                break;
            //Update Web NotForced
            case 3:
                transform.FindChild("notifImage").gameObject.SetActive(true);
                // When the update is forced, the close, re-show and date objects are hidden, so
                // the update button is the only one left.
                if (MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iIsForced == 1) {
                    transform.FindChild("CloseBtn").gameObject.SetActive(false);
                    transform.FindChild("ReShowBtn").gameObject.SetActive(false);
                    transform.FindChild("lbDate").gameObject.SetActive(false);
                }
                else{
                    UIEventTrigger webView_CloseBtn4 = transform.FindChild("CloseBtn").GetComponent<UIEventTrigger>();
                    EventDelegate.Add(webView_CloseBtn4.onPress, delegate(){
                        MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_CloseBtn4.gameObject));
                    });
                    EventDelegate.Add(webView_CloseBtn4.onClick, CloseWebview);

                    transform.FindChild("ReShowBtn").gameObject.SetActive(true);
                    UIEventTrigger webView_ReShowBtn2 = transform.FindChild("ReShowBtn").GetComponent<UIEventTrigger>();
                    EventDelegate.Add(webView_ReShowBtn2.onPress, delegate(){
                        MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_ReShowBtn2.gameObject));
                    });
                    EventDelegate.Add(webView_ReShowBtn2.onClick, CloseWebviewReShow);
                    transform.FindChild("lbDate").gameObject.SetActive(true);
                }
                
                transform.FindChild("UpdateBtn").gameObject.SetActive(true);
                // Cases 3 and 4 differ only in this sprite name and in which branch UpdateWebView
                // takes.
                transform.FindChild("UpdateBtn").GetChild(0).GetComponent<UISprite>().spriteName = "9";
                UIEventTrigger webView_UpdateBtn = transform.FindChild("UpdateBtn").GetComponent<UIEventTrigger>();
                EventDelegate.Add(webView_UpdateBtn.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_UpdateBtn.gameObject));
                });
                EventDelegate.Add(webView_UpdateBtn.onClick, UpdateWebView);
                break;
            //Update Web Forced
            case 4:
                transform.FindChild("notifImage").gameObject.SetActive(true);
                // Repeats case 3's forced check, so either type can be shown with or without a way
                // to close it.
                if (MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iIsForced == 1) {
                    transform.FindChild("CloseBtn").gameObject.SetActive(false);
                    transform.FindChild("ReShowBtn").gameObject.SetActive(false);
                    transform.FindChild("lbDate").gameObject.SetActive(false);
                }
                else{
                    UIEventTrigger webView_CloseBtn5 = transform.FindChild("CloseBtn").GetComponent<UIEventTrigger>();
                    EventDelegate.Add(webView_CloseBtn5.onPress, delegate(){
                        MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_CloseBtn5.gameObject));
                    });
                    EventDelegate.Add(webView_CloseBtn5.onClick, CloseWebview);

                    transform.FindChild("ReShowBtn").gameObject.SetActive(true);
                    UIEventTrigger webView_ReShowBtn3 = transform.FindChild("ReShowBtn").GetComponent<UIEventTrigger>();
                    EventDelegate.Add(webView_ReShowBtn3.onPress, delegate(){
                        MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_ReShowBtn3.gameObject));
                    });
                    EventDelegate.Add(webView_ReShowBtn3.onClick, CloseWebviewReShow);
                    transform.FindChild("lbDate").gameObject.SetActive(true);
                }
                
                transform.FindChild("UpdateBtn").gameObject.SetActive(true);
                transform.FindChild("UpdateBtn").GetChild(0).GetComponent<UISprite>().spriteName = "9_1";
                UIEventTrigger webView_UpdateBtn2 = transform.FindChild("UpdateBtn").GetComponent<UIEventTrigger>();
                EventDelegate.Add(webView_UpdateBtn2.onPress, delegate(){
                    MonoSingleton<BM_cUIController>.Instance.UIButtonAni((webView_UpdateBtn2.gameObject));
                });
                EventDelegate.Add(webView_UpdateBtn2.onClick, UpdateWebView);
                break;
        }
    }

    int RemainHeight{
        get{
            // Scales the background's height, measured against 1280, to screen pixels; 1280f
            // forces float division of the int height. Example: height 320 on a 1920-pixel screen
            // gives 1920 × 0.25 = 480.
            return Mathf.RoundToInt(Screen.height * (webviewBG.height/1280f));
        }
    }

    public void WebviewSetVisible(string url)
    {
        // The page is shown over the popup, its bottom edge kept clear for the popup's background
        webviewObject.Init();
        // Only the bottom margin is non-zero, so the page fills the full width and reaches the top
        // edge.
        webviewObject.SetMargins(0, 0, 0, RemainHeight);
        webviewObject.LoadURL(url);
        webviewObject.SetVisible(true);
    }



    
    void OnDestroy()
    {
        
    }
    
    /// <summary>
    /// Hides the pair that cases 3 and 4 show when the update is not forced.
    /// </summary>
    public void WebView_DisableText(){
        transform.FindChild("ReShowBtn").gameObject.SetActive(false);
        transform.FindChild("lbDate").gameObject.SetActive(false);
    }

    public void WebView_SetNotiImage(Texture2D Tex2D){
        // Skipped when the image is inactive, as in type 0, so the texture is then ignored.
        if(transform.FindChild("notifImage").gameObject.activeInHierarchy){
            if(Tex2D == null){
                return;
            }
            // Each call builds a new Sprite covering the whole texture, pivoted at its centre with
            // 1 pixel per unit.
            transform.FindChild("notifImage").gameObject.GetComponent<UI2DSprite>().sprite2D = UnityEngine.Sprite.Create(Tex2D, new Rect(0, 0, Tex2D.width, Tex2D.height), new Vector2(0.5f, 0.5f), 1.0f);
        }
    }
    
    public void UpdateWebView(){
        // Type 4 opens the store link itself; every other type, in practice type 3, defers to the
        // controller's BM_LinkStoreUrl.
        if(MonoSingleton<BM_cAppController>.Instance.m_iWebViewType == 4){
            string _url = string.Empty;
            _url = "market://details?id=com.example.PuzzleAndMilkBattle";
            Application.OpenURL(_url);
        }
        else{
            MonoSingleton<BM_cAppController>.Instance.BM_LinkStoreUrl();
        }
    }

    public void CloseWebview(){
        // Types 1 and 2 write to the notice data and type 3 to the update data; other types record
        // nothing before closing.
        switch(MonoSingleton<BM_cAppController>.Instance.m_iWebViewType){
            case 1:
            case 2:
                MonoSingleton<BM_cAppController>.Instance.m_sNotifNetData.iNotifCurPageStatus = 1;
                MonoSingleton<BM_cAppController>.Instance.m_sNotifNetData.iNotifActKind = 0;
                break;
            case 3:
                MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iNotifCurPageStatus = 1;
                MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iNotifActKind = 0;
                break;
        }
        // Invoke finds ClearWebview by its name string, so renaming that method silently stops the
        // popup from closing.
        Invoke("ClearWebview",0.1f);
    }

    /// <summary>
    /// Follows the same path as CloseWebview but stores action kind 1 instead of 0, which is the
    /// only difference between the two buttons.
    /// </summary>
    public void CloseWebviewReShow(){
        switch(MonoSingleton<BM_cAppController>.Instance.m_iWebViewType){
            case 1:
            case 2:
                MonoSingleton<BM_cAppController>.Instance.m_sNotifNetData.iNotifCurPageStatus = 1;
                MonoSingleton<BM_cAppController>.Instance.m_sNotifNetData.iNotifActKind = 1;
                break;
            case 3:
                MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iNotifCurPageStatus = 1;
                MonoSingleton<BM_cAppController>.Instance.m_sUpdateNetData.iNotifActKind = 1;
                break;
        }
        Invoke("ClearWebview",0.1f);
    }
    
    /// <summary>
    /// Destroying the GameObject removes this component, the WebViewObject and all the child
    /// buttons together.
    /// </summary>
    void ClearWebview(){
        Destroy(this.gameObject);
    }
}
