using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Changes the sprite of a UI.Image element based on a localization key
    /// </summary>
    public class LocalizedTexture : MonoBehaviour
    {
        Image image;

        /// <summary>
        /// The localized key.
        /// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Start()
        {
            this.image = this.GetComponent<Image>();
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
            // Skips unsubscribing when no manager exists.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= this.OnChangeLanguage;
        }

        /// <summary>
        /// Raises the change language event.
        /// </summary>
        /// <param name="languageManager">Language manager.</param>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            // A new Sprite covering the whole texture, with its pivot at the centre, is created on
            // every language change.
            if (this.image != null)
            {
                Texture2D tex = LanguageManager.Instance.GetTexture(this.localizedKey) as Texture2D;
                // Point filtering keeps the pixels sharp instead of blurring them when scaled.
                tex.filterMode = FilterMode.Point;
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
        }
    }
}
