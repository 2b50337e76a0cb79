/*
 * A UI Text that, when flagged as localized, takes its string from LocalizationManager by key and
 * its font from FontManager, then applies a chosen letter case. Start subscribes to main-language
 * changes so the label re-renders itself, and OnDestroy unsubscribes. Other components can swap
 * the key and re-render in one call.
 */
using Selbenix;
using Selbenix.M_Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NorvovelText : Text {

    [SerializeField]
    private bool isLocalized;
    [SerializeField]
    private string key;
    [SerializeField]
    private FontKey fontKey;
    [SerializeField]
    private TextCase textCase;
	
    protected override void Start() {
        base.Start();
        LocalizationManager.onMainLanguageChanged += this.refreshDisplay;
        refreshDisplay();
    }

    protected override void OnDestroy() {
        LocalizationManager.onMainLanguageChanged -= this.refreshDisplay;
    }
    /// <summary>
    /// Refreshs text display.
    /// </summary>
    public void refreshDisplay() {
        //Si le text doit etre localise
        if( this.isLocalized ) {
            // The font is swapped only outside the ParentsCorner scene, and kept when the language has none.
            if( !SceneManager.GetActiveScene().name.Equals( NorvovelScenes.ParentsCorner.ToString() ) ) {
                this.font = FontManager.getLocalizedFont( this.fontKey ) ?? this.font;
            }
        }

        // A whitespace-only key is logged and leaves the current text unchanged. The lookup runs
        // only in play mode.
        if( this.isLocalized && this.key != null && this.key.Trim().Equals( string.Empty ) ) {
            Debug.LogError( "A localized text has an empty key" );
        } 
        else if( this.isLocalized && Application.isPlaying ) {
            this.text = LocalizationManager.getLocalizedText(this.key, this.supportRichText);
        }
        textCasePropertyChanged(textCase);
        
    }

    public void refreshDisplay(string _newKey ) {
        if( this.isLocalized && !string.IsNullOrEmpty ( _newKey ) ) {
            this.key = _newKey;
        }
        refreshDisplay();
    }


    public void textCasePropertyChanged( TextCase _case ) {
        switch( _case ) {
            case TextCase.LowerCase:
                text = text.ToLower();
			break;

            case TextCase.UpperCase:
                text = text.ToUpper();
			break;

            case TextCase.Capitalize:
                // ToTitleCase keeps all-capital words as they are, so lowering first matters: "LE
                // CHAT" becomes "le chat" and then "Le Chat".
                text = text.ToLower();
                text = NorvovelMainUtility.toCapitalize ( text );
			break;
        }

        
    }

}
