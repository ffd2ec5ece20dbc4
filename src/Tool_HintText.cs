/*
 * Types a hint text out letter by letter over a fading-in background. Start saves and clears the
 * text, and ShowText starts the typing in Update. At the end, GetCharacters stops the typing and
 * enables the Animator after 0.8 s. AfterAnimation sets G1_Manager.instance.canTap and deactivates
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tool_HintText : MonoBehaviour
{
		Image bg;
		bool textAnimBool;
		float timeElapsed;
		public Text txtString;

		private string strOfTxt;
		private Animator txtAnim;

		float charactersPerSecond = 2.0f; // set for editing ease

		void Start ()
		{

				strOfTxt = txtString.text; 
				txtString.text = string.Empty;
				bg = GetComponent<Image> ();

				txtAnim = GetComponent<Animator> ();



				// A zero-length fade hides the background at once but leaves it enabled for
				// ShowText's fade-in.
				bg.CrossFadeAlpha (0f, 0f, false);
		}

		void Update ()
		{
				if (textAnimBool) {
						// Multiplied by 8 and charactersPerSecond 2, about 16 characters appear per
						// second.
						timeElapsed += Time.deltaTime * 8;
						txtString.text = GetCharacters (strOfTxt, timeElapsed * charactersPerSecond);

				}
		}

		public void ShowText ()
		{
				bg.enabled = true;
				bg.CrossFadeAlpha (1, 0.5f, false);
				txtString.enabled = true;
				textAnimBool = true;

		}

		public void DisableText ()
		{
				txtAnim.enabled = true;
		}

		public void AfterAnimation ()
		{

				G1_Manager.instance.canTap = true;
				this.gameObject.SetActive (false);
		}

		/// <summary>
		/// characterCount 3.5 returns the first 3 characters.
		/// </summary>
		string GetCharacters (string text, float characterCount)
		{
				float count = characterCount;

				// Full text needs characterCount above its length. For 5 letters, 5.0 reaches 0 at
				// index 4 and returns 4 letters. A count above 5 passes the last index, which
				// stops the typing and schedules DisableText.
				for (int i = 0; i < text.Length; i++) {
						count--;
						if (count <= 0)
								return text.Substring (0, i);



						if (i == text.Length - 1) {
								textAnimBool = false;
								Invoke ("DisableText", 0.8f);
						}
				}
				return text;


		}
}
