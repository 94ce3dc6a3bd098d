using UnityEngine;
using System.Text;
using System.Security.Cryptography;


/// <summary>
/// Static store over PlayerPrefs. Every value is saved next to a "CK" entry holding a SHA1 of
/// value, per-install key, name and a fixed suffix, so an edited value no longer matches and is
/// replaced on read.
/// </summary>
public class DataManager
{
    #region PlayerPrefs con HASHCODE
    // ---------------------------------------------- CODIGOS QUE PERMITEN COMPROBAR QUE EL USUARIO NO HA MODIFICADO LOS PLAYERPREFS 

    //Cuando inicializamos el juego, si no tenemos key de usuario la generamos y la hasheamos.
    private static string Inicializar()
    {
        // The per-install key is created once and then reused; deleting the "Juego" entry makes
        // every stored check fail, so each value falls back to its default on its next read.
        if (!PlayerPrefs.HasKey("Juego"))
        {
            // Random.Range with ints excludes the upper bound, so the seed is between 1000 and
            // 99999999.
            int rKey = Random.Range(1000, 100000000);

            SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();
            string hashCode = System.Convert.ToBase64String(crypto.ComputeHash(Encoding.UTF8.GetBytes(rKey.ToString())));

            //Guardamos la key de usuario en los playerPrefs
            PlayerPrefs.SetString("Juego", hashCode);

           
        }
        return PlayerPrefs.GetString("Juego");
    }


    //Guardamos los playerPrefs con Hashcode
    static void Guardar(string nombrePP, int valor) //Plater pref with numbers
    {
        // The check string is value text, key, name and "EG" in that order; Leer must build
        // exactly the same string or every read counts as tampered.
        string k = Inicializar();
        SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();

        //sha1(valor + key + nombrePreferencia  )
        string hashCode = System.Convert.ToBase64String (crypto.ComputeHash (Encoding.UTF8.GetBytes (valor.ToString () + k + nombrePP + "EG")));

        // Value and check are written together; writing either one alone elsewhere makes the next
        // read reset the value.
        PlayerPrefs.SetInt(nombrePP, valor);
        PlayerPrefs.SetString(nombrePP + "CK", hashCode);
    }

    static void Guardar(string nombrePP, string valor)  //Plater pref with strings
    {
        string k = Inicializar();
        SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();

        //sha1(valor + key + nombrePreferencia  )
        string hashCode = System.Convert.ToBase64String(crypto.ComputeHash(Encoding.UTF8.GetBytes(valor + k + nombrePP + "EG")));

        PlayerPrefs.SetString(nombrePP, valor);
        PlayerPrefs.SetString(nombrePP + "CK", hashCode);

    }

   /// <summary>
   /// Booleans are stored as ints 1/0, so they share the int check format and a bool read can go
   /// through Existe with int defaults.
   /// </summary>
   static void Guardar(string nombrePP, bool valor) //Plater pref with boolean
   {
       Guardar(nombrePP, valor ? 1 : 0);
   }
   
    //Leemos los playerPrefs y revisamos su hashcode. Si el hashcode no corresponde, significa que el valor ha sido modificado
    static int Leer(string nombrePP, int fallbackValue) //Plater pref with numbers
    {

        // A missing key reads as 0 here, and the check then fails against an empty stored string,
        // so the fallback is used and saved.
        int valor = PlayerPrefs.GetInt(nombrePP);

        string k = Inicializar();
        SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();
        string hashCode = System.Convert.ToBase64String (crypto.ComputeHash (Encoding.UTF8.GetBytes (valor.ToString () + k + nombrePP + "EG")));

        string hashCodeOld = PlayerPrefs.GetString(nombrePP + "CK");

        // On mismatch the fallback is both returned and saved, so later reads pass the check with
        // the fallback value.
        if (hashCode != hashCodeOld)
        {
            //Modificado
            valor = fallbackValue;
            Guardar(nombrePP, valor);
        }

        return valor;
    }


   /// <summary>
   /// Same as the int reader, but a missing key reads as an empty string.
   /// </summary>
   static string Leer(string nombrePP, string fallbackValue) //Plater pref with strings
    {
        string valor = PlayerPrefs.GetString(nombrePP);

        string k = Inicializar();
        SHA1CryptoServiceProvider crypto = new SHA1CryptoServiceProvider();
        string hashCode = System.Convert.ToBase64String(crypto.ComputeHash(Encoding.UTF8.GetBytes(valor + k + nombrePP + "EG")));

        string hashCodeOld = PlayerPrefs.GetString(nombrePP + "CK");

        if (hashCode != hashCodeOld)
        {
            //Modificado
            valor = fallbackValue;
            Guardar(nombrePP, valor);
        }

        return valor;
    }

