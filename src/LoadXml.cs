/*
 * Fetches a remote XML settings document at most once per throttle window and copies its
 * ad-related values into PlayerPrefs. LoadingXml compares the current time minus updateRag minutes
 * with the stored "getSettingXmlTime" and returns early when the stored time is later. Otherwise
 * it stores the current time and loads the document. It then reads each setting from the first
 * node at settings/<name>, keeping numbers only when they parse and the package name as plain
 * text.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Globalization;

public class LoadXml : MonoBehaviour {
	private int nendRate;
	private int imobileRate;
	private int adEnable;
	private int actadRate;
	private int adcropsOn;
	private int gameFeatOn;
	private int IconAdMode;
	int FeverAdMode;
	int CpiAdMode;
	private float ActiveClosesec;
	private float BigBanasec;

	/// <summary>
	/// The request and the "version" value saved in LoadingXml both take APPLI.VERSION.
	/// </summary>
	private string XMLFilePath = "http://config.example/game/settings.php?os=android&version=" + Constans.APPLI.VERSION;
	/// <summary>
	/// Minutes added to the current time for the throttle check; -1 means a new fetch needs at
	/// least a minute since the last stored fetch time.
	/// </summary>
	private int updateRag = -1;
	private XmlDocument doc;
	private XmlNodeList nodeListtext;

	void Awake() {
	}
	private void LoadingXml()
	{
		Debug.Log (XMLFilePath);
		// Saved on every call, before the throttle check, so it is written even when no fetch
		// follows.
		PlayerPrefs.SetString("version",Constans.APPLI.VERSION);

		Debug.Log ("LoadXml:"+XMLFilePath);

		Debug.Log ("LoadXml:before_15min=" + DateTime.Now.AddMinutes(updateRag).ToString());
		Debug.Log ("LoadXml:prefsdate=" + DateTime.Parse(PlayerPrefs.GetString("getSettingXmlTime","01/01/2000 00:00:00")));
		Debug.Log ("compeaaaaaaaaaa=" + DateTime.Compare(DateTime.Now.AddMinutes(updateRag),DateTime.Parse(PlayerPrefs.GetString("getSettingXmlTime","01/01/2000 00:00:00"))));


		// Example: stored 12:00:00 and now 12:00:30 gives 11:59:30, which compares below zero, so
		// the method returns; at 12:01:10 it gives 12:00:10 and the fetch runs. With no stored
		// time, the default date is used and the fetch runs.
		if(DateTime.Compare(DateTime.Now.AddMinutes(updateRag),DateTime.Parse(PlayerPrefs.GetString("getSettingXmlTime","01/01/2000 00:00:00"))) < 0)
		{
			Debug.Log (" LoadXml:dont update");
			return;
		}
		Debug.Log("LoadXml:start update");
		// The time is stored before Load, so a failed download still counts as the last fetch for
		// the throttle.
		PlayerPrefs.SetString("getSettingXmlTime",DateTime.Now.ToString());
		doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.Load (XMLFilePath);

		// nendRate
		nodeListtext = doc.SelectNodes("settings/nendorate");
		// Only the first element matching each path is read.
		Debug.Log ("nendRate=" + nodeListtext[0].InnerText);
		
		// When the text is not an integer nothing is saved, so the PlayerPrefs key keeps its
		// earlier value.
		if(int.TryParse(nodeListtext[0].InnerText,out nendRate))
		{
			PlayerPrefs.SetInt("nendRate",nendRate);
		}

		// imobileRate
		nodeListtext = doc.SelectNodes("settings/imobilerate");
		Debug.Log ("imobileRate=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out imobileRate))
		{
			PlayerPrefs.SetInt("imobileRate",imobileRate);
		}

		// actadRate
		nodeListtext = doc.SelectNodes("settings/actadrate");
		Debug.Log ("actadRate=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out actadRate))
		{
			PlayerPrefs.SetInt("actadRate",actadRate);
		}

		// actPackageName
		nodeListtext = doc.SelectNodes("settings/actadpackage");
		Debug.Log ("actadPackage=" + nodeListtext[0].InnerText);
		
		// Stored as text with no parse step, so whatever the element holds replaces the previous
		// value.
		PlayerPrefs.SetString("actadPackage",nodeListtext[0].InnerText);

		// adEnable
		nodeListtext = doc.SelectNodes("settings/adenable");
		Debug.Log ("adEnable=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out adEnable))
		{
			PlayerPrefs.SetInt("adEnable",adEnable);
		}
		// adcropsOn
		nodeListtext = doc.SelectNodes("settings/adcropson");
		Debug.Log ("adcropsOn=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out adcropsOn))
		{
			PlayerPrefs.SetInt("adcropsOn",adcropsOn);
		}
		// gameFeatOn
		nodeListtext = doc.SelectNodes("settings/gamefeaton");
		Debug.Log ("gameFeatOn=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out gameFeatOn))
		{
			PlayerPrefs.SetInt("gameFeatOn",gameFeatOn);
		}

		// IconAdMode
		nodeListtext = doc.SelectNodes("settings/IconAdMode");
		Debug.Log ("IconAdMode=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out IconAdMode))
		{
			PlayerPrefs.SetInt("IconAdMode",IconAdMode);
		}
		// FeverAdMode
		nodeListtext = doc.SelectNodes("settings/FeverAdMode");
		Debug.Log ("FeverAdMode=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out FeverAdMode))
		{
			PlayerPrefs.SetInt("FeverAdMode",FeverAdMode);
		}
		// CpiAdMode
		nodeListtext = doc.SelectNodes("settings/CpiAdMode");
		Debug.Log ("CpiAdMode=" + nodeListtext[0].InnerText);
		
		if(int.TryParse(nodeListtext[0].InnerText,out CpiAdMode))
		{
			PlayerPrefs.SetInt("CpiAdMode",CpiAdMode);
		}
		// ActiveClosesec
		nodeListtext = doc.SelectNodes("settings/ActiveClosesec");
		Debug.Log ("ActiveClosesec=" + nodeListtext[0].InnerText);
		
		// Config values write a decimal such as 1.5 with a dot, so they are read with the
		// invariant culture, not the device's.
		if(float.TryParse(nodeListtext[0].InnerText,NumberStyles.Float,CultureInfo.InvariantCulture,out ActiveClosesec))
		{
			PlayerPrefs.SetFloat("ActiveClosesec",ActiveClosesec);
		}
		// BigBanasec
		nodeListtext = doc.SelectNodes("settings/BigBanasec");
		Debug.Log ("BigBanasec=" + nodeListtext[0].InnerText);
		
		// NumberStyles.Float allows no group separator, so text such as 1,5 fails to parse and the
		// stored value stays as it was.
		if(float.TryParse(nodeListtext[0].InnerText,NumberStyles.Float,CultureInfo.InvariantCulture,out BigBanasec))
		{
			PlayerPrefs.SetFloat("BigBanasec",BigBanasec);
		}
	}
}
