/*
 * A single loading panel that waits for a tap and then loads the Menu scene. While the scene loads
 * it shows the panel with a tip from a text asset. After each load it logs a Facebook app event
 * once per Perloader flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Facebook.Unity;

public class LoadingPanel : MonoBehaviour
{
public static LoadingPanel ins;
	[SerializeField] private GameObject panel;
	private bool isTap;
	[SerializeField] private TextMeshProUGUI tipsText;
	[SerializeField] private TextAsset assetTips;
	private string[] tips;

	private int lastTipIndex = 0;
	void Start () {
		if (ins == null)
		{
			ins = this;
		}
		else
			Destroy(gameObject);
		// Tips are one per CRLF-separated line; other line endings leave the text as one tip.
		string[] lineOfText = { "\r\n" };
		tips = assetTips.text.Split(lineOfText, System.StringSplitOptions.None);
	}
	void Update(){
		if (isTap)
			return;
		// A tap counts only when Perloader's name is not "0"; isTap then blocks further loads.
		if(Input.GetMouseButtonDown(0) && Perloader.ins.Name != "0" )
		{
			if(!Perloader.ins.isFake){
				LoadLevel("Menu");
				isTap = true;
				FB.LogAppEvent(Perloader.ins.versionBuild + "_TapToPlay_Sreen", 1f);
			}
			else
			{
				Perloader.ins.screenFirst = ScreenFirst.Map;
				LoadLevel("Menu");
				isTap =true;
			}
		}
	}
	// load scene
	public void LoadLevel(string sceneName)
	{
		StartCoroutine(LoadAsync(sceneName));
	}

	// coroutine load async scene
	IEnumerator LoadAsync(string sceneName)
	{
		// Random.Range on ints excludes the upper bound, so the last two lines are never picked;
		// with 10 lines the index is 0–7. One reroll lowers but does not rule out repeating the
		// last tip.
		int random = Random.Range(0, tips.Length - 2);
		if (random == lastTipIndex)
		{
			random = Random.Range(0, tips.Length - 2);
		}

		tipsText.text = tips[random];
		lastTipIndex = random;


		panel.SetActive(true);

		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

		// Polls once per frame until the scene load completes, then hides the panel.
		while (!operation.isDone)
		{
			yield return null;
		}
		panel.SetActive(false);
		if (sceneName == "Menu")
		{
			if (!Perloader.ins.isPushEventMenu)
			{
				FB.LogAppEvent(Perloader.ins.versionBuild + "_Loading_MainMenu_Screen", 1f);
				Perloader.ins.isPushEventMenu = true;
			}
		}
		else if(sceneName == "Battle")
		{
			if (!Perloader.ins.isPushEventBattle)
			{
				FB.LogAppEvent(Perloader.ins.versionBuild + "_PlayGame", 1f);
				Perloader.ins.isPushEventBattle = true;
			}
		}
		yield return null;

	}
}