    //Compruba si existe un playerpref.
    //Si no existe la guarda con un valor por defecto
    //Si existe, la leemos
    static int Existe(string nombrePP, int valorPorDefecto)
    {
        // Seeding a missing key first means the first read returns the default without going
        // through the tamper branch.
        if (!PlayerPrefs.HasKey(nombrePP))
        {
            Guardar(nombrePP,valorPorDefecto);
        }

        return Leer(nombrePP, valorPorDefecto);
    }

    static string Existe(string nombrePP, string valorPorDefecto)
    {
        if (!PlayerPrefs.HasKey(nombrePP))
        {
            Guardar(nombrePP, valorPorDefecto);
        }

        return Leer(nombrePP, valorPorDefecto);
    }

    static bool Existe(string nombrePP, bool valorPorDefecto)
    {
         // Any nonzero stored int reads as true.
         return Existe( nombrePP, valorPorDefecto ? 1 : 0 ) == 0 ? false: true;
    }
    #endregion


    #region Ajustes APP
    public static bool Music
    {
        get { return Existe("Music", true); }
        set { Guardar("Music", value); }
    }

    public static string Idioma
    {
        get
        {
            // The system language only picks the default for the first read; once "Idioma" exists
            // the stored value always wins.
            string defaultLang= "en";
            if (!PlayerPrefs.HasKey("Idioma")) { 
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        defaultLang = "es";
                        break;
                    case SystemLanguage.Italian:
                        defaultLang = "it";
                        break;
                    case SystemLanguage.French:
                        defaultLang = "fr";
                        break;
                    case SystemLanguage.German:
                        defaultLang = "de";
                        break;
                    case SystemLanguage.Finnish:
                        defaultLang = "fi";
                        break;
                    case SystemLanguage.Portuguese:
                        defaultLang = "pt";
                        break;
                    case SystemLanguage.Swedish:
                        defaultLang = "sv";
                        break;
                    case SystemLanguage.Russian:
                        defaultLang = "ru";
                        break;
                    case SystemLanguage.Norwegian:
                        defaultLang = "no";
                        break;
                    case SystemLanguage.Danish:
                        defaultLang = "da";
                        break;
                    case SystemLanguage.Korean:
                        defaultLang = "ko";
                        break;
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        // Chinese and ChineseSimplified share one code; only ChineseTraditional
                        // maps to "ct".
                        defaultLang = "cs";
                        break;
                    case SystemLanguage.ChineseTraditional:
                        defaultLang = "ct";
                        break;
                    case SystemLanguage.Japanese:
                        defaultLang = "jp";
                        break;
                    default:
                        defaultLang = "en";
                        break;
                }
            }
            return Existe("Idioma", defaultLang); }
        set { Guardar("Idioma", value); }
    }

    #endregion
    #region Premium
    public static bool Premium
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

    #endregion

    #region Age
    private static int _yearOfBirth = 0;


    public static string AgeLevel
    {
        get
        {
            // Bands: under 6 gives "F", 6 or 7 gives "M", 8 and over gives "D".
            if (Age < 6)
            {
                return "F";
            }
            else if (Age <= 7)
            {
                return "M";
            }
            else
            {
                return "D";
            }

        }
    }
    public static int YearOfBirth
    {
        get
        {
            // 0 marks "not loaded yet" for the cache, so a stored year of 0 would be read from
            // PlayerPrefs again on every access.
            if (_yearOfBirth == 0)
            {
                // Default birth year assumes a six-year-old, counting a birthday that falls before
                // September as not yet reached: in March 2024 this gives 2017.
                int tempYearOfBirth = System.DateTime.Now.Year - 6;

                if (System.DateTime.Now.Month < 9) tempYearOfBirth--;

                _yearOfBirth = Existe("YearOfBirth", tempYearOfBirth);
            }

            return _yearOfBirth;
        }
        set
        {
            _yearOfBirth = value;
            Guardar("YearOfBirth", _yearOfBirth);

            // Age is the current year minus the birth year, one less before September: born 2017,
            // set in May 2024, gives 6.
            int tempAge = System.DateTime.Now.Year - _yearOfBirth;

            if (System.DateTime.Now.Month< 9) tempAge--;

            Age = tempAge;
        }
    }
    public static int Age
    {
        get
        {
            // 0 means the age has never been set.
            return Existe("Age", 0);
        }
        set
        {
            // Analytics receives the age only the first time it is set, while the stored age is
            // still 0 (a read seeds the key with 0).
            if (Age == 0)
            {
                AnalyticsManager.SendAge(value);
            }
            // Every age change resets all four operations to that age and clears their levels,
            // extra levels and rotation counters, so maths difficulty restarts for the new age
            // even when the value is unchanged.
            Guardar("Age", value);

            AdditionAge = value;
            SubstractionAge = value;
            MultiplicationAge = value;
            DivisonAge = value;

            AdditionLevel = 0;
            SubstractionLevel = 0;
            DivisonLevel = 0;
            MultiplicationLevel = 0;

            AdditionExtraLevel = 0;
            SubstractionExtraLevel = 0;
            DivisonExtraLevel = 0;
            MultiplicationExtraLevel = 0;

            operacionQueToca = 0;
            cicloDePrefillEnMathQueToca = 0;
        }
    }
    #endregion

    #region Level Manager
    /// <summary>
    /// Número de tuercas que tiene el niño.
    /// </summary>
    public static int Coins
    {
        get
        {
            return Existe("Coins", 0);
        }
        set
        {
            Guardar("Coins", value);
        }
    }
    /// <summary>
    /// Número de catalejos que tiene el niño.
    /// </summary>
    public static int Spyglass
    {
        get
        {
            return Existe("Spyglass", 0);
        }
        set
        {
            Guardar("Spyglass", value);
        }
    }
    /// <summary>
    /// Nombre del nivel que se ha cargado por última vez en el ultimo siclo.
    /// </summary>
    public static string LastLevelPlayed
    {
        get
        {
            // A fresh install starts at "LevelContainer1".
            return Existe("LastLevelPlayed", "LevelContainer1");//Nombre del nivel
        }
        set
        {
            Guardar("LastLevelPlayed", value);
        }
    }
    /// <summary>
    /// si es la primera vez que habras la qte
    /// </summary>
    public static bool FirstTimeQTEManivela
    {
        get
        {
            // Defaults to 1, so the first QTE counts as first-time until it is set to false.
            return Existe("FirstTimeQTEManivela", 1) == 1;
        }
        set
        {
            Guardar("FirstTimeQTEManivela", value ? 1 : 0);
        }
    }

    public static bool TutorialWasStarted
    {
        get
        {
            // The key name says "Done" but stores whether the tutorial was started; keep the key
            // as is or saved progress is lost.
            return Existe("GameFlowTutorialDone", 0) == 1;
        }
        set
        {
            Guardar("GameFlowTutorialDone", value ? 1 : 0);
        }
    }

    /// <summary>
    /// GEMAS TEMATICAS
    /// </summary>
    /// <param name="gemName"></param>
    /// <param name="valor"></param>
    public static void SetGemStatus(string gemName, bool valor)
    {
        string gemNameKey = "Gem_" + gemName;
        Guardar(gemNameKey, valor ? 1 : 0);
    }

    public static bool GetGemStatus(string gemName)
    {
        string gemNameKey = "Gem_" + gemName;

        if (Existe(gemNameKey, 0) == 1)
            return true;

        return false;
    }

    /// <summary>
    /// COLLECTIBLES TEMATICOS
    /// </summary>
    /// <param name="collectibleName"></param>
    /// <param name="valor"></param>
    public static void SetCollectibleStatus(string collectibleName, bool valor)
    {
        string collectibleNameKey = "Collectible_" + collectibleName;
        Guardar(collectibleNameKey, valor ? 1 : 0);
    }

    public static bool GetCollectibleStatus(string collectibleName)
    {
        string collectibleNameKey = "Collectible_" + collectibleName;

        if (Existe(collectibleNameKey, 0) == 1)
            return true;

        return false;
    }

    /// <summary>
    /// BLOCK DE LEVEL
    /// </summary>
    /// <param name="levelName"></param>
    /// <param name="valor"></param>
    public static void SetLevelBlockedStatus(string levelName, bool valor)
    {
        string blockStatus = "LevelBlocked_" + levelName;
        Guardar(blockStatus, valor ? 1 : 0);
    }

    public static bool GetLevelBlockedStatus(string levelName)
    {

        string blockStatus = "LevelBlocked_" + levelName;

        // Levels default to blocked (1) until UnlockLevel stores 0.
        if (Existe(blockStatus, 1) == 1)//Si DEVUELVE 1: TRUE
            return true;

        return false;
    }

    /// <summary>
    /// PLAYABLE DE LEVEL
    /// </summary>
    /// <param name="levelName"></param>
    /// <param name="valor"></param>
    public static void SetLevelPlayableStatus(string levelName, bool valor)
    {
        string playableStatus = "LevelPlayable_" + levelName;
        Guardar(playableStatus, valor ? 1 : 0);
    }

    public static bool GetLevelPlayableStatus(string levelName)
    {

        string playableStatus = "LevelPlayable_" + levelName;

        // Levels default to not playable (0).
        if (Existe(playableStatus, 0) == 1)//Si DEVUELVE 1: TRUE
            return true;

        return false;
    }
    #endregion

    #region Maths
    public static int AdditionLevel
    {
        get
        {
            return Existe("AdditionLevel", 0);
        }
        set { Guardar("AdditionLevel", value); }
    }

    public static int AdditionAge
    {
        get
        {
            return Existe("AdditionAge", 0);
        }
        set { Guardar("AdditionAge", value); }
    }

    public static int AdditionExtraLevel
    {
        get
        {
            return Existe("AdditionExtraLevel", 0);
        }
        set { Guardar("AdditionExtraLevel", value); }
    }


    public static int SubstractionLevel
    {
        get
        {
            return Existe("SubstractionLevel", 0);
        }
        set { Guardar("SubstractionLevel", value); }
    }

    public static int SubstractionAge
    {
        get
        {
            return Existe("SubstractionAge", 0);
        }
        set { Guardar("SubstractionAge", value); }
    }
    public static int SubstractionExtraLevel
    {
        get
        {
            return Existe("SubstractionExtraLevel", 0);
        }
        set { Guardar("SubstractionExtraLevel", value); }
    }




    public static int MultiplicationLevel
    {
        get
        {
            return Existe("MultiplicationLevel", 0);
        }
        set { Guardar("MultiplicationLevel", value); }
    }
    public static int MultiplicationAge
    {
        get
        {
            return Existe("MultiplicationAge", 0);
        }
        set { Guardar("MultiplicationAge", value); }
    }
    public static int MultiplicationExtraLevel
    {
        get
        {
            return Existe("MultiplicationExtraLevel", 0);
        }
        set { Guardar("MultiplicationExtraLevel", value); }
    }





    public static int DivisonLevel
    {
        get
        {
            return Existe("DivisonLevel", 0);
        }
        set { Guardar("DivisonLevel", value); }
    }

    public static int DivisonAge
    {
        get
        {
            return Existe("DivisonAge", 0);
        }
        set { Guardar("DivisonAge", value); }
    }
    public static int DivisonExtraLevel
    {
        get
        {
            return Existe("DivisonExtraLevel", 0);
        }
        set { Guardar("DivisonExtraLevel", value); }
    }







    public static int operacionQueToca
    {
        get
        {
            return Existe("operacionQueToca", 0);
        }
        set { Guardar("operacionQueToca", value); }
    }

    public static int cicloDePrefillEnMathQueToca
    {
        get
        {
            return Existe("cicloDePrefillEnMathQueToca", 0);
        }
        set { Guardar("cicloDePrefillEnMathQueToca", value); }
    }


    #endregion

    #region Review
    public static int timesPlayedMathZoneSinceLastReviewShown
    {
        get
        {
            return Existe("timesPlayedMathZoneSinceLastReviewShown", 0);
        }
        set { Guardar("timesPlayedMathZoneSinceLastReviewShown", value); }
    }

    public static bool hasSeenFirstSelfShowingReview
    {
        get
        {
            return Existe("hasSeenFirstSelfShowingReview", 0) == 1 ? true : false;
        }
        set { Guardar("hasSeenFirstSelfShowingReview", value ? 1 : 0); }
    }
    //first review shows when user plays this amount of math zones
    public static int amountOfMathZoneBeforeFirstReview
    {
        get
        {
            // With the default, the first review shows after 3 maths zones.
            return Existe("amountOfMathZoneBeforeFirstReview", 3);
        }
        set { Guardar("amountOfMathZoneBeforeFirstReview", value); }
    }

    //reviews show when user plays this amount of math zones
    public static int amountOfMathZoneBeforeReview
    {
        get
        {
            return Existe("amountOfMathZoneBeforeReview", 3);
        }
        set { Guardar("amountOfMathZoneBeforeReview", value); }
    }

    public static bool ReviewAccepted
    {
        get
        {
            return Existe("ReviewAccepted", false);
        }
        set { Guardar("ReviewAccepted", value); }
    }
    
    #endregion

}
