/*
 * Holds static state shared across scenes: current level, progress, per-level best scores and
 * stars, last-game results and flags; the score and star arrays are sized once from MaxLevel (40).
 */
using UnityEngine;

public class PublicValue : MonoBehaviour
{
    public static int level = 1;
    public static int LevelPased = 0;
    public static int MaxLevel = 40;
    public static int[] score = new int[MaxLevel];
    public static int[] star = new int[MaxLevel];

    public static int score_tmp = 0;
    public static int star_tmp = 0;

    public static bool practiceMode = false ;

    public static bool soundEnable = true;

    public static AdsManager AdsTest = new AdsManager();

    public static AdsManager AdsTestBanner = new AdsManager();
}
