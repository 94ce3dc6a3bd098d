/*
 * Keeps a single translator alive across scene loads. It maps English source strings to the
 * selected language and picks a font for that language. Awake keeps the first instance, loads the
 * string table and reads the stored language code, and later copies destroy themselves.
 * CambiarIdioma stores a new code and then raises a static event with an empty string so that
 * subscribers can re-translate their text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TranslationManager : MonoBehaviour
{
 
    /// <summary>
    /// Static, so it outlives scene loads; only the first Awake sets it, and nothing here resets
    /// it.
    /// </summary>
    private static bool created;
    private static TranslationManager s_translationManager = null;
    public static TranslationManager Instance
    {
        get
        {
            return s_translationManager;
        }
    }

    [Serializable]
    public struct FuenteIdioma
    {
        public string Idioma;
        public Font Fuente;
    }
    public FuenteIdioma[] FuentesIdioma;
    private ContenedorCadenas _cadenas;

    
    public string _idioma = "en";

    private void Awake()
    {
        if (!created)
        {
            s_translationManager = this;
            DontDestroyOnLoad(this.gameObject);
            created = true;
            // Loads the table before the stored language is read and before any Traducir call
            // scans it.
            LeerCadenas();
            _idioma = DataManager.Idioma;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public delegate void LocalizeFromLanguageChangeEvent(string cadena = "");
    public static event LocalizeFromLanguageChangeEvent LocalizeFromLanguageChange;
    public static void TriggerLocalizeFromLanguageChangeEvent()
    {
        // The null check skips raising the event when nothing has subscribed.
        if (LocalizeFromLanguageChange != null)
            LocalizeFromLanguageChange(string.Empty);
    }

    public string ObtenerIdioma()
    {
        return _idioma;
    }

    public void SeleccionarIdioma(string idioma)
    {
        _idioma = idioma;
    }

    public void CambiarIdioma(string idioma)
    {
        SeleccionarIdioma(idioma);
        TriggerLocalizeFromLanguageChangeEvent();
    }

    public void LeerCadenas()
    {
        _cadenas = ContenedorCadenas.Load();
    }

    public string Traducir(string cadenaOrigen)
    {
        string cadena = cadenaOrigen;

        // English returns the input without scanning. Other codes search linearly for the first
        // row whose English text equals the input. For example, with "es" the matching row's
        // CadenaES is returned, while unmatched input comes back unchanged.
        if (_idioma != "en")
        {

            for (var i = 0; i < _cadenas.Cadenas.Count; i++)
            {
                if (_cadenas.Cadenas[i].CadenaEN == cadenaOrigen)
                {
                    if (_idioma == "es")
                        cadena = _cadenas.Cadenas[i].CadenaES;
                    if (_idioma == "it")
                        cadena = _cadenas.Cadenas[i].CadenaIT;
                    if (_idioma == "fr")
                        cadena = _cadenas.Cadenas[i].CadenaFR;
                    if (_idioma == "pt")
                        cadena = _cadenas.Cadenas[i].CadenaPT;
                    if (_idioma == "sv")
                        cadena = _cadenas.Cadenas[i].CadenaSV;
                    if (_idioma == "ru")
                        cadena = _cadenas.Cadenas[i].CadenaRU;
                    if (_idioma == "de")
                        cadena = _cadenas.Cadenas[i].CadenaDE;
                    if (_idioma == "ko")
                        cadena = _cadenas.Cadenas[i].CadenaKO;
                    if (_idioma == "cs")
                        cadena = _cadenas.Cadenas[i].CadenaCS;
                    if (_idioma == "ct")
                        cadena = _cadenas.Cadenas[i].CadenaCT;
                    // A matching row with an empty or null translation yields a single space
                    // instead.
                    if (cadena == string.Empty || cadena == null)
                        cadena = " ";

                    break;
                }
            }
        }

        // Reached with an empty input that was not replaced by a translation; it logs and returns
        // a space.
        if (cadena == string.Empty)
        {
            Debug.Log("No existe la cadena '" + cadenaOrigen + "' en el idioma " + _idioma);
            cadena = " ";
        }
        return cadena;
    }

    public Font ObtenerFuente()
    {
        // Returns the first entry whose code equals the current language, or null when none
        // matches.
        foreach (var fuenteIdioma in FuentesIdioma)
        {
            if (fuenteIdioma.Idioma == _idioma)
                return fuenteIdioma.Fuente;
        }
        return null;
    }

}
