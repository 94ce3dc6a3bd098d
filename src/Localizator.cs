using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates the attached EasyFontTextMesh or Text, and applies a size and font for each language.
/// It retranslates when the language changes.
/// </summary>
public class Localizator : MonoBehaviour {
    private Font _fuenteInicial;
    private EasyFontTextMesh _eftm;
    private Text _eft;
    private TranslationManager _translationManagerInstance;

    private float _fontsizeAsia;
    private int _definitionfontsizeAsia; // Soporte de letras en asia es mas chico, pasa con la alta definición
    private float _fontsizeRuso; // Char en ruso son pesadisimos
    private float _fontsizeCorea;
    private float _fontsizeNormal;
    private int _definitionfontsizeNormal;
    private bool isFontTextMesh = true;

    public bool LocalizeOnEnable = true;

    public SizeByLanguage[] SizesByLanguage;
    private string _textoInicial = string.Empty;
    private bool _started;

    void Awake() {
        setUp();
    }

    void Start() {
    }

    void OnEnable() {
        // Se suscribe al delegado por si se cambia el idioma
        TranslationManager.LocalizeFromLanguageChange += Localizar;
        if ( LocalizeOnEnable )
            Localizar();
    }

    void OnDisable() {
        // Cuando este GO se desactive se desuscribe
        TranslationManager.LocalizeFromLanguageChange -= Localizar;
    }

    void setUp() {
        // Already set up; the saved base sizes stay those from the first call.
        if ( _eftm != null || _eft != null )
            return;
        _eftm = GetComponent<EasyFontTextMesh>();
        _eft = GetComponent<Text>();

        if ( _eftm != null ) isFontTextMesh = true;
        else if ( _eft != null ) isFontTextMesh = false;
        else Debug.Log("El texto " + gameObject.name + " tiene un localizator pero no es ni text ni easyfonttextmesh");

        if ( isFontTextMesh ) {
            _fontsizeNormal = _eftm.Size;
            _definitionfontsizeNormal = _eftm.FontSize;
            // Base sizes for cs/ct: Size ×1.5 and FontSize ×2. Example: Size 10 becomes 15.
            _fontsizeAsia = _eftm.Size * 1.5f;
            _definitionfontsizeAsia = _eftm.FontSize * 2;
        } else {
            _fontsizeNormal = _eft.fontSize;
            _definitionfontsizeNormal = _eft.fontSize;
            _fontsizeAsia = _eft.fontSize * 1.5f;
            _definitionfontsizeAsia = _eft.fontSize * 2;
        }
    }

    /* Funcion auxiliar que inicializa todos lo que se piden en el localizar */

    void _inicializar(){
        if(_translationManagerInstance == null )
            _translationManagerInstance = TranslationManager.Instance; // Si no se ha llamado a la instancia (puesto que no se ha creadao al llamar a onTextAlreadyTranslated) obtenemos la instancia. Preferible poso que Awake por problemas de ejecucion. 

        // Saved once and used as the fallback when the translation manager gives no font.
        if ( _fuenteInicial == null ) // Si no se ha guardado, guardar
            if ( _eftm != null )
                _fuenteInicial = _eftm.FontType;
            else if ( _eft != null )
                _fuenteInicial = _eft.font;
    }

    /// <summary>
    /// Traduce la cadena del texto que se le pasa (o la que proviene de _eftm.text si no se le pasa nada). Posteriormente cambia el tipo de letra y el tamaño de la cadena acorde con el idioma que se encuentra en el translationmanger
    /// </summary>
    /// <param name="cadena"></param>
    public void Localizar( string cadena = "" ) {
		_inicializar();

 		if(_translationManagerInstance != null ) {

		#region Asignación de texto

			// The source key is stored on the first call, so later retranslations use the key
			// rather than the translated text shown now.
			if(cadena == string.Empty) { // si la cadena de llamada es vacía
				if(_textoInicial == string.Empty) // Y la cadena guardada es empty la inicializamos
                    if(isFontTextMesh)
                        _textoInicial = _eftm.Text;
                    else
                        _textoInicial = _eft.text;
                cadena = _textoInicial; // cadena de llamada ahora es la cadena guardada
			} else
				_textoInicial = cadena;

			bool _comillas = false;
			// Surrounding quotes are removed before lookup and added back afterwards, so a quoted
			// key matches its unquoted entry.
			if(cadena.Length >= 2 && cadena.Substring(0,1) == "\"" && cadena.Substring(cadena.Length-1,1) == "\""){
				cadena = cadena.Substring(1,cadena.Length-2);
				_comillas = true;
			}
			
			string _cadenaTraducida = _translationManagerInstance.Traducir( cadena );
            
			if(_comillas)
				_cadenaTraducida = "\"" + _cadenaTraducida + "\"";
			if(isFontTextMesh) 
                _eftm.Text = _cadenaTraducida;
            else
                _eft.text = _cadenaTraducida;    

        #endregion    

        #region Tamaño de fuente dependiendo del idioma
        float _tam = 0;
        // A matching SizesByLanguage entry wins; otherwise the normal size is used. _tam stays 0
        // only when the matching entry's Size is 0.
        if (SizesByLanguage != null && SizesByLanguage.Length>0){
            foreach (var item in SizesByLanguage)
            {
                if (item.Language == _translationManagerInstance.ObtenerIdioma()){
                    _tam = item.Size;
                    break;
                }
                else
                    _tam = _fontsizeNormal;
            }
        }else
            _tam = _fontsizeNormal;
        
         // Only reached with a zero size: cs/ct get the enlarged Asian size, and the other
         // languages the normal one.
         if (_tam == 0 ) {
             if ( _translationManagerInstance.ObtenerIdioma() == "cs" || _translationManagerInstance.ObtenerIdioma() == "ct" )
                 _tam = _fontsizeAsia;
             else if ( _translationManagerInstance.ObtenerIdioma() == "ru" )
                 _tam = _fontsizeNormal;
             else if ( _translationManagerInstance.ObtenerIdioma() == "ko" )
                 _tam = _fontsizeNormal;
             else
                 _tam = _fontsizeNormal;
         }

        if(isFontTextMesh) {
            _eftm.Size = _tam;
        } else {
            // The size is cut to an int for Unity UI Text. Example: 15.7 becomes 15.
            _eft.fontSize = (int) _tam;
        }

        #endregion

        #region Fuente

        Font _fontUsedByTranslationManager = _translationManagerInstance.ObtenerFuente();
            
        if ( _fontUsedByTranslationManager != null ) {
            if(isFontTextMesh) {
                _eftm.FontType = _fontUsedByTranslationManager ;
            } else {
                 _eft.font = _fontUsedByTranslationManager;
            }   
        } else if ( _fuenteInicial != null ) {
            if(isFontTextMesh) {
                _eftm.FontType = _fuenteInicial ;
            } else {
                _eft.font =  _fuenteInicial;
            }   
        }

        if(isFontTextMesh)
            _eftm.RefreshMeshEditor();

       #endregion

        }else {
            Debug.Log("No se encontró el TranslationManager");
        }
    }
}
