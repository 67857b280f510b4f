using TMPro;
using UnityEngine;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Shows the native name of the currently loaded language in a text element
    /// </summary>
    public class LocalizedLanguageName : MonoBehaviour
    {
        TextMeshProUGUI textMesh;
        UnityEngine.UI.Text textObject;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Start()
        {
            // Either text component may be absent; OnChangeLanguage checks each one for null.
            this.textMesh = this.GetComponent<TextMeshProUGUI>();
            this.textObject = this.GetComponent<UnityEngine.UI.Text>();
            LanguageManager languageManager = LanguageManager.Instance;
            
            // Register with the OnChangeLanguage Event
            languageManager.OnChangeLanguage += this.OnChangeLanguage;
            
            // Call it once manually to make sure we already correct language
            this.OnChangeLanguage(languageManager);
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            // Unsubscribes only when a manager exists, so Instance is never reached after the
            // manager has gone away.
            if(LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= this.OnChangeLanguage;
        }

        /// <summary>
        /// Raises the change language event.
        /// </summary>
        /// <param name="languageManager">Language manager.</param>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            // The text comes from the current LanguageManager.Instance, not from the parameter.
            if(this.textObject != null)
                this.textObject.text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
            
            if(this.textMesh != null)
                this.textMesh.text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
        }
    }
}
