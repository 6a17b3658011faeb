/*
 * Reports an install to a download-count service once per device. A PlayerPrefs flag records that
 * the report was sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SaveJson : MonoBehaviour
{
    WWWForm wwwForm;
    string json;
    string url = "http://adservice.example/prank_adservice/updatedownloadcount.php";

    // Use this for initialization
    IEnumerator Start()
    {
        if (PlayerPrefs.GetString("instaled1") == "true")
        {
            Debug.Log("Already installed");
        }
        else
        {
            wwwForm = new WWWForm();
            wwwForm.AddField("packagename", "com.velneza.hillclimbracing");
            WWW www = new WWW(url, wwwForm);
            yield return www;
            json = www.text;
            Debug.Log(json);

            Debug.Log("Count++");

            // The flag is set whatever the reply contained, so a failed request is never retried.
            PlayerPrefs.SetString("instaled1", "true");
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
