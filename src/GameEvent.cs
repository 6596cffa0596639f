/// <summary>
/// Holds one static string event key whose value matches its field name.
/// </summary>
class GameEvent
{

    public static string ConfigInitComplete = "ConfigInitComplete";
    
}
