/*
 * Serializable entry holding a score plus user id and name.
 */
using UnityEngine;
using System;

[Serializable]
public class RankData {
    public int score;
    public string uid = string.Empty;
    public string uname = string.Empty;

}
