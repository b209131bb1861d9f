/*
 * Holds the PlayerPrefs key names used for saved money, sound, hints, stars and progress. It also
 * holds the build index of the first level scene and the number of levels.
 */
using UnityEngine;

public static class Prefs
{
    public static string currentMoney = "asflkuhgalksfjgalkwsfg";
    public static string soundBool = "aksfjgflkasbflakuwtfasflkh";
    public static string hint = "asikfualkwjnvoakoiasudhuqyhfp";
    public static string star = "aslkfdghawubkbcvkajszzz";
    public static string maxUnlockScene = "aslkfdghawubkbcvkajszzz";
    public static int firstGameScene = 3;  //Play_Scene_0
    public static int maxCompletedLevel = 100;
}
