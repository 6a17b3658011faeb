/*
 * Builds a grid of promoted-app buttons from a JSON list fetched from a web service, and handles
 * the scene's other buttons. Start sets up push notifications and ads, posts a package name, then
 * parses the reply's "data" array. For each entry it fills or clones a button, sets its label,
 * size and click handler, and downloads its icon. ButtonClick later uses the packageNames array
 * filled during that loop. Update scrolls the container with the mouse, and the remaining public
 * methods switch scenes, show the interstitial, or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class Jsonstring : MonoBehaviour
{
    /// <summary>
    /// Parsed reply. Each element of its "data" array is read for app_name, app_icon and
    /// package_name.
    /// </summary>
    JsonData items;
    TextAsset txt;
    /// <summary>
    /// Indexed like the grid children, so ButtonClick(b) opens the package stored for the b-th
    /// "data" entry.
    /// </summary>
    string[] packageNames;
    string[] appNames;
    WWWForm wwwForm;
    string json;
    public GameObject mainContainer;
    Button[] btns;

    public GameObject exitpanel;

    InterstitialAd interstitial;
    static OneSignal.NotificationOpened notificationOpenedHandler;

    string url = "http://adservice.example/prank_adservice/getalladsnew.php";


    // Use this for initialization

    IEnumerator Start()
    {
        // Handlers are registered before EndInit so that they take part in initialization.
        OneSignal.StartInit("ONESIGNAL_APP_ID", null)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
        
        // The interstitial is requested here so it has time to load before StartBtnClick or NoBtn
        // try to show it.
        RequestInterstitial();
        ShowBannerAd();

        wwwForm = new WWWForm();
        wwwForm.AddField("packagename", "com.velneza.hillclimbracing");
        WWW www = new WWW(url, wwwForm);
        yield return www;
        json = www.text;

        // An empty reply skips all setup, leaving the grid and arrays as they were.
        if (!string.IsNullOrEmpty(json))
        {
            items = JsonMapper.ToObject(json);

            packageNames = new string[items["data"].Count];

            appNames = new string[items["data"].Count];

            btns = new Button[items["data"].Count];

            for (int i = 0; i < items["data"].Count; i++)
            {
                // When the grid has fewer children than entries, the previous button is cloned. At
                // least one button must already sit under the grid to act as the template.
                if (mainContainer.transform.GetChild(0).transform.childCount <= i)
                {
                    GameObject btn = Instantiate(mainContainer.transform.GetChild(0).transform.GetChild(i - 1).gameObject);
                    btn.name = "" + i;
                    btn.transform.SetParent(mainContainer.transform.GetChild(0).transform);
                    // Columns sit at exactly -460, -230, 0, 230 and 460, matched with exact float
                    // equality. For example, a previous button at 0 puts the clone at 230 on the
                    // same row, and one at 460 wraps the clone to -460, 300 units lower.
                    if (mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().anchoredPosition.x == -460)
                    {
                        btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(-230, mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.y, 0);
                    }
                    else if (mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().anchoredPosition.x == -230)
                    {
                        btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.y, 0);
                    }
                    else if (mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().anchoredPosition.x == 0)
                    {
                        btn.GetComponent<RectTransform>().anchoredPosition = new Vector3(230, mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.y, 0);
                    }
                    else if (mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.x == 230)
                    {
                        btn.GetComponent<RectTransform>().transform.localPosition = new Vector3(460, mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.y, 0);
                    }
                    else if (mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.x == 460)
                    {
                        btn.GetComponent<RectTransform>().transform.localPosition = new Vector3(-460, mainContainer.transform.GetChild(0).transform.GetChild(i - 1).GetComponent<RectTransform>().transform.localPosition.y - 300, 0);
                    }
                }

                    // Child 1 of each button holds its label and child 2 its icon image.
                    mainContainer.transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).GetComponent<Text>().text = items["data"][i]["app_name"].ToString();
                    string imgUrl = items["data"][i]["app_icon"].ToString();

                mainContainer.transform.GetChild(0).transform.GetChild(i).gameObject.GetComponent<Button>().enabled = true;
                    
                    // The size follows the screen. For example, a 1340x1000 screen gives 200x400.
                    mainContainer.transform.GetChild(0).transform.GetChild(i).GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width / 6.7f, Screen.height / 2.5f);

                    // i is copied so each lambda keeps its own index. Without the copy, every
                    // listener would share the loop variable and see its final value.
                    int j = i;
                    mainContainer.transform.GetChild(0).transform.GetChild(i).gameObject.GetComponent<Button>().onClick.AddListener(() => { ButtonClick(j); });

                    packageNames[i] = items["data"][i]["package_name"].ToString();
                    appNames[i] = items["data"][i]["app_name"].ToString();

                    // Yielding inside the loop downloads the icons one after another. An empty
                    // body only logs a message and leaves that button's existing sprite.
                    WWW www2 = new WWW(imgUrl);
                    yield return www2;
                    if (string.IsNullOrEmpty(www2.text))
                    {
                        Debug.Log("Poor Connection");
                    }
                    else
                    {
                        // The 1x1 texture is a placeholder that LoadImageIntoTexture resizes to
                        // the downloaded image. The sprite pivot is centred.
                        Texture2D image = new Texture2D(1, 1);
                        www2.LoadImageIntoTexture(image);
                        mainContainer.transform.GetChild(0).transform.GetChild(i).transform.GetChild(2).GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), Vector2.one / 2);
                    }
            }
        }
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    IEnumerator waitCo()
    {
        yield return new WaitForSeconds(3f);
    }

    void ButtonClick(int b)
    {
        GetComponent<AudioSource>().Play();
        string url = "https://play.google.com/store/apps/details?id=" + packageNames[b];
        Debug.Log(url);
        Application.OpenURL(url);
    }
    void Update()
    {
        // The middle button drifts the container toward y 657 and the left button toward y 0, at
        // 10 units per second. If both are held, the left-button move runs last.
        if (Input.GetMouseButton(2))
        {
            mainContainer.transform.position = Vector2.MoveTowards(mainContainer.transform.position, new Vector3(mainContainer.transform.position.x, 657, 0), 10 * Time.deltaTime);
        }
        if (Input.GetMouseButton(0))
        {
            mainContainer.transform.position = Vector2.MoveTowards(mainContainer.transform.position, new Vector3(mainContainer.transform.position.x, 0, 0), 10 * Time.deltaTime);
        }
    }

    public void BtnClick()
    {
        GetComponent<AudioSource>().Play();
        // Opens the privacy policy page in the external browser.
        string url = "http://privacy.example/2018/02/privacy-policy.html";
        Debug.Log(url);
        Application.OpenURL(url);
    }

    private void RequestInterstitial()
    {
        string unitId = "ADMOB_INTERSTITIAL_UNIT_ID";

        this.interstitial = new InterstitialAd(unitId);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }
    private void ShowBannerAd()
    {
        string bannerId = "ADMOB_BANNER_UNIT_ID";

         AdRequest request = new AdRequest.Builder().Build();
        // The banner is docked at the top of the screen.
        BannerView bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Top);
        bannerView.LoadAd(request);
    }


    public void Btnclk()
    {
       // Invoke finds the method by its name string, so renaming StartBtnClick would stop this
       // call without a compile error.
       Invoke("StartBtnClick", 3f);
    }

    public void StartBtnClick()
    {
        GetComponent<AudioSource>().Play();
        // The scene load is requested first, and the interstitial is shown only if it has finished
        // loading. Otherwise no ad appears.
        SceneManager.LoadScene("MainMenu");
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            Debug.Log("SHOW AD XXX");
        }
    }

    public void NoBtn()
    {
        // Same ad handling as StartBtnClick, but it goes to "scene2" with no sound.
        SceneManager.LoadScene("scene2");

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            Debug.Log("SHOW AD XXX");
        }
    }

    public void YesBtn()
    {
        // Application.Quit has no effect in the Editor.
        Application.Quit();
    }

    public void Exitbtn()
    {
        exitpanel.SetActive(true);
    }
}
