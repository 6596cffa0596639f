/*
 * Fixed gameplay values in static fields. The anger values here are ints, separate from
 * DataServer's float fields, which Init overwrites.
 */
using UnityEngine;

public class GameConst {

    public static Vector3 initPlayerPos = new Vector3(0, 1.8f, 2f);
    public static float mapHeight = 29;
    public static float playerMaxSpeed = 0.2f;

    public static int cutDownAngerPerSecond = -150;
    public static int addAngerPerSecond = 200;
    public static int levelMaxAnger = 500;
    
}
