using UnityEngine.UI;
using UnityEngine;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// A very simple component that automatically translats the GameObject's Text Component whenever a new language is loaded.
    /// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
        /// <summary>
        /// We will store the localized Text on this UI variable.
        /// </summary>
		Text textObject;
		
        /// <summary>
        /// The key to be used when fetching the localized text.
        /// </summary>
		public string localizedKey = "INSERT_KEY_HERE";

        /// <summary>
        /// Retrieve the localized object and add the listener to the event of the language changed.
        /// </summary>
		void Start()
		{
			textObject = GetComponent<Text>();
			LanguageManager languageManager = LanguageManager.Instance;
            // Subscribes and then applies at once, so the text is set even if a language was
            // already loaded.
            languageManager.OnChangeLanguage += OnChangeLanguage;
			OnChangeLanguage(languageManager);
		}

        void OnDestroy()
        {
            // Checked first so teardown does not go through Instance when no manager exists.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        /// <summary>
        /// The delegate for the event listener to the languagage being changed.
        /// </summary>
        /// <param name="languageManager">The LanguageManager that switched the languages.</param>
        void OnChangeLanguage(LanguageManager languageManager)
		{
			// Reads the singleton, not the parameter.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
