/*
 * While enabled, this settings popup disables every collider except active ones tagged tagPopup,
 * shows the current sound and music state as ON/OFF, and flips those settings on tap. Submit and
 * close re-enable colliders and destroy the popup. A secret code is posted to a rewards service. A
 * successful reply grants its coins and diamonds and sends a confirm request for the same code.
 */
using UnityEngine;
using System.Collections;

public class SettingsDialog : MonoBehaviour {
	
	public UILabel invalidText;
	public UILabel soundText;
	public UILabel musicText;
	public UILabel secretCodeText;

	void OnEnable()
	{
		FreezeColliders(true);

		if(Sounds.ShouldPlaySFX())
		{
			soundText.text = "ON";
		}
		else
		{
			soundText.text = "OFF";
		}


		if(Sounds.ShouldPlayBGM())
		{
			musicText.text = "ON";
		}
		else
		{
			musicText.text = "OFF";
		}
	}

	void TapMusicButton()
	{
		// The label flips from its own text rather than being re-read from Sounds, so it stays in
		// step only because OnEnable set it from Sounds first.
		if(musicText.text.ToString() == "OFF")
		{
			musicText.text = "ON";
		}
		else
		{
			musicText.text = "OFF";
		}
		
		Sounds.ToggleBGM();
	}

	void TapSoundButton()
	{
		if(soundText.text.ToString() == "OFF")
		{
			soundText.text = "ON";
		}
		else
		{
			soundText.text = "OFF";
		}
		
		Sounds.ToggleSFX();
	}



	void TapSubmitButton()
	{
		FreezeColliders(false);
		Destroy(this.gameObject);
	}


	public WWW requestSecretCodeForm( string secretCode)
	{
		string url = "http://connection.rewards-service.example/users/dq_secret_code";
		
		WWWForm form = new WWWForm();
		form.AddField( "secret_code", secretCode);
		
		WWW result = new WWW(url, form);
		StartCoroutine(WaitForRequest(result));
		return result;
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		//check for error
		if (www.error == null)
		{
			// The reply is pipe-separated: status, message, coins, diamonds. A status of error
			// clears the entered code; any other status grants the rewards.
			string[] splitArray = www.text.Split(char.Parse("|"));
			
			string code = splitArray[0];
			string message = splitArray[1];

			int coins = int.Parse(splitArray[2]);
			int diamonds = int.Parse(splitArray[3]);

			invalidText.text = message;

			if(code == "error")
			{
				secretCodeText.text = string.Empty;
			}
			else
			{
				CoinsController.AddCoins( coins );
				DiamondsController.AddDiamonds( diamonds );
				// Confirms with the code still in the text field, which the confirm call then
				// clears.
				requestSecretCodeConfirmForm(secretCodeText.text);

			}

			invalidText.text = message;

		} 
		else
		{
			invalidText.text = "*Invalid Code!";
		}
	}


	private void requestSecretCodeConfirmForm( string secretCode)
	{
		string url = "http://connection.rewards-service.example/users/dq_secret_code_confirm";
		
		WWWForm form = new WWWForm();
		form.AddField( "secret_code", secretCode);
		
		WWW result = new WWW(url, form);
		secretCodeText.text = string.Empty;
		StartCoroutine(WaitForRequestConfirm(result));
	}

	IEnumerator WaitForRequestConfirm(WWW www)
	{
		yield return www;
	}




	void TapCloseButton()
	{
		FreezeColliders(false);
		Destroy(this.gameObject);
	}
	
	void FreezeColliders(bool isFreeze)
	{
		Collider[] allColliders = FindObjectsOfType(typeof (Collider)) as Collider[];
		foreach(Collider col in allColliders)
		{
			if(col.tag == "tagPopup" && col.transform.gameObject.activeInHierarchy)
			{
				col.enabled = true;
			}
			else
			{
				col.enabled = !isFreeze;
			}
		}
	}
}
