/*
 * On Start, this script sets the static Instance and creates the converter with its defaults. It
 * then downloads the remote settings JSON in a coroutine. Text that downloads without error is
 * parsed with JsonUtility. When its first integer differs from the converter's version, the
 * converter is updated and OnJSONDataChange is raised. Any download or parse error only logs, so
 * the converter keeps its defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
 
public class GarnorexJSONReader : MonoBehaviour {
 
    public static GarnorexJSONReader Instance;
 
    /// <summary>
    /// Raised only after a conversion, and always with true.
    /// </summary>
    public Action<bool> OnJSONDataChange { get; set; }
 
    private GarnorexData receivedData;
    private GarnorexDataConverter garnorexDataConverter;
 
 
    void Start() {
        Instance = this;
        garnorexDataConverter = new GarnorexDataConverter();
        garnorexDataConverter.Init();
        TryToGetJsonFile("http://settings.example/RemoteSettings.json");
    }
 
    private void TryToGetJsonFile(string url) {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
    }

    IEnumerator WaitForRequest(WWW www) {
        // Yielding the WWW object resumes the coroutine once the download has finished or failed.
        yield return www;

        if (www.error == null){
            GetJSONDataToMyClass(www.text);
        }
        else{
            OnAnyError();
        } 
    }
 
    private void GetJSONDataToMyClass(string data) {
        try {
            receivedData = JsonUtility.FromJson<GarnorexData>(data);

            // A missing or empty integer list, or an unchanged version, leaves everything as it
            // is. For example, with saved version 3, remote version 3 returns here while remote
            // version 4 is converted.
            if (receivedData.IntegerValues == null 
                || receivedData.IntegerValues.Count <= 0 
                || receivedData.IntegerValues[0].GetValue() == garnorexDataConverter.JsonVersion) {

                return;
            }
            garnorexDataConverter.ConvertDataToMeaningfulValues(receivedData);
            if (OnJSONDataChange != null) {
                OnJSONDataChange(true);
            }
        }
        catch (Exception e) {
            OnAnyError();
            Debug.Log(e + "");
        }
    }
 
    private void OnAnyError() {
        Debug.Log("Use Initial Settings");
    }

    public GarnorexDataConverter GarnorexDataConverter {
        get {
            return garnorexDataConverter;
        }
    }
}
