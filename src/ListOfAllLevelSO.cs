/*
 * Asset that holds a list of LevelSO references, created from the CydaDor menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerPrefSavedItems",menuName = "CydaDor/PlayerPrefSavedItems", order = 7)]
public class ListOfAllLevelSO : ScriptableObject
{
    public List<LevelSO> levelsList;
}
