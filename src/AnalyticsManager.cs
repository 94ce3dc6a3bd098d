/*
 * Sends Unity Analytics custom events through static methods, so callers need no instance. Level
 * and math events read the current level or math game from GameManager.Instance and put
 * DataManager.AgeLevel at the front of the event name. When that singleton is missing, they send
 * nothing. The other events use fixed names and carry either one field or no fields.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    public static void SendAge(int age)
    {
		string eventID = "EdadIntroducida";
		Dictionary<string, object> data = new Dictionary<string, object>(){
			{ "Edad", age}
		};
		Analytics.CustomEvent (eventID, data);
    }

    public static void SendLevelCompleted(int deaths, int time)
    {
        if (GameManager.Instance)
        {
            // Both flags are looked up by the asset names of the level's collectible and gem.
            bool gotCollectible = DataManager.GetCollectibleStatus(GameManager.Instance.currentLevelSO.collectibleForThisLevel.name);
            bool gotGem = DataManager.GetGemStatus(GameManager.Instance.currentLevelSO.gemForThisLevel.name);

            // The name is built per age group and level. For example, if AgeLevel is 2 and the
            // English selector name is Bay, the result is 2_NivelSuperado_Bay.
            string eventID = DataManager.AgeLevel + "_NivelSuperado_" + GameManager.Instance.currentLevelSO.levelNameInSelectorEnglish;
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "Muertes", deaths},
                { "Tiempo", time},
                { "Coleccionable", gotCollectible ? "S" : "N" },
                { "Repe", gotGem ? "S" : "N" }
            };
            Analytics.CustomEvent(eventID, data);

        }

        
    }

    public static void SendLevel(string resultado)
    {
        if (GameManager.Instance)
        {
            string eventID = DataManager.AgeLevel + "_Nivel_" + GameManager.Instance.currentLevelSO.levelNameInSelectorEnglish;
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "Resultado", resultado}
            };
            Analytics.CustomEvent(eventID, data);
        }
    }

    public static void SendMathLevelCompleted(int spyglasses)
    {
        if (GameManager.Instance)
        {
            // Math events take their name suffix from the math game opened from the menu, not from
            // currentLevelSO.
            string eventID = DataManager.AgeLevel +"_NivelMatesSuperado_" + GameManager.Instance._mathGameFromMenu.nameForAnalytics;
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "Catalejos", spyglasses}
            };
            Analytics.CustomEvent(eventID, data);
        }
    }

    public static void SendMathLevel(string resultado)
    {
        if (GameManager.Instance)
        {
            string eventID = DataManager.AgeLevel + "_NivelMates_" + GameManager.Instance._mathGameFromMenu.nameForAnalytics;
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "Resultado", resultado}
            };
            Analytics.CustomEvent(eventID, data);
        }
    }

    public static void SendLinkPressed(string gameName)
    {
        string eventID = "LinkPulsado";
        Dictionary<string, object> data = new Dictionary<string, object>
        {
            { "Juego", gameName}
        };
        Analytics.CustomEvent(eventID, data);
    }

    public static void SendGemSection()
    {
        string eventID = "GemasVisitadas";
        // Sent with no parameters, so only the event name and count are recorded.
        Analytics.CustomEvent(eventID);
    }

    public static void SendCollectibleSection()
    {
        string eventID = "ColeccionablesVisitados";
        Analytics.CustomEvent(eventID);
    }

}
